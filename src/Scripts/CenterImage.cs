/*
 * Lays out a row of hero navigation buttons around this object by shrinking and lowering each one
 * with its distance from this object. It shows the select control only for a bought outfit that is
 * not the profile's current one. Clicking that control is forwarded to every child whose gunid
 * matches the outfit being viewed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CenterImage : MonoBehaviour
{
    public GameObject selectObj;

    void Start()
    {
        UIEventListener.Get(selectObj).onClick += SelectObjClicked;
    }
	
    private void SelectObjClicked(GameObject obj)
    {
        foreach (HeroNavigationButton item in childList)
        {
            if (item.gunid == OutfitViewController.Instance.CurrentOutfitID)
            {
                item.SelectButtonClick();
            }
        }
    }

    public List<HeroNavigationButton> childList = new List<HeroNavigationButton>();

    public void UpdateChildSize()
    {
        foreach (HeroNavigationButton nb in childList)
        {
            // Distance over 80 is the lerp factor, and Lerp clamps it to 0..1. A child 40 units
            // away gets t=0.5, scale 0.975 and local y 10; at 80 or more it sits at scale 0.75 and
            // y 0.
            nb.transform.localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1.2f), new Vector3(0.75f, 0.75f, 0.75f), Vector3.Distance(transform.position, nb.transform.position) / 80f);
            float value = Mathf.Lerp(20f, 0f, Vector3.Distance(transform.position, nb.transform.position) / 80f);

            Vector3 localPos = nb.transform.localPosition;
            localPos.y = value;
            nb.transform.localPosition = localPos;
        }
    }

    /// <summary>
    /// Refreshes each child's tick before deciding whether the select control is visible.
    /// </summary>
    public void SetTickObj()
    {
        foreach (HeroNavigationButton item in childList)
        {
            item.SetTick();
        }

        if (selectObj != null)
        {
            // Hidden when the viewed outfit is unbought or is already the profile's current
            // outfit.
            bool isOn = OutfitViewController.Instance.CurrentOutfit.IsBought && !(Profile.Instance.GetCurrentOutfitID() == OutfitViewController.Instance.CurrentOutfitID);
            selectObj.gameObject.SetActive(isOn);
        }
    }
}
