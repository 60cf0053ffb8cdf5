/*
 * Drives the action buttons under the hero outfit view, with the same buy, upgrade, free-give and
 * like/claim layouts as the gun shop but for HeroOutfit data. There is no shared hide helper, so
 * each Set...State method switches the relevant objects off one by one before showing its own. The
 * free-give label comes from the outfit OutfitViewController currently shows. Read-only properties
 * also expose the full-upgrade and free-upgrade buttons, so callers can toggle them directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroShopButtonsControl : MonoBehaviour
{
    public HorizontalLayoutGroup horizontalLayoutGroup;
    [SerializeField]
    private GameObject leftButton;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private GameObject upgradeButton;
    [SerializeField]
    private GameObject upgradeFullButton;
    [SerializeField]
    private GameObject playObj;
    [SerializeField]
    private Button playSelect;
    [SerializeField]
    private GameObject getObject;
    [SerializeField]
    private GameObject backObject;
    [SerializeField]
    private GameObject claimObject;
    [SerializeField]
    private PriceWithIcon priceWithIcon;
    [SerializeField]
    private PriceWithIcon UpgradePriceWithIcon;
    [SerializeField]
    private UITweenScale tweenScaleBuyTip;
    [SerializeField]
    private Image buttonCenterbackground;
    [SerializeField]
    private Text textSelect;
    [SerializeField]
    private GameObject buttonFreeRambo;
    [SerializeField]
    private Transform tranLeft;
    [SerializeField]
    private Transform orObject;
    [SerializeField]
    private Transform tranCenter;
    /// <summary>
    /// Outfit passed to the last SetBuyState call; it is assigned before the currency check.
    /// </summary>
    private HeroOutfit currentGun;
    [SerializeField]
    private GameObject freeGive;
    [SerializeField]
    private Text freeGiveText;
    [SerializeField]
    private GameObject m_freeUpgrade;

    private const string OK_KEY = "gui.button.ok";

    private const string RATE_KEY = "gui.writeReview.button";

    private Color greenButtonBack = new Color(0.47058824f, 0.77254903f, 0.12941177f);

    private Color blueButtonBack = new Color(0.05490196f, 0.6901961f, 0.91764706f);

    private bool useBigBuyLabel;

    private HeroShopButtonState currentState;

    [SerializeField]
    private HeroesUI MParnt;

    public HeroShopButtonState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    public Button BuyButton
    {
        get
        {
            return buyButton;
        }
    }

    public GameObject SelectButton
    {
        get
        {
            return leftButton;
        }
    }

    public GameObject UpgradeButton
    {
        get
        {
            return upgradeButton;
        }
    }

    public GameObject UpgradeFullButton
    {
        get { return upgradeFullButton; }
    }

    public GameObject FreeGiveButton
    {
        get
        {
            return freeGive;
        }
    }

    public GameObject FreeUpgradeButton
    {
        get { return m_freeUpgrade; }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Opens the message popup if the profile already holds the Rambo reward, and otherwise opens
    /// the friend-invite gift popup.
    /// </summary>
    private void rambo_Button_OnClick(GameObject go)
    {
        if (Profile.Instance.HasRamboReward)
        {
            UIManager.Get(UIScreens.MessageUIPopup).Open(false);
        }
        else
        {
            UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
        }
    }

    /// <summary>
    /// Does nothing while the parent HeroesUI locks scene operations. Otherwise, if a screen is
    /// current, it logs the click using GunViewController's current gun ID, a hyphen and DOWN_BACK,
    /// then opens the previous window and pops the UI stack.
    /// </summary>
    private void LeftButton_Button_OnClick(GameObject obj)
    {
        if ((MParnt != null) && MParnt.LockSceneOperation)
        {
            return;
        }

        if (UIManager.Instance.CurrentScreen != null)
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, string.Format("{0}-{1}", SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.DOWN_BACK));
        }

        UIManager.Instance.GetPreWindow().Open(true);
        UIManager.Instance.RemoveAtStack();
    }

    /// <summary>
    /// Shows the buy layout for an outfit. The price data is cast to PriceDataInGame to read its
    /// tier, so any other PriceData type throws InvalidCastException. Coins and gems show the
    /// matching store icon; RMB hides the icon and appends 元, so a price string of 30 shows as 30元.
    /// </summary>
    public void SetBuyState(HeroOutfit gun)
    {
        currentGun = gun;
        buyButton.image.color = greenButtonBack;
        playObj.SetActive(false);
        playSelect.gameObject.SetActive(false);
        getObject.SetActive(true);
        PriceData gunPriceData = gun.OutfitPriceData;
        PriceTierManager.PriceTier PriceTier = ((PriceDataInGame)gunPriceData).PriceTier;
        switch (PriceTier.Currency)
        {
            // On the free-give path the buy tip is updated and the other buttons are hidden here.
            // The method then returns before currentState is set, so CurrentState still reports
            // the previous layout.
            case InGameCurrencyType.Give:
                SetUpPurchasingStatus(gun.AvailibleForBuy);
                backObject.SetActive(false);
                claimObject.SetActive(false);
                UpgradeButton.SetActive(false);
                upgradeFullButton.gameObject.SetActive(false);
                leftButton.SetActive(false);
                buyButton.gameObject.SetActive(false);
                freeGive.gameObject.SetActive(true);
                UpdateFreeGiveButtonUI();
                return;

            case InGameCurrencyType.Coins:
                priceWithIcon.IsIconHidden = false;
                priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_store");
                priceWithIcon.SetPrice(gunPriceData.PriceString, false);
                break;

            case InGameCurrencyType.Gems:
                priceWithIcon.IsIconHidden = false;
                priceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_store");
                priceWithIcon.SetPrice(gunPriceData.PriceString, false);
                break;

            case InGameCurrencyType.RMB:
                priceWithIcon.IsIconHidden = true;
                priceWithIcon.SetPrice(gunPriceData.PriceString + "元", false);
                break;
        }
        // Every currency except Give ends here. The other buttons are hidden one by one, and only
        // the buy button is shown, placed at its parent's origin. A currency not in the switch
        // keeps the previous price text.
        SetUpPurchasingStatus(gun.AvailibleForBuy);
        backObject.SetActive(false);
        claimObject.SetActive(false);
        UpgradeButton.SetActive(false);
        freeGive.gameObject.SetActive(false);
        upgradeFullButton.gameObject.SetActive(false);
        leftButton.SetActive(false);
        currentState = HeroShopButtonState.Buy;
        buyButton.gameObject.SetActive(true);
        buttonFreeRambo.SetActive(false);
        BuyButton.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The tip pulses only while the outfit can be bought. On disable, the scale is reset to one so
    /// the tip does not stay at a mid-tween size. A missing tween reference makes the call do
    /// nothing.
    /// </summary>
    public void SetUpPurchasingStatus(bool canBuy)
    {
        if (null == tweenScaleBuyTip)
        {
            return;
        }

        if (canBuy)
        {
            tweenScaleBuyTip.enabled = true;
        }
        else
        {
            tweenScaleBuyTip.enabled = false;
            tweenScaleBuyTip.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Every action object is switched off first. A positive price then shows the upgrade button
    /// rounded by F0, so 799.5 shows as 800, while a price of zero or below shows the full-upgrade
    /// button. Coins and gems set the store icon; any other currency hides it.
    /// </summary>
    public void SetUpgradeState(InGameCurrencyType currency, float price)
    {
        buyButton.image.color = greenButtonBack;
        playSelect.gameObject.SetActive(false);
        backObject.SetActive(false);
        claimObject.SetActive(false);
        getObject.SetActive(false);
        UpgradeButton.gameObject.SetActive(false);
        upgradeFullButton.gameObject.SetActive(false);
        buyButton.gameObject.SetActive(false);
        buttonFreeRambo.SetActive(false);
        freeGive.gameObject.SetActive(false);
        if (price > 0f)
        {
            UpgradeButton.gameObject.SetActive(true);
            switch (currency)
            {
                case InGameCurrencyType.Coins:
                    UpgradePriceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_store");
                    break;

                case InGameCurrencyType.Gems:
                    UpgradePriceWithIcon.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_store");
                    break;

                default:
                    UpgradePriceWithIcon.IsIconHidden = true;
                    break;
            }
            UpgradePriceWithIcon.SetPrice(price.ToString("F0"), false);
        }
        else
        {
            upgradeFullButton.gameObject.SetActive(true);
        }
        currentState = HeroShopButtonState.ChooseUpgrade;
    }

    /// <summary>
    /// Sets only the label, because SetBuyState has already shown the button. Rambo and Sprite
    /// outfits each get their own localised key, and any other outfit keeps its current text.
    /// </summary>
    private void UpdateFreeGiveButtonUI()
    {
        if (OutfitViewController.Instance.CurrentOutfitID == OutfitID.Rambo)
        {
            freeGiveText.text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.freeGive");
        }
        else if (OutfitViewController.Instance.CurrentOutfitID == OutfitID.Sprite)
        {
            freeGiveText.text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.SuperVipGive");
        }
    }

    /// <summary>
    /// The claim object shows only on the first Facebook login, and the back object shows
    /// otherwise. backObject must carry a Text component, or GetComponent returns null and the
    /// relabel throws.
    /// </summary>
    public void SetRateMeState()
    {
        UpgradeButton.gameObject.SetActive(false);
        leftButton.SetActive(false);
        playObj.SetActive(false);
        playSelect.gameObject.SetActive(false);
        getObject.SetActive(false);
        buttonFreeRambo.SetActive(false);
        backObject.SetActive(!Profile.Instance.FirstLoginFacebook());
        claimObject.SetActive(Profile.Instance.FirstLoginFacebook());
        SetRateGameText(backObject.GetComponent<Text>());
        currentState = HeroShopButtonState.RateMe;
    }

    public void SetCurrent()
    {
    }

    /// <summary>
    /// Sets the fixed English text Like Us rather than a localised string.
    /// </summary>
    public void SetRateGameText(Text _text)
    {
        _text.text = "Like Us";
    }

    public enum HeroShopButtonState
    {
        Buy,
        ChooseUpgrade,
        RateMe
    }
}
