/*
 * Store hub screen where each button opens a sub-store screen on top. The done button returns to
 * the previous window. Opening refreshes a badge with the number of buyable guns.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUI : BaseUI
{
    [SerializeField]
    private GameObject buttonDone;
    [SerializeField]
    private GameObject heroesButton;
    [SerializeField]
    private GameObject boostersButton;
    [SerializeField]
    private GameObject batteriesButton;
    [SerializeField]
    private GameObject gemsButton;
    [SerializeField]
    private GameObject coinsButton;
    [SerializeField]
    private GameObject weaponsRoot;
    [SerializeField]
    private Text weaponsText;

    private void Start()
    {
        // += adds to any handlers the listeners already hold, so these do not replace others.
        UIEventListener.Get(buttonDone).onClick += ClosePopup;
        UIEventListener.Get(heroesButton).onClick += HeroesButtonOnClick;
        UIEventListener.Get(boostersButton).onClick += BoostersButtonOnClick;
        UIEventListener.Get(batteriesButton).onClick += BatteriesButtonOnClick;
        UIEventListener.Get(gemsButton).onClick += GemsButtonOnClick;
        UIEventListener.Get(coinsButton).onClick += CoinsButtonOnClick;
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        SetWeapons();
    }

    private void SetWeapons()
    {
        int weaponCount = GunViewController.Instance.BuyableGunsCount;
        // Zero hides the badge; otherwise the badge shows the count, e.g. "3".
        if (weaponCount == 0)
        {
            weaponsRoot.SetActive(false);
        }
        else
        {
            weaponsRoot.SetActive(true);
            weaponsText.text = weaponCount.ToString();
        }
    }

    private void ClosePopup(GameObject obj)
    {
        // The previous window opens before this screen's stack entry is removed, and the
        // navigation sound plays after both.
        UIManager.Instance.GetPreWindow().Open(true);
        UIManager.Instance.RemoveAtStack();
        SoundsManager.Play("NavigationBack");
    }

    private void HeroesButtonOnClick(GameObject obj)
    {
        var heroesUI = (HeroesUI)UIManager.Get(UIScreens.HeroesUI);
        // The flag is set before Open, so it is already in place while the heroes screen opens.
        heroesUI.isStore = true;
        heroesUI.Open(true);
    }

    private void BoostersButtonOnClick(GameObject obj)
    {
        // Like the other sub-store buttons, opens with true for the isClosePreScreen argument.
        UIManager.Get(UIScreens.BonusesUI).Open(true);
    }

    private void BatteriesButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.GiftUI).Open(true);
    }

    private void GemsButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.GemsUI_new).Open(true);
    }

    private void CoinsButtonOnClick(GameObject obj)
    {
        UIManager.Get(UIScreens.CoinsUI_new).Open(true);
    }

    public override void UpdateUI()
    {
    }
}
