/*
 * Shows the upgrade levels of the currently selected weapon and lets the player buy the next one.
 * OnEnable wires the buttons and OnDisable unwires them. UpdateUI and UpdatePerksInfo fill the
 * title, level bars, perk list, next perk and price from GunViewController's current weapon, where
 * level 3 is the highest. The upgrade button hands two callbacks to the weapon's price data. Both
 * purchase paths end in OutfitPurchased, which plays feedback, reselects the weapon, refreshes the
 * display and logs the upgrade.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeRolePopup : BaseUI {
    [SerializeField]
    private Button upgradeButton;
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text nextAbilityContentText;
    [SerializeField]
    private Text abilitysContentText;
    [SerializeField]
    private Image upLeveDataImage;
    [SerializeField]
    private Image downLeveDataImage;
    [SerializeField]
    private PriceWithIcon priceWithIcon;

    private Color greenButtonBack = new Color(0.470588237f, 0.772549033f, 0.129411772f);
    private Color blueButtonBack = new Color(0.05490196f, 0.6901961f, 0.91764706f);

    /// <summary>
    /// Listeners are added on each enable and removed on each disable, so showing the popup again
    /// does not stack handlers.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();
        upgradeButton.onClick.AddListener(OnUpgradeRode);
        backButton.onClick.AddListener(OnBack);
        closeButton.onClick.AddListener(OnBack);
    }

    public override void OnDisable() {
        base.OnDisable();
        upgradeButton.onClick.RemoveListener(OnUpgradeRode);
        backButton.onClick.RemoveListener(OnBack);
        closeButton.onClick.RemoveListener(OnBack);
    }

    private void OnBack() {
        CloseAndNoOpenPreWind(true);
    }

    private void OnUpgradeRode() {
        if (UIManager.Instance.CurrentScreen != null) {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", GunViewController.Instance.CurrentGunID, DlogManager.UPGRADE_OUTFIT));
        }
        var weaponControl = GunViewController.Instance;
        // Nothing is bought at the top level; only the click log above runs.
        if (weaponControl.CurrentWeapon.Level == 3)
        {
            return;
        }

        // Passed for the path that is not store-kit: it logs and treats the upgrade as bought by
        // calling OutfitPurchased with null.
        Action OpenShopAction = () => {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + ".UpgradeOutfit-" + weaponControl.CurrentWeapon.GunId + "-" + weaponControl.CurrentWeapon.Level);

            OutfitPurchased(null);
        };

        // Passed for store-kit items: the handlers are attached before TryBuy so the purchase
        // result reaches this popup.
        Action<StoreKitShopItem> TryBuyAction = (skItem) => {
            skItem.OnItemPurchased += OutfitPurchased;
            skItem.OnItemPurchaseFailed += OutfitPurchaseFailed;

            skItem.TryBuy();
        };

        weaponControl.CurrentWeapon.GunPriceData.PreBuyAction(weaponControl.CurrentWeapon, TryBuyAction, OpenShopAction);
    }

    void OutfitPurchaseFailed(StoreKitShopItem skItem)
    {
        if (skItem != null)
            skItem.OnItemPurchaseFailed -= OutfitPurchaseFailed;
    }

    void ChooseCurrentWeapon()
    {
        GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentWeapon.GunId);
    }

    void OutfitPurchased(StoreKitShopItem skItem)
    {
        // A null item comes from OpenShopAction and skips the unsubscription.
        if (skItem != null)
            skItem.OnItemPurchased -= OutfitPurchased;

        // Runs in this order: feedback, reselecting the weapon, redrawing, logging the mission
        // event, then the LLParseManagerOURS calls.
        Intro.Instance.PlayGunBuyEffect();
        VoiceoverManager.Instance.Play("bought-ammo", false);
        ChooseCurrentWeapon();
        UpdatePerksInfo();
        LogPerkBoughtEvent();
        LLParseManagerOURS.Instance.BuyBuddyMan ();
        LLParseManagerOURS.Instance.AchievementData ();
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        // Enables the third-person camera and makes the UI camera clear only depth, so the popup
        // draws over that camera's view.
        ThirdPersonCameraControl.Instance.GetCamera().enabled = true;
        UIManager.Instance.UICamera.clearFlags = CameraClearFlags.Depth;
    }

    public void UpdatePerksInfo() {
        var weaponControl = GunViewController.Instance.CurrentWeapon;
        // Four steps fill the bar: level 0 gives 0.25 and level 3 gives 1.
        float barValue = (weaponControl.Level + 1) / 4f;
        upLeveDataImage.fillAmount = barValue;
        downLeveDataImage.fillAmount = barValue;
        // Level 3 is the maximum: the next-ability text becomes the highest-level message and the
        // back button replaces the upgrade button.
        if (weaponControl.Level == 3)
        {
            downLeveDataImage.gameObject.SetActive(true);
            nextAbilityContentText.text = LocalisationManager.Instance.GetTextByKey("gui.UpgradeRolePopup.HighestLevel");
            upgradeButton.gameObject.SetActive(false);
            backButton.gameObject.SetActive(true);
        }
        else
        {
            backButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);
            nextAbilityContentText.text = PerkManager.PercDescriptionByLevel(weaponControl.Level, weaponControl);
        }

        var sb = new StringBuilder();
        // Lists the perks of levels 0 to 2; those below the current level are blue and the rest
        // grey, so level 2 shows two blue lines and one grey.
        for (int i = 0; i < 3; i++) {
            var s = PerkManager.PercDescriptionByLevel(i, weaponControl);
            sb.Append((i < weaponControl.Level ? "<color=\"#0EB0EAFF\">" : "<color=\"#666666FF\">") + "• " + s + "\n</color>");
        }

        if(weaponControl.Level != 3)
        {
            // The next upgrade's price comes from the perk at the current level; at level 3 the
            // price display is left as it was.
            SetUpgradeState(weaponControl.GetPerkByGunLevel(weaponControl.Level).Currency, weaponControl.GetPerkByGunLevel(weaponControl.Level).Price);
        }

        abilitysContentText.text = sb.ToString();
    }

    void LogPerkBoughtEvent()
    {
        var weaponControl = GunViewController.Instance.CurrentWeapon;
        MissionManager.Instance.LogEvent(MissionEventType.Upgrade, weaponControl.MissionEventId);
        CustomDebug.Log("Perk " + MissionEventType.Upgrade + " for " + weaponControl.MissionEventId, DebugGroup.Purchases);
    }

    public void SetUpgradeState(InGameCurrencyType currency, float price)
    {
        // A zero or negative price leaves the price display unchanged.
        if (price > 0)
        {
            if (currency == InGameCurrencyType.Coins)
            {
                priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_store");
            }
            else if (currency == InGameCurrencyType.Gems)
            {
                priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_store");
            }
            else
            {
                // Currencies other than coins and gems hide the icon, but the price text is still
                // set.
                priceWithIcon.IsIconHidden = true;
            }

            // F0 rounds to a whole number, so 150.4 shows as 150.
            priceWithIcon.SetPrice(price.ToString("F0"));
        }
    }

    public override void UpdateUI() {
        UpdatePerksInfo();
        var weaponControl = GunViewController.Instance.CurrentWeapon;
        titleText.text = LocalisationManager.Instance.GetTextByKey(weaponControl.GunName);
    }
}
