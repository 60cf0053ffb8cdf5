/*
 * Shows one of two gun objects: index 1 in the hero UI (the default) and index 0 otherwise, so
 * guns needs at least two entries.
 */
using UnityEngine;

public class RoseKnightWeaponOperation : MonoBehaviour {

    [SerializeField]
    GameObject[] guns;

    public void ShowInHeroUI(bool isInHeroUI = true)
    {
        if(isInHeroUI)
        {
            guns[0].SetActive(false);
            guns[1].SetActive(true);
        }
        else
        {
            guns[0].SetActive(true);
            guns[1].SetActive(false);
        }
    }
}
