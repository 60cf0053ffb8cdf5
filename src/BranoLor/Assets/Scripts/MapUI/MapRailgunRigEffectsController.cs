/*
 * Switches the rig's JetpackFX object: StartFX activates it and clears and restarts every child
 * particle system, and StopFX deactivates it. Both log an error and return if the rig has no
 * JetpackFX.
 */
using UnityEngine;

public class MapRailgunRigEffectsController : MonoBehaviour
{
    [SerializeField]
    private CharacterBehaviour controller;

	private void StartFX()
    {
        BuddyRig rig = controller.Rig as BuddyRig;
        if (rig.JetpackFX == null)
        {
            Debug.LogError("RailgunRig StartFX rig.JetpackFX is null");
            return;
        }
        rig.JetpackFX.SetActive(true);
        var particles = rig.JetpackFX.GetComponentsInChildren<ParticleSystem>();

        foreach (var particle in particles)
        {
            // Clear(true) also removes particles on child systems, so every restart begins empty.
            particle.Clear(true);
            particle.Play();
        }
    }

    private void StopFX()
    {
        BuddyRig rig = controller.Rig as BuddyRig;
        if (rig.JetpackFX == null)
        {
            Debug.LogError("RailgunRig StopFX rig.JetpackFX is null");
            return;
        }
        rig.JetpackFX.SetActive(false);
    }
}
