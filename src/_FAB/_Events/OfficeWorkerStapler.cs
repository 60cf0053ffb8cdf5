/*
 * Swaps the stapler gun with its alternate pose object and spawns short-lived effects under a
 * holder object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficeWorkerStapler : MonoBehaviour {

    public GameObject zhi_EF;
    public GameObject zhi_ParticleSystem;
    [SerializeField]
    private GameObject staplerPos;
    [SerializeField]
    private GameObject staplerGun;

    /// <summary>
    /// PlayStapler and OverStapler set the same two objects to opposite states.
    /// </summary>
    public void PlayStapler()
    {
        staplerGun.SetActive(false);
        staplerPos.SetActive(true);
    }

    public void OverStapler()
    {
        staplerGun.SetActive(true);
        staplerPos.SetActive(false);
    }

    public void PlayCast()
    {
        GameObject go = Instantiate(zhi_EF);
        // Parenting keeps the world pose, so the local resets that follow snap the effect onto the
        // holder.
        go.transform.parent = zhi_ParticleSystem.transform;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // The removal coroutine runs on this component and stops if its object is deactivated
        // before the 3 seconds pass.
        StartCoroutine(remove(go));
    }

    IEnumerator remove(GameObject go)
    {
        yield return new WaitForSeconds(3f);
        Destroy(go);
    }

}
