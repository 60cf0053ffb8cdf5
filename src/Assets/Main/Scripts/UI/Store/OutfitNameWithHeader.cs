/*
 * Fills a store header label with the localized name of the current item. When IsHero is false the
 * name key comes from the current gun in GunViewController; otherwise it comes from the current
 * hero outfit in OutfitViewController, both read through GunName.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OutfitNameWithHeader : MonoBehaviour
{
    public bool IsHero = true;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text outfitName;
    [SerializeField]
    private Color defaultLabelColor;
    [SerializeField]
    private Color ownedLabelColor;
    [SerializeField]
    private Color defaultColor;
    [SerializeField]
    private Color discountColor;
    [SerializeField]
    private Color ownedColor;
    [SerializeField]
    private Color headerDiscountColor;
    [SerializeField]
    private Color headerOwnedColor;
    [SerializeField]
    private GameObject outfitNameRoot;
    private DateTime discountEndTime;
    private float lastUpdateTime;
    private bool isTimerActive;

    void Update()
    {
    }

    public void UpdateState()
    {
        outfitNameRoot.SetActive(true);
        if (!IsHero)
        {
            Gun vCurrentWeapon = GunViewController.Instance.CurrentWeapon;
            outfitName.text = LocalisationManager.Instance.GetTextByKey(vCurrentWeapon.GunName);
        }
        else
        {
            HeroOutfit vCurrentOutfit = OutfitViewController.Instance.CurrentOutfit;
            outfitName.text = LocalisationManager.Instance.GetTextByKey(vCurrentOutfit.GunName);
        }
        // Refreshing the name also marks the discount timer as stopped.
        isTimerActive = false;
    }

    private void UpdateTimer()
    {
        lastUpdateTime = Time.time;
        // The comparison is in UTC: while discountEndTime is still ahead only the remaining span
        // is computed, and once it has passed the label is reset through UpdateState.
        if (discountEndTime.CompareTo(DateTime.UtcNow) > 0)
        {
            TimeSpan mSpan = discountEndTime.Subtract(DateTime.UtcNow);
        }
        else
        {
            UpdateState();
        }
    }
}
