/*
 * Scales and raises each gun navigation button by its distance from this object. It shows the
 * select control only for a bought weapon other than the profile's current gun, and clicking it
 * calls SelectButtonClick on children whose gunid matches the viewed gun.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunCenterImage : MonoBehaviour
{
    public GameObject selectObj;

    void Start()
    {
        UIEventListener.Get(selectObj).onClick += SelectObjClicked;
    }
	
    private void SelectObjClicked(GameObject obj)
    {
        foreach (GunNavigationButton item in childList)
        {
            if (item.gunid == GunViewController.Instance.CurrentGunID)
            {
                item.SelectButtonClick();
            }
        }
    }

    public List<GunNavigationButton> childList = new List<GunNavigationButton>();
    public void UpdateChildSize()
    {
        foreach (GunNavigationButton nb in childList)
        {
            // Distance over 70 is the lerp factor, clamped to 0..1. A child 35 units away gets
            // t=0.5, scale 0.9 and local y 10; at 70 or beyond it sits at 0.7 and y 0.
            nb.transform.localScale = Vector3.Lerp(new Vector3(1.1f, 1.1f, 1.1f), new Vector3(0.7f, 0.7f, 0.7f), Vector3.Distance(transform.position, nb.transform.position) / 70f);
            float value = Mathf.Lerp(20f, 0f, Vector3.Distance(transform.position, nb.transform.position) / 70f);

            Vector3 localPos = nb.transform.localPosition;
            localPos.y = value;
            nb.transform.localPosition = localPos;
        }
    }

    public void SetTickObj()
    {
        foreach (GunNavigationButton item in childList)
        {
            item.SetTick();
        }

        if (selectObj != null)
        {
            // Shown only for a bought weapon that differs from the gun the profile currently uses.
            bool isOn = GunViewController.Instance.CurrentWeapon.IsBought && !(Profile.Instance.GetCurrentGunID() == GunViewController.Instance.CurrentGunID);
            selectObj.gameObject.SetActive(isOn);
        }
    }
}
