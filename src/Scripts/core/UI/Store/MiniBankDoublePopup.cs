/*
 * Runs a popup that offers two store items side by side. SetUpMiniBank fills the left and right
 * MiniBankShopItemInfo panels from two StoreKit offers and remembers a ShopItem. A buy button
 * starts the chosen offer's purchase; PuchaseComplete then buys the remembered ShopItem, raises
 * PuchaseCompleteCallBack and closes the popup. OnMiniBankClose reports whether a purchase
 * finished, and a voiceover loop runs from Open until close. Each panel starts locked behind a
 * spinner and unlocks once its price is known.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MiniBankDoublePopup : BaseUI
{
    private const string NO_GEMS_KEY = "gui.minibank.double.header.gems";
    private const string NO_COINS_KEY = "gui.minibank.double.header.coins";
    private const string MINI_BANK_BADGE = "mini.bank.double.badge";
    private const string MINI_BANK_DOUBLE_BOUNCE = "mini.bank.double.bounce";
    private const string MINI_BANK_DOUBLE_COLORS = "mini.bank.double.colors";
    /// <summary>
    /// Set by PuchaseComplete and reset in Open. It blocks further buys and is the value that
    /// OnMiniBankClose reports.
    /// </summary>
    private bool isPurchaseCompleted = false;

    #region Events
    public static event Action<bool> OnMiniBankClose;
    public static event Action<StoreKitShopItem> PuchaseCompleteCallBack;
    #endregion

    #region Serialize Fields
    [SerializeField]
    private GameObject buttonClose;

    [SerializeField]
	private GameObject leftBuyButton;
    [SerializeField]
    private GameObject rightBuyButton;

    [SerializeField]
    private Text headerText;

    [SerializeField]
    private MiniBankShopItemInfo leftItem;
    [SerializeField]
    private MiniBankShopItemInfo rightItem;

    [SerializeField]
    private GameObject rightItemCell;
    #endregion

    #region Fields
    private ShopItem shopItem;
    private StoreKitShopItem storeKitItem;
    #endregion
    
	public override void OnEnable ()
	{
		base.OnEnable();
	}
	public override void OnDisable ()
	{
		base.OnDisable();
	}

	void Start ()
	{
        UIEventListener.Get(buttonClose).onClick += ClosePopup;
		UIEventListener.Get(leftBuyButton).onClick += BuyButtonClicked;
		UIEventListener.Get(rightBuyButton).onClick += BuyButtonClicked;
	}

	public void ClosePopup(GameObject obj = null)
	{
		// Acts only when this popup or a save-me screen is current, so a call while another screen
		// is on top does nothing, including the call from PuchaseComplete.
		if (UIManager.Instance.CurrentScreen.ID == UIScreens.MiniBankDoublePopup|| Profile.Instance.IsSaveMeUI(UIManager.Instance.CurrentScreen.ID))
		{
            CloseAndNoOpenPreWind();
            if (OnMiniBankClose != null)
            {
                OnMiniBankClose(isPurchaseCompleted);
            }

            // Detaches the purchase handler that BuyButtonClicked attached.
            if (storeKitItem != null)
            {
                storeKitItem.OnItemPurchased -= PuchaseComplete;
            }
        }
	}

    public override void UpdateUI()
    {
        SkyNet.GetProductInfoAll();
    }
    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        // StopCoroutine with a name stops only coroutines started by that name, so this call and
        // the one in CloseAndNoOpenPreWind must both keep the string form.
        StartCoroutine("PlayVoiceoverCoroutine");
        isPurchaseCompleted = false;
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        StopCoroutine("PlayVoiceoverCoroutine");
    }

    /// <summary>
    /// Expects at least two offers: index 0 fills the left panel and index 1 the right, and the
    /// header depends on whether the left offer is a GemShopItem. The badge, bounce and colour
    /// lists come from remote store data, with two entries each, left then right. Their defaults
    /// turn badge and bounce on for the left panel only and keep each button's current colour.
    /// </summary>
    public void SetUpMiniBank(List<StoreKitShopItem> withItems, ShopItem item)
    {
        shopItem = item;


        bool isGemsShopItem = withItems[0] is GemShopItem;
        headerText.text = LocalisationManager.Instance.GetTextByKey(isGemsShopItem ? NO_GEMS_KEY : NO_COINS_KEY);

        List<int>  badges = SwrveCustomResourceManager.GetTList<int>(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_BADGE, new List<int>() { 1, 0 });
        List<int> bouncies = SwrveCustomResourceManager.GetTList<int>(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_DOUBLE_BOUNCE, new List<int>() { 1, 0 });
        Color rightButtonBgrdColor = rightItem.Button.image.color;
        Color leftButtonBgrdColor = leftItem.Button.image.color;
        List<string> colors = SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, MINI_BANK_DOUBLE_COLORS
            , new List<string>() {
                        string.Format("{0},{1},{2}", leftButtonBgrdColor.r, leftButtonBgrdColor.g, leftButtonBgrdColor.b),
                        string.Format("{0},{1},{2}", rightButtonBgrdColor.r, rightButtonBgrdColor.g, rightButtonBgrdColor.b) });

        // The panel with the smaller quantity gets the small amount label. With 100 on the left
        // and 500 on the right, the left panel is minimal and the right is not; equal quantities
        // make neither minimal.
        rightItem.UpdateForShopItem(withItems[1], withItems[0].Quantity > withItems[1].Quantity);
        leftItem.UpdateForShopItem(withItems[0], withItems[0].Quantity < withItems[1].Quantity);


        leftItem.CheckSwrveAdditionalParams(badges[0] == 1, bouncies[0] == 1, colors[0]);
        rightItem.CheckSwrveAdditionalParams(badges[1] == 1, bouncies[1] == 1, colors[1]);

        rightItemCell.gameObject.SetActive(true);
    }

    /// <summary>
    /// Logs the click, adding the current gun id when the heroes screen is showing. Until a
    /// purchase has finished, it then buys through the panel whose button was clicked, but only if
    /// that panel is unlocked. The -Purchased log is written right after TryBuy is called, before
    /// any completion arrives.
    /// </summary>
    private void BuyButtonClicked(GameObject obj = null)
    {
        if (((HeroesUI)(object)UIManager.Get(UIScreens.HeroesUI)).IsShow)
        {
            DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, obj.name));
        }
        else
        {
            DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, obj.name));
        }
        if (!isPurchaseCompleted)
        {
			MiniBankShopItemInfo itemInfo = (obj == leftBuyButton) ? leftItem : rightItem;
			if (itemInfo.CanBuy)
            {
				storeKitItem = itemInfo.connectedShopItem;
				// Subscribed before TryBuy so the handler is in place whatever TryBuy does;
				// ClosePopup removes it.
				storeKitItem.OnItemPurchased += PuchaseComplete;
				storeKitItem.TryBuy();
                if (((HeroesUI)(object)UIManager.Get(UIScreens.HeroesUI)).IsShow)
                {
                    DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}-Purchased", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, obj.name));
                }
                else
                {
                    DlogManager.DlogButtonOnClick(string.Format("{0}.{1}-Purchased", UIManager.Instance.CurrentScreen.ID, obj.name));
                }
            }

        }
	}

	/// <summary>
	/// Buys the remembered ShopItem once and then clears it, so a repeated completion cannot buy it
	/// again, before notifying listeners. The flag is set before ClosePopup so that OnMiniBankClose
	/// receives true.
	/// </summary>
	private void PuchaseComplete(StoreKitShopItem obj)
    {
		if (shopItem != null)
        {
			shopItem.TryBuy();
			shopItem = null;
        }

        if(PuchaseCompleteCallBack != null)
        {
            PuchaseCompleteCallBack(obj);
        }
        isPurchaseCompleted = true;
		ClosePopup();
    }
    IEnumerator PlayVoiceoverCoroutine()
    {
        // Replays the chosen line every delay seconds for as long as the popup stays active in the
        // hierarchy. The key depends on the actor's isFullCollided flag.
        string voiceoverKey = SingletonMonoBehaviour<Actor>.Instance.isFullCollided ? "revive-open" : "mini-bank-screen-open";
        float delay = VoiceoverManager.Instance.GetTimeToWaitBeforePlayEvent(voiceoverKey);

        while (gameObject.activeInHierarchy)
        {
            VoiceoverManager.Instance.Play(voiceoverKey, false);
            yield return new WaitForSeconds(delay);
        }
        yield break;
    }
}

/// <summary>
/// Serialized UI references and state for one offer panel. UpdateForShopItem binds an offer to the
/// panel, ConfigurateButton switches between the locked spinner and the buyable button content, and
/// CanBuy reflects that state.
/// </summary>
[System.Serializable]
public class MiniBankShopItemInfo
{
    public Image icon;
    public Text itemName;
    public Text amountLabel;
    public Text amountLabelSmall;
    public Text PresentLabel;
    public Image currencyIcon;
    public Text freeAmount;
    public Text freeNumberAmount;

    public PriceWithIcon price;


    public StoreKitShopItem connectedShopItem;

    [SerializeField]
    private Image syncSprite;
    [SerializeField]
    private Transform buttonContentRoot;
    [SerializeField]
    private Transform buttonBadge;
    [SerializeField]
    private UITweenRotation badgeTween;
    [SerializeField]
    private Button button;

    private bool isCanBuy = false;
    public bool CanBuy
    {
        get { return isCanBuy; }
        set{ isCanBuy = value; }
    }

    private TweenRotation syncTween;
    private TweenRotation SyncTween
    {
        get
        {
            if (syncTween == null)
            {
                syncTween = syncSprite.GetComponent<TweenRotation>();
            }
            return syncTween;
        }
    }
    private Text AmountLabel { get; set; }

    public Button Button { get { return button; } }
    private string freeKey = "gui.shopitem.hints.free";
    private string TASL_NAME_FIRSE = "reward_";
    private void UpdateAmountLabels(bool isMinimal = false)
    {
        // Chooses which label UpdateForShopItem writes the quantity into.
        AmountLabel = isMinimal ? amountLabelSmall : amountLabel;
    }

    /// <summary>
    /// Turns the badge on and plays its tween when asked, then parses backColor as comma-separated
    /// floats; for example, "1,0.5,0" gives orange. With fewer than three values the colour is left
    /// unchanged, and any part that float.Parse rejects throws here.
    /// </summary>
    public void CheckSwrveAdditionalParams(bool badgeOn,bool bounceOn, string backColor)
    {
        buttonBadge.gameObject.SetActive(badgeOn);
        if(badgeOn)
        {
           badgeTween.Play(true);
        }
        string[] hu = CSVReader.SplitCsvLine(backColor);
        List<float> colorValues = new List<float>();
        foreach (var item in hu)
        {
            colorValues.Add(float.Parse(item));
        }
        if(colorValues.Count>=3)
        {
            Color myColor = new Color(colorValues[0], colorValues[1], colorValues[2]);
            button.image.color = myColor;
            button.image.color = myColor;
        }
    }

    /// <summary>
    /// Locks the button first, then fills the icon, title, amount and currency icon. Gem offers are
    /// marked IsGemsUI and subscribe to OnPriceChanged, because their price comes from the store
    /// product. The free-amount labels are blank when DefaultFreeAmount is zero or less, and
    /// UpdatePrice may unlock the button at once.
    /// </summary>
    public void UpdateForShopItem(StoreKitShopItem shopItem, bool isMinimal = false)
    {
        connectedShopItem = shopItem;
        icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, TASL_NAME_FIRSE+shopItem.IconName);
        itemName.text = LocalisationManager.Instance.GetTextByKey(shopItem.ShopTitle);
        ConfigurateButton(false);
        UpdateAmountLabels(isMinimal);
        AmountLabel.text = shopItem.Quantity.ToString();

        if (shopItem is GemShopItem)
        {
            currencyIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, isMinimal ? "gems_store" : "gems_store");
            connectedShopItem.IsGemsUI = true;
            connectedShopItem.OnPriceChanged += HandleOnPriceChanged;
        }
        else
        {
            currencyIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, isMinimal ? "coins_store" : "coins_store");
        }
        if(shopItem.DefaultFreeAmount>0)
        {
            freeAmount.text = " "+LocalisationManager.Instance.GetTextByKey(freeKey);
            freeNumberAmount.text = shopItem.DefaultFreeAmount.ToString();
        }
        else
        {
            freeAmount.text = string.Empty;
            freeNumberAmount.text = string.Empty;
        }
        
        this.PresentLabel.enabled=false;
        UpdatePrice();
    }

    /// <summary>
    /// Unsubscribes itself before retrying, so it reacts to only one price change.
    /// </summary>
    protected void HandleOnPriceChanged(StoreKitShopItem obj)
    {
        connectedShopItem.OnPriceChanged -= HandleOnPriceChanged;
        UpdatePrice();
    }

    /// <summary>
    /// For gem offers, the store product's localised price is shown, and the button unlocks only
    /// when ShopManager has the product; otherwise it stays locked and the method returns. Other
    /// offers show the in-game price with no decimals and a coin or gem icon, hide the icon for any
    /// other currency type, and unlock.
    /// </summary>
    protected void UpdatePrice(bool useLargeIcon = false)
    {
        if (connectedShopItem is StoreKitShopItem)
        {
            StoreKitShopItem item = connectedShopItem;
            if (item.IsGemsUI)
            {
                price.IsIconHidden = true;
                LLStoreProduct product = SingletonMonoBehaviour<ShopManager>.Instance.StoreProduct(item.PurchaseID);
                if (product != null)
                {
                    price.SetPrice(product.localizedPrice);
                    ConfigurateButton();
                }
                return;
            }
        }

        price.IsIconHidden = false;
        if (connectedShopItem.InGameCurrencyType == InGameCurrencyType.Coins)
        {
            price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_store");
        }
        else if (connectedShopItem.InGameCurrencyType == InGameCurrencyType.Gems)
        {
            price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_store");
        }
        else
        {
            Utils.SetActive(price.PriceIcon.gameObject, false);
        }
        price.SetPrice(connectedShopItem.DiscountedPrice.ToString("F0"));
        ConfigurateButton();
    }

    /// <summary>
    /// unLock true hides and stops the spinner, shows the button content and allows buying; false
    /// does the opposite. CanBuy is updated to match.
    /// </summary>
    public void ConfigurateButton(bool unLock=true)
    {
        if (syncSprite != null)
        {
            TweenRotation rotate = syncSprite.GetComponent<TweenRotation>();
            if (rotate != null)
            {
                rotate.enabled = !unLock;
            }
            syncSprite.gameObject.SetActive(!unLock);
        }
        buttonContentRoot.gameObject.SetActive(unLock);
         isCanBuy = unLock;
    }
}
