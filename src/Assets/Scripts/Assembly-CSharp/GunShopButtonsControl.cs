/*
 * Switches the gun shop's action buttons between a buy layout, an upgrade layout, a free-give
 * button and a like/claim layout. Each Set...State method first calls HideAllButton and then turns
 * on only the objects for its own state. Except on the free-give path, each of these methods
 * records the chosen layout in currentState. The buy price widget, the pulsing buy tip and the
 * button tint are also set here, and callers reach the buttons through read-only properties. Start
 * wires the free-Rambo button to open one of two popups, chosen by the player's profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunShopButtonsControl : MonoBehaviour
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
    /// Gun passed to the last SetBuyState call; it is assigned before the currency check, so it
    /// changes even on the free-give path.
    /// </summary>
    private Gun currentGun;
    [SerializeField]
    private GameObject freeGive;
    [SerializeField]
    private Text freeGiveText;

    private const string OK_KEY = "gui.button.ok";

    private const string RATE_KEY = "gui.writeReview.button";

    private Color greenButtonBack = new Color(0.47058824f, 0.77254903f, 0.12941177f);

    private Color blueButtonBack = new Color(0.05490196f, 0.6901961f, 0.91764706f);

    private bool useBigBuyLabel;

    /// <summary>
    /// Starts at Buy, the enum's first value, until a Set...State method assigns it.
    /// </summary>
    private GunShopButtonState currentState;

    [SerializeField]
    private GunsUI MParnt;

    public GunShopButtonState CurrentState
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

    public GameObject FreeGiveButton
    {
        get
        {
            return freeGive;
        }
    }

    private void Start()
    {
        // The subscription is made once, when the component starts.
        UIEventListener.Get(buttonFreeRambo).onClick += rambo_Button_OnClick;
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
    /// Does nothing while the parent GunsUI locks scene operations. Otherwise, if a screen is
    /// current, it logs the click as the current gun ID, a hyphen and DOWN_BACK, then opens the
    /// previous window and pops the UI stack.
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
    /// The price data is cast to PriceDataInGame to read its tier, so price data of any other
    /// PriceData type throws InvalidCastException. A Give tier hands off to the free-give button
    /// and returns early, leaving currentState and the buy tip unchanged. Coins and gems show the
    /// matching store icon; RMB hides the icon and appends 元, so a price string of 6 shows as 6元.
    /// </summary>
    public void SetBuyState(Gun gun)
    {
        HideAllButton();
        currentGun = gun;
        buyButton.image.color = greenButtonBack;
        playObj.SetActive(false);
        getObject.SetActive(true);
        PriceData gunPriceData = gun.GunPriceData;
        PriceTierManager.PriceTier PriceTier = ((PriceDataInGame)gunPriceData).PriceTier;
        switch (PriceTier.Currency)
        {
            case InGameCurrencyType.Give:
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
        // Reached by every currency except Give. A currency not in the switch keeps the previous
        // price text but still shows the buy button.
        SetUpPurchasingStatus(gun.AvailibleForBuy);
        backObject.SetActive(false);
        claimObject.SetActive(false);
        currentState = GunShopButtonState.Buy;
        buyButton.gameObject.SetActive(true);
        BuyButton.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The tip pulses only while the gun can be bought. On disable, the scale is reset to one so
    /// the tip does not stay at whatever size the tween had reached. A missing tween reference
    /// makes the call do nothing.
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
    /// A positive price shows the upgrade button, rounded to whole units by F0, so 1249.6 shows as
    /// 1250. A price of zero or below shows the full-upgrade button instead. Coins and gems set the
    /// store icon; any other currency hides it.
    /// </summary>
    public void SetUpgradeState(InGameCurrencyType currency, float price)
    {
        HideAllButton();
        buyButton.image.color = greenButtonBack;
        backObject.SetActive(false);
        claimObject.SetActive(false);
        getObject.SetActive(false);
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
        currentState = GunShopButtonState.ChooseUpgrade;
    }

    /// <summary>
    /// Hides the shared buttons and shows the free-give button. Its label is chosen by the gun
    /// GunViewController currently shows: Rambo and Sprite each get their own localised key, and
    /// any other gun keeps its existing text.
    /// </summary>
    private void UpdateFreeGiveButtonUI()
    {
        HideAllButton();
        freeGive.gameObject.SetActive(true);
        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunID.Rambo)
        {
            freeGiveText.text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.freeGive");
        }
        else if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID == GunID.Sprite)
        {
            freeGiveText.text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.SuperVipGive");
        }
    }

    /// <summary>
    /// playObj, getObject, backObject and claimObject are left on purpose for each state method to
    /// set.
    /// </summary>
    private void HideAllButton()
    {
        upgradeButton.SetActive(false);
        upgradeFullButton.gameObject.SetActive(false);
        leftButton.SetActive(false);
        buyButton.gameObject.SetActive(false);
        freeGive.gameObject.SetActive(false);
        buttonFreeRambo.SetActive(false);
    }

    /// <summary>
    /// The claim object shows only on the first Facebook login, and the back object shows
    /// otherwise. backObject must carry a Text component, or GetComponent returns null and the
    /// relabel throws.
    /// </summary>
    public void SetRateMeState()
    {
        HideAllButton();
        playObj.SetActive(false);
        getObject.SetActive(false);
        backObject.SetActive(!Profile.Instance.FirstLoginFacebook());
        claimObject.SetActive(Profile.Instance.FirstLoginFacebook());
        SetRateGameText(backObject.GetComponent<Text>());
        currentState = GunShopButtonState.RateMe;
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

    public enum GunShopButtonState
    {
        Buy,
        ChooseUpgrade,
        RateMe
    }
}
