/*
 * Shows a single sliding in-game purchase button for one offer at a time (ammo, airstrike, golden
 * rush or magnet) and carries out the purchase when it is pressed. Requests to show an offer go
 * through the static OnNeedShowInGamePurchaseButton event. Update raises it when the current
 * weapon reports it is time to buy ammo, and the ability activation handlers raise it as well. The
 * receiving handler filters each request, fills the icon, price and timeout, and sets
 * IsButtonActive, which plays the slide tween. A press pays through the matching shop item, or
 * grants it free during the tutorial or after a rewarded video, and ApplyPurchase then gives the
 * effect. Types the player declined in the mini bank stay in disabledButtonTypes until a completed
 * purchase, a resurrect or the next OnEnable clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePurchaseButton : MonoBehaviour
{
    #region Fields_______________________________________________________________
    /// <summary>
    /// Price keys for CurrentPriceTier, one per purchase type.
    /// </summary>
    const string ammoPriceKey = "price.buyammo";
    const string airstrikePriceKey = "price.buyairstrike";
    const string goldenRashPriceKey = "price.buygoldenrush";
    const string magnetPriceKey = "price.buymagnet";
    /// <summary>
    /// Passed to the price label instead of an amount while the tutorial is not completed.
    /// </summary>
    const string priceFree = "gui.shopitem.hints.free";

    #region Serializable
    /// <summary>
    /// Per-type data (icon name and timeout) read each time an offer is shown.
    /// </summary>
    [SerializeField]
    private InGamePurchasesDictionary inGamePurchases;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private PriceWithIcon price;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private UITweenPosition tweenPosition;
    /// <summary>
    /// The offer currently on the button. Every purchase path, the timeout in Update and
    /// CurrentPriceTier read it, and only ShowPrurchaseButtonForType changes it.
    /// </summary>
    [SerializeField]
    private InGamePurchaseType currentPurchaseType;
    /// <summary>
    /// Root that holds the "Buy" and "BuyByAD" children. It is hidden in Awake and again by
    /// CallBack once a slide-out finishes.
    /// </summary>
    [SerializeField]
    private GameObject objOffset;
    #endregion Serializbale

    /// <summary>
    /// Seconds left before a non-ammo offer hides itself. Update counts it down only while the game
    /// is not paused.
    /// </summary>
    private float currentButtonTimeout;

    private bool isButtonActive;
    /// <summary>
    /// The setter always turns objOffset on first, so the tween is visible in both directions;
    /// turning it off is left to CallBack after the reverse tween. Showing also refreshes which buy
    /// child is visible.
    /// </summary>
    private bool IsButtonActive
    {
        get { return isButtonActive; }
        set
        {
            isButtonActive = value;
            objOffset.SetActive(true);
            if (isButtonActive)
            {
                SetBuyButton();
                tweenPosition.PlayForward();
            }
            else
            {
                tweenPosition.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Types the player refused to pay for; ShowPrurchaseButtonForType ignores requests for them.
    /// Add does not check for an existing entry and Remove takes out one entry per call.
    /// </summary>
    List<InGamePurchaseType> disabledButtonTypes = new List<InGamePurchaseType>();
    #endregion Fields_________________________________________________________


    #region Properties_________________________________________________________
    /// <summary>
    /// Recomputed on every read: maps the current type to its price key and asks TextParserManager
    /// for the matching tier.
    /// </summary>
    PriceTierManager.PriceTier CurrentPriceTier
    {
        get
        {
            string priceKey = string.Empty;
            switch (currentPurchaseType)
            {
                case InGamePurchaseType.Ammo:
                    priceKey = ammoPriceKey;
                    break;

                case InGamePurchaseType.Airstrike:
                    priceKey = airstrikePriceKey;
                    break;

                case InGamePurchaseType.GoldenRush:
                    priceKey = goldenRashPriceKey;
                    break;

                case InGamePurchaseType.Magnet:
                    priceKey = magnetPriceKey;
                    break;
            }
            return TextParserManager.Instance.GetPriceTierByKey(priceKey);
        }
    }
    #endregion Properties____________________________________________________


    #region Events_____________________________________________________________
    /// <summary>
    /// Static, so one raise reaches every enabled instance; each instance subscribes in OnEnable
    /// and unsubscribes in OnDisable.
    /// </summary>
    public static event Action<InGamePurchaseType> OnNeedShowInGamePurchaseButton;
    #endregion Events_________________________________________________________

    #region Methods____________________________________________________________

    /// <summary>
    /// Starts hidden and registers CallBack, so hiding objOffset waits until a slide-out has
    /// finished.
    /// </summary>
    void Awake()
    {
        objOffset.SetActive(false);
        tweenPosition.AddOnFinished(CallBack);
    }

    /// <summary>
    /// Looks the children up by name under objOffset on each call. When a rewarded video is ready,
    /// "BuyByAD" replaces "Buy"; otherwise the plain buy child is shown.
    /// </summary>
    private void SetBuyButton()
    {
        if (IRonAD.instance.IsVideoReady())
        {
            this.objOffset.transform.Find("Buy").gameObject.SetActive(false);
            this.objOffset.transform.Find("BuyByAD").gameObject.SetActive(true);
        }
        else
        {
            this.objOffset.transform.Find("Buy").gameObject.SetActive(true);
            this.objOffset.transform.Find("BuyByAD").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs at the end of the tween in either direction. It only turns objOffset off when the
    /// button is meant to be hidden, so the end of a slide-in leaves it visible.
    /// </summary>
    public void CallBack()
    {
        if (false == IsButtonActive)
        {
            objOffset.SetActive(false);
        }
    }

    #region Mono Methods_______________________________________________________
    void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable.
        OnNeedShowInGamePurchaseButton += InGamePurchaseButton_OnNeedShowInGamePurchaseButton;
        UIEventListener.Get(buyButton.gameObject).onClick += BuyButton_OnClick;

        Actor.ResurrectEvent += EnableAllPurchaseTpesButtons;

        AbilityManager.Instance.MagnetAbility.OnActivated += AbilityManager_Instance_MagnetAbility_OnActivated;
        AbilityManager.Instance.GoldenRainAbility.OnActivated += AbilityManager_Instance_GoldenRainAbility_OnActivated;
        AbilityManager.Instance.AirStrikeAbility.OnActivated += AbilityManager_Instance_AirStrikeAbility_OnActivated;

        Actor.InitRunEvent += Actor_ResetToStartEvent;

        NotificationCenter.Add("OnActivated_" + AbilityType.Dash, HideBuyAmmoControl);
        NotificationCenter.Add("OnStopped_" + AbilityType.Dash, ResetBuyButtonVisibility);

        // Clearing here means every re-enable forgets refused offers.
        disabledButtonTypes.Clear();
    }

    void OnDisable()
    {
        OnNeedShowInGamePurchaseButton -= InGamePurchaseButton_OnNeedShowInGamePurchaseButton;
        UIEventListener.Get(buyButton.gameObject).onClick -= BuyButton_OnClick;

        Actor.ResurrectEvent -= EnableAllPurchaseTpesButtons;

        // Ability events are only unsubscribed when InstanceIfExist returns a manager.
        var abilityManager = AbilityManager.InstanceIfExist;
        if (abilityManager != null)
        {
            abilityManager.MagnetAbility.OnActivated -= AbilityManager_Instance_MagnetAbility_OnActivated;
            abilityManager.GoldenRainAbility.OnActivated -= AbilityManager_Instance_GoldenRainAbility_OnActivated;
            abilityManager.AirStrikeAbility.OnActivated -= AbilityManager_Instance_AirStrikeAbility_OnActivated;
        }

        Actor.InitRunEvent -= Actor_ResetToStartEvent;

        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, HideBuyAmmoControl);
        NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, ResetBuyButtonVisibility);
    }

    /// <summary>
    /// Nothing runs while paused, so the timeout also freezes. The ammo offer is requested every
    /// frame that the weapon needs ammo and the button is inactive. It is withdrawn as soon as the
    /// weapon stops needing ammo, but only if ammo is the offer being shown.
    /// </summary>
    void Update()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
        {
            return;
        }

        ShootingGun currentWeapon = GunViewController.Instance.CurrentWeapon;

        if (currentWeapon.IsTimeToBuySomeAmmo)
        {
            if (IsButtonActive == false)
            {
                FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Ammo);
            }
        }
        else
        {
            if (IsButtonActive && currentPurchaseType == InGamePurchaseType.Ammo)
            {
                IsButtonActive = false;
            }
        }

        // Non-ammo offers expire. For example, with a timeout of 5 the button hides after about 5
        // seconds of unpaused frames. If ammo later takes over the button, the countdown stops
        // applying.
        if (currentPurchaseType != InGamePurchaseType.Ammo && IsButtonActive)
        {
            currentButtonTimeout -= Time.deltaTime;

            if (currentButtonTimeout < 0)
            {
                IsButtonActive = false;
            }
        }
    }
    #endregion Mono Methods___________________________________________________


    #region Public methods_____________________________________________________
    public static void FireNeedShowPurchaseButtonEvent(InGamePurchaseType t)
    {
        // Guards against raising the event when no instance is subscribed.
        if (OnNeedShowInGamePurchaseButton != null)
        {
            OnNeedShowInGamePurchaseButton(t);
        }
    }

    /// <summary>
    /// Marks the shown type as refused and hides the button. Further requests for that type are
    /// then dropped in ShowPrurchaseButtonForType until it is removed from the list.
    /// </summary>
    public void DisableBuyAmmoControl()
    {
        disabledButtonTypes.Add(currentPurchaseType);
        IsButtonActive = false;
    }

    /// <summary>
    /// Removes a single refusal entry for the shown type.
    /// </summary>
    public void EnableBuyAmmoControl()
    {
        if (disabledButtonTypes.Contains(currentPurchaseType))
        {
            disabledButtonTypes.Remove(currentPurchaseType);
        }
    }

    /// <summary>
    /// Hooked to Actor.ResurrectEvent, so every offer becomes available again after a resurrect.
    /// </summary>
    public void EnableAllPurchaseTpesButtons()
    {
        disabledButtonTypes.Clear();
    }
    #endregion Public methods____________________________________________________


    #region Private methods____________________________________________________
    /// <summary>
    /// Only plays the slide-out; IsButtonActive stays as it was. During Dash the button therefore
    /// moves away but remains logically active: CallBack keeps objOffset on, and the timeout keeps
    /// counting.
    /// </summary>
    void HideBuyAmmoControl()
    {
        tweenPosition.PlayReverse();
    }

    /// <summary>
    /// Called when Dash stops. It slides the button back in only if it is still active, and
    /// re-picks the ad or paid child first.
    /// </summary>
    private void ResetBuyButtonVisibility()
    {
        if (IsButtonActive)
        {
            SetBuyButton();
            tweenPosition.PlayForward();
        }
    }

    /// <summary>
    /// On a new run the button slides out in the same way, without changing IsButtonActive.
    /// </summary>
    void Actor_ResetToStartEvent()
    {
        HideBuyAmmoControl();
    }
    #endregion Private methods________________________________________________


    #region Events handlers____________________________________________________
    /// <summary>
    /// Each handler requests an offer for another type: airstrike and golden rain activations
    /// request Magnet, and magnet activation requests GoldenRush. The request is dropped if that
    /// ability is already active.
    /// </summary>
    void AbilityManager_Instance_AirStrikeAbility_OnActivated()
    {
        FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Magnet);
    }

    void AbilityManager_Instance_GoldenRainAbility_OnActivated()
    {
        FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Magnet);
    }

    void AbilityManager_Instance_MagnetAbility_OnActivated()
    {
        FireNeedShowPurchaseButtonEvent(InGamePurchaseType.GoldenRush);
    }

    /// <summary>
    /// Picks the shop item for the shown type and logs the click when a screen is current. Before
    /// the tutorial is completed, the item is granted free and applied at once. Otherwise the price
    /// tier is refreshed and TryBuy is attempted. If it fails, the game pauses and waits for a mini
    /// bank to close. If it succeeds, the spend is logged in the item's currency, then the item is
    /// applied and the button hidden.
    /// </summary>
    void BuyButton_OnClick(GameObject obj)
    {
        SoundsManager.Play("OkButtonClick");

        ShopItem shopItem = null;

        if (null != UIManager.Instance.CurrentScreen)
        {
            DlogManager.DlogButtonOnClick(String.Format("{0}.Buy{1}", Profile.Instance.CurrentNode, currentPurchaseType));
        }

        switch (currentPurchaseType)
        {
            case InGamePurchaseType.Ammo:
                shopItem = ShopManager.Instance.AmmoShopItem;

                // Counted only for ammo, and also on the ad path in BuyAfterAD.
                Profile.Instance.AmmoButtonClickedCount++;
                break;
            case InGamePurchaseType.Airstrike:
                shopItem = ShopManager.Instance.AirStrikeShopItem;
                break;
            case InGamePurchaseType.GoldenRush:
                shopItem = ShopManager.Instance.GoldenRushShopItem;
                break;
            case InGamePurchaseType.Magnet:
                shopItem = ShopManager.Instance.MagnetShopItem;
                break;
        }

        if (Profile.Instance.FirstLaunchState < FirstLaunchStates.TutorialCompleted)
        {
            shopItem.GetForFree();
            ApplyPurchase();
            IsButtonActive = false;
            DlogManager.DlogGameEvent(string.Format("{0}-{1}.{2}", DlogManager.USE_PROPS_TYPE, Profile.Instance.CurrentNode, currentPurchaseType));
        }
        else
        {
            shopItem.UpdatePriceTier(CurrentPriceTier);
            if (shopItem.TryBuy() == false)
            {
                GameStateMachine.Instance.Pause();
                // Subscribes to both popups because either may be the one that closes.
                // UnPauseAndCloseBank removes both subscriptions, so it runs once per failed
                // purchase.
                MiniBankPopup.OnMiniBankClose += UnPauseAndCloseBank;
                MiniBankDoublePopup.OnMiniBankClose += UnPauseAndCloseBank;
            }
            else
            {
                DlogManager.DlogGameEvent(String.Format("{0}.{1}", DlogManager.USE_PROPS_TYPE, currentPurchaseType));
                // The remaining balance logged comes from whichever currency the item costs.
                if (shopItem.InGameCurrencyType == InGameCurrencyType.Coins)
                    DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, shopItem.Price, Profile.Instance.Coins, 1, (int)DlogManager.ReasonData.Buy, string.Format("{0}-{1}", DlogManager.CurrentSceneName, currentPurchaseType));
                else
                    DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, shopItem.Price, Profile.Instance.Gems, 1, (int)DlogManager.ReasonData.Buy, string.Format("{0}-{1}", DlogManager.CurrentSceneName, currentPurchaseType));

                ApplyPurchase();
                IsButtonActive = false;
            }
        }
    }

    /// <summary>
    /// Does nothing unless a video can play. Otherwise it sets the state to IsPaused directly,
    /// which stops Update, and only inside the reward callback grants the item and sets IsRunning.
    /// </summary>
    public void PlayAD()
    {
        if (false == IRonAD.instance.CanPlayVideoAd())
            return;


        GameStateMachine.Instance.CurrentState = GameState.IsPaused;

        IRonAD.instance.ShowRewardedVideo(() =>
        {
            BuyAfterAD();
            GameStateMachine.Instance.CurrentState = GameState.IsRunning;
        });
    }

    /// <summary>
    /// Same item lookup and click logging as BuyButton_OnClick. It always grants the item free,
    /// whatever the tutorial state, and logs no currency flow.
    /// </summary>
    void BuyAfterAD()
    {
        SoundsManager.Play("OkButtonClick");

        ShopItem shopItem = null;

        if (null != UIManager.Instance.CurrentScreen)
        {
            DlogManager.DlogButtonOnClick(String.Format("{0}.Buy{1}", Profile.Instance.CurrentNode, currentPurchaseType));
        }

        switch (currentPurchaseType)
        {
            case InGamePurchaseType.Ammo:
                shopItem = ShopManager.Instance.AmmoShopItem;

                Profile.Instance.AmmoButtonClickedCount++;
                break;
            case InGamePurchaseType.Airstrike:
                shopItem = ShopManager.Instance.AirStrikeShopItem;
                break;
            case InGamePurchaseType.GoldenRush:
                shopItem = ShopManager.Instance.GoldenRushShopItem;
                break;
            case InGamePurchaseType.Magnet:
                shopItem = ShopManager.Instance.MagnetShopItem;
                break;
        }

        shopItem.GetForFree();
        ApplyPurchase();
        IsButtonActive = false;
    }

    /// <summary>
    /// Ammo is added to the current weapon. The other types set their ability's IsActived flag,
    /// which also makes the show handler reject further offers of that type while it is set.
    /// </summary>
    void ApplyPurchase()
    {
        switch (currentPurchaseType)
        {
            case InGamePurchaseType.Ammo:
                GunViewController.Instance.CurrentWeapon.AddHUDPurchasedAmmo(true);
                break;
            case InGamePurchaseType.Airstrike:
                AbilityManager.Instance.AirStrikeAbility.IsActived = true;
                break;
            case InGamePurchaseType.GoldenRush:
                AbilityManager.Instance.GoldenRainAbility.IsActived = true;
                break;
            case InGamePurchaseType.Magnet:
                AbilityManager.Instance.MagnetAbility.IsActived = true;
                break;
        }
    }

     /// <summary>
     /// Runs when either mini bank closes. If the game is still paused, RunShootDestroy.Run(true)
     /// is called. A completed purchase clears every refusal; a cancelled one marks the shown type
     /// as refused, so it is not offered again until the list is cleared.
     /// </summary>
     private void UnPauseAndCloseBank(bool isPurchaseCompleted)
     {
         if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
         {
             EpicTitlesContainer.Instance.RunShootDestroy.Run(true);
         }

         MiniBankPopup.OnMiniBankClose -= UnPauseAndCloseBank;
         MiniBankDoublePopup.OnMiniBankClose -= UnPauseAndCloseBank;

         if (isPurchaseCompleted)
         {
            disabledButtonTypes.Clear();
         }
         else
         {
             DisableBuyAmmoControl();
         }
     }

    /// <summary>
    /// Drops None and any ability type whose ability is already active. Ammo always passes this
    /// filter.
    /// </summary>
    void InGamePurchaseButton_OnNeedShowInGamePurchaseButton(InGamePurchaseType t)
    {
        bool canProceed = true;
        canProceed = canProceed && t != InGamePurchaseType.None;
        canProceed = canProceed && !(t == InGamePurchaseType.Airstrike && AbilityManager.Instance.AirStrikeAbility.IsActived);
        canProceed = canProceed && !(t == InGamePurchaseType.Magnet && AbilityManager.Instance.MagnetAbility.IsActived);
        canProceed = canProceed && !(t == InGamePurchaseType.GoldenRush && AbilityManager.Instance.GoldenRainAbility.IsActived);

        if (canProceed)
        {
            ShowPrurchaseButtonForType(t);
        }
    }

    /// <summary>
    /// Refused types are ignored. A visible non-ammo offer is not replaced by another non-ammo one,
    /// but ammo always takes over the button, and any type replaces a visible ammo offer. For
    /// example, with Magnet shown, a GoldenRush request is dropped while an Ammo request switches
    /// the button to ammo.
    /// </summary>
    void ShowPrurchaseButtonForType(InGamePurchaseType type)
    {
        if (disabledButtonTypes.Contains(type))
            return;

        bool show = true;
        if (IsButtonActive && currentPurchaseType != InGamePurchaseType.Ammo && type != InGamePurchaseType.Ammo)
        {
            show = false;
        }

        if (show)
        {
            InGamePurchaseInfo purchaseData;

            inGamePurchases.TryGetValue(type, out purchaseData);

            icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Game, purchaseData.IconName);

            // The timeout restarts each time an offer is shown, including when the same type is
            // shown again.
            currentButtonTimeout = purchaseData.Timeout;

            currentPurchaseType = type;

            // Matches the free grant in BuyButton_OnClick: no currency icon and the free text
            // instead of an amount.
            if (Profile.Instance.FirstLaunchState < FirstLaunchStates.TutorialCompleted)
            {
                price.IsIconHidden = true;
                price.SetPrice(priceFree, false);
            }
            else
            {
                // The currency icon follows the tier's currency. Any other currency keeps whatever
                // sprite was set before.
                if (CurrentPriceTier.Currency == InGameCurrencyType.Coins)
                {
                    price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_store");
                }
                else if (CurrentPriceTier.Currency == InGameCurrencyType.Gems)
                {
                    price.PriceIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_store");
                }

                price.IsIconHidden = false;
                price.SetPrice(CurrentPriceTier.CurrencyAmoount.ToString(), false);
            }

            // Set last so that SetBuyButton and the slide-in run with the new icon, price and type
            // in place.
            IsButtonActive = true;
        }
    }
    #endregion Events handlers________________________________________________
    #endregion Methods_________________________________________________________
}
