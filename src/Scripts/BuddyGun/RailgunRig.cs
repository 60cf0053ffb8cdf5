/*
 * Variant whose own jetpackFX field backs a JetpackFX property that hides BuddyRig's.
 */
using UnityEngine;

public class RailgunRig : BuddyRig
{
    [SerializeField]
    private GameObject jetpackFX;

    public GameObject JetpackFX
    {
        get { return jetpackFX; }
    }
}
