using UnityEngine;

public class GunsUI : BaseUI
{
    private const int MAX_LEVEL = 3;

    [SerializeField]
    private GunShopButtonsControl shopButtons;
    [SerializeField]
    private GunCenterImage centerImage;
    [SerializeField]
    private OutfitNameWithHeader outfitName;

    public bool LockSceneOperation { get; private set; }

    public override void OnEnable()
    {
        base.OnEnable();
        GunViewController.OnWeaponChanged += WeaponChanged;
        Gun.OnLevelUpgraded += UpdateGun;
        BuyGunPopup.BuyGunSuccess += GunBought;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GunViewController.OnWeaponChanged -= WeaponChanged;
        Gun.OnLevelUpgraded -= UpdateGun;
        BuyGunPopup.BuyGunSuccess -= GunBought;
    }

    public void SelectionGun()
    {
        if (LockSceneOperation)
            return;

        LockSceneOperation = true;
        GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentGunID);
        UIManager.Instance.OpenPreScreen();
    }

    // the buy button: the gun's buy popup
    public void BuyGun()
    {
        UIManager.Get(UIScreens.BuyGunPopup).Open(false);
    }

    // the upgrade button: the gun's perks and the next one's price
    public void UpgradeGun()
    {
        UIManager.Get(UIScreens.UpgradeRolePopup).Open(false);
    }

    public override void UpdateUI()
    {
        LockSceneOperation = false;
        UpdateGun(GunViewController.Instance.CurrentWeapon);
    }

    private void WeaponChanged(ShootingGun oldGun)
    {
        UpdateGun(GunViewController.Instance.CurrentWeapon);
    }

    private void GunBought()
    {
        GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentGunID);
        UpdateGun(GunViewController.Instance.CurrentWeapon);
    }

    // the shop buttons, ticks and name of the gun in the centre
    private void UpdateGun(Gun gun)
    {
        if (!gun.IsBought)
        {
            shopButtons.SetBuyState(gun);
        }
        else if (gun.Level < MAX_LEVEL)
        {
            shopButtons.SetUpgradeState(gun.NextUpgradePriceAmount.Currency, gun.NextUpgradePriceAmount.CurrencyAmoount);
        }
        else
        {
            shopButtons.SetUpgradeState(InGameCurrencyType.Coins, -1);
        }
        centerImage.SetTickObj();
        outfitName.UpdateState();
    }
}
