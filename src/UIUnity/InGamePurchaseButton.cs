/*
 * Drives a single in-run purchase button that offers ammo, airstrike, golden rush or magnet, one
 * type at a time. Anyone can raise the static OnNeedShowInGamePurchaseButton event, and each
 * enabled button filters the request and sets icon, price and timeout from its serialized per-type
 * table. Update polls the current gun's ammo need and counts down non-ammo offers. A click grants
 * the item free before the tutorial is passed, or buys it, or pauses and waits for a mini bank
 * popup to close. A cancelled bank visit blocks that type until a completed purchase or an
 * explicit re-enable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-type settings: the sprite name for the icon and, for non-ammo types, the seconds the offer
/// stays up before Update hides it.
/// </summary>
[Serializable]
public class InGamePurchaseInfo
{
    public string IconName;
    public float Timeout;
}

[Serializable]
public class InGamePurchsePair : SerializablePair<InGamePurchaseType, InGamePurchaseInfo>
{
}

/// <summary>
/// Serialized map from purchase type to its settings, read by ShowPrurchaseButtonForType.
/// </summary>
[Serializable]
public class InGamePurchasesDictionary : SerializableDictionary<InGamePurchsePair, InGamePurchaseType, InGamePurchaseInfo>
{
}

public class InGamePurchaseButton : MonoBehaviour
{
    #region private
    [SerializeField]
    private InGamePurchasesDictionary inGamePurchases;

    [SerializeField]
    private tk2dSprite icon;

    [SerializeField]
    private GUIPriceWithIcon price;

    /// <summary>
    /// IsButtonActive and the dash notifications both show and hide this control.
    /// </summary>
    [SerializeField]
    private GUIControl showControl;

    [SerializeField]
    private tk2dUIItem buyButton;

    /// <summary>
    /// Logical active flag; each set calls Show or Hide, even when the value does not change. The
    /// dash and run-start handlers call showControl directly, which hides the visual without
    /// clearing this flag, so ResetBuyButtonVisibility can restore it later.
    /// </summary>
    private bool IsButtonActive
    {
        get { return isButtonActive; }
        set
        {
            isButtonActive = value;
            if (isButtonActive)
            {
                this.showControl.Show();
            }
            else
            {
                this.showControl.Hide();
            }
        }
    }

    /// <summary>
    /// Looks up the current type's price tier through the text parser manager on every read; None
    /// and any other type pass an empty key.
    /// </summary>
    private PriceTierManager.PriceTier CurrentPriceTier
    {
        get
        {
            string keyForPriceTier = string.Empty;

            switch (currentPurchaseType)
            {
                case InGamePurchaseType.Ammo:
                    keyForPriceTier = ammoPriceKey;
                    break;
                case InGamePurchaseType.Airstrike:
                    keyForPriceTier = airstrikePriceKey;
                    break;
                case InGamePurchaseType.GoldenRush:
                    keyForPriceTier = goldenRashPriceKey;
                    break;
                case InGamePurchaseType.Magnet:
                    keyForPriceTier = magnetPriceKey;
                    break;
                default:
                    break;
            }

            return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(keyForPriceTier);
        }
    }

    private const string ammoPriceKey = "price.buyammo";
    private const string airstrikePriceKey = "price.buyairstrike";
    private const string goldenRashPriceKey = "price.buygoldenrush";
    private const string magnetPriceKey = "price.buymagnet";

    /// <summary>
    /// Type currently offered, overwritten whenever ShowPrurchaseButtonForType accepts a request.
    /// </summary>
    [SerializeField]
    private InGamePurchaseType currentPurchaseType;
    /// <summary>
    /// Seconds left on a non-ammo offer, loaded from the type's Timeout and reduced in Update.
    /// </summary>
    private float currentButtonTimeout;

    private bool isButtonActive;

    /// <summary>
    /// Types blocked from showing. Add does not check for an existing entry and Remove drops one
    /// occurrence, so a type blocked twice needs two EnableBuyAmmoControl calls; Clear drops them
    /// all.
    /// </summary>
    private List<InGamePurchaseType> disabledButtonTypes = new List<InGamePurchaseType>();
    #endregion

    /// <summary>
    /// Static request channel: FireNeedShowPurchaseButtonEvent raises it and every enabled instance
    /// receives it.
    /// </summary>
    public static event Action<InGamePurchaseType> OnNeedShowInGamePurchaseButton;

    /// <summary>
    /// Each subscription here is undone in OnDisable. Ability activations raise offers for another
    /// type, and dash start and stop hide and restore the visual.
    /// </summary>
    void OnEnable()
    {
        OnNeedShowInGamePurchaseButton += InGamePurchaseButton_OnNeedShowInGamePurchaseButton;
        this.buyButton.OnClick += BuyButton_OnClick;

        SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.OnActivated += AbilityManager_Instance_MagnetAbility_OnActivated;
        SingletonMonoBehaviour<AbilityManager>.Instance.GoldenRainAbility.OnActivated += AbilityManager_Instance_GoldenRainAbility_OnActivated;
        SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.OnActivated += AbilityManager_Instance_AirStrikeAbility_OnActivated;
        Actor.InitRunEvent += Actor_ResetToStartEvent;

        NotificationCenter.Add("OnActivated_" + AbilityType.Dash, this.HideBuyAmmoControl);
        NotificationCenter.Add("OnStopped_" + AbilityType.Dash, this.ResetBuyButtonVisibility);
    }

    void OnDisable()
    {
        OnNeedShowInGamePurchaseButton -= InGamePurchaseButton_OnNeedShowInGamePurchaseButton;
        this.buyButton.OnClick -= BuyButton_OnClick;

        // Unsubscribes from abilities only when an ability manager instance still exists.
        AbilityManager abilityManager = SingletonMonoBehaviour<AbilityManager>.InstanceIfExist;
        if (abilityManager != null)
        {
            abilityManager.MagnetAbility.OnActivated -= AbilityManager_Instance_MagnetAbility_OnActivated;
            abilityManager.GoldenRainAbility.OnActivated -= AbilityManager_Instance_GoldenRainAbility_OnActivated;
            abilityManager.AirStrikeAbility.OnActivated -= AbilityManager_Instance_AirStrikeAbility_OnActivated;
        }
        Actor.InitRunEvent -= Actor_ResetToStartEvent;

        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, this.HideBuyAmmoControl);
        NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, this.ResetBuyButtonVisibility);
    }

    /// <summary>
    /// While not paused, keeps the ammo offer in step with the current gun and expires other offers
    /// by timeout. Example: a magnet offer with Timeout 5 hides on the first frame its remaining
    /// time drops below zero, about five seconds later.
    /// </summary>
    void Update()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
        {
            return;
        }

        ShootingGun currentGun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
        if (currentGun.IsTimeToBuySomeAmmo)
        {
            // Requesting only while idle avoids raising the event every frame; an active magnet
            // offer therefore holds until it expires, and then ammo is requested.
            if (!this.IsButtonActive)
            {
                FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Ammo);
            }
        }
        else
        {
            // Only an ammo offer is withdrawn when the need passes; other types keep their
            // timeout.
            if (this.IsButtonActive && this.currentPurchaseType == InGamePurchaseType.Ammo)
            {
                this.IsButtonActive = false;
            }
        }

        if (this.currentPurchaseType != InGamePurchaseType.Ammo && this.IsButtonActive)
        {
            this.currentButtonTimeout -= Time.deltaTime;
            if (this.currentButtonTimeout < 0.0f)
            {
                this.IsButtonActive = false;
            }
        }

    }

    /// <summary>
    /// The null check skips raising when no button is subscribed.
    /// </summary>
    public static void FireNeedShowPurchaseButtonEvent (InGamePurchaseType t)
    {
        if (OnNeedShowInGamePurchaseButton != null)
        {
            OnNeedShowInGamePurchaseButton(t);
        }
    }

    /// <summary>
    /// Blocks whatever type is current, not only ammo, and hides the button;
    /// ShowPrurchaseButtonForType ignores blocked types.
    /// </summary>
    public void DisableBuyAmmoControl()
    {
        this.disabledButtonTypes.Add(this.currentPurchaseType);
        this.IsButtonActive = false;
    }

    /// <summary>
    /// Unblocks one entry for the current type; nothing happens if it is not blocked.
    /// </summary>
    public void EnableBuyAmmoControl()
    {
        if (this.disabledButtonTypes.Contains(this.currentPurchaseType))
        {
            this.disabledButtonTypes.Remove(this.currentPurchaseType);
        }
    }

    public void EnableAllPurchaseTpesButtons()
    {
        this.disabledButtonTypes.Clear();
    }

    /// <summary>
    /// Hides only the visual and leaves IsButtonActive set, so Update still counts down a non-ammo
    /// offer.
    /// </summary>
    void HideBuyAmmoControl()
    {
        this.showControl.Hide();
    }

    /// <summary>
    /// After a dash, the visual returns only if the offer is still logically active.
    /// </summary>
    void ResetBuyButtonVisibility()
    {
        if (this.IsButtonActive)
        {
            this.showControl.Show();
        }
    }

    /// <summary>
    /// A new run hides the visual but leaves IsButtonActive and the current type unchanged.
    /// </summary>
    void Actor_ResetToStartEvent()
    {
        HideBuyAmmoControl();
    }

    /// <summary>
    /// Airstrike and golden rain activation offer a magnet; magnet activation offers golden rush.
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
    /// Logs the click, picks the shop item for the current type, then grants it free or buys it at
    /// the current price tier.
    /// </summary>
    private void BuyButton_OnClick()
    {
        // Stays null for None or any unlisted type, so a click needs one of the four listed types
        // to be current.
        ShopItem itemToPurchase = null;

        if (UIManager.Instance.CurrentScreen != null)
        {
            DlogManager.DlogButtonOnClick(string.Format("{0}.Buy{1}", UIManager.Instance.CurrentScreen.ID, currentPurchaseType));
        }

        switch (this.currentPurchaseType)
        {
            case InGamePurchaseType.Ammo:
                itemToPurchase = SingletonMonoBehaviour<ShopManager>.Instance.AmmoShopItem;
                Profile.Instance.AmmoButtonClickedCount++;
                break;
            case InGamePurchaseType.Airstrike:
                itemToPurchase = SingletonMonoBehaviour<ShopManager>.Instance.AirStrikeShopItem;
                break;
            case InGamePurchaseType.GoldenRush:
                itemToPurchase = SingletonMonoBehaviour<ShopManager>.Instance.GoldenRushShopItem;
                break;
            case InGamePurchaseType.Magnet:
                itemToPurchase = SingletonMonoBehaviour<ShopManager>.Instance.MagnetShopItem;
                break;
            default:
                break;
        }

        // Before the tutorial is passed the item is granted without a price tier update or charge,
        // and the offer closes.
        if (Profile.Instance.FirstLaunchState < FirstLaunchStates.TutorialPassed)
        {
            itemToPurchase.GetForFree();
            this.IsButtonActive = false;

            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_PROPS_TYPE, this.currentPurchaseType));

            return;
        }

        // The tier is read again at purchase time, so TryBuy uses the price currently configured
        // for this type.
        itemToPurchase.UpdatePriceTier(this.CurrentPriceTier);

        bool purchaseResult = itemToPurchase.TryBuy();
        // On failure the game pauses and the button stays active until either mini bank popup
        // closes and UnPauseAndCloseBank decides.
        if (!purchaseResult)
        {
            GameStateMachine.Instance.Pause();

            MiniBankPopup.OnMiniBankClose += UnPauseAndCloseBank;
            MiniBankDoublePopup.OnMiniBankClose += UnPauseAndCloseBank;

            return;
        }

        DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_PROPS_TYPE, this.currentPurchaseType));

        // The money-flow log records the price and the balance read after TryBuy, in the item's
        // currency.
        if (itemToPurchase.InGameCurrencyType == InGameCurrencyType.Coins)
        {
            DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, itemToPurchase.Price, Profile.Instance.Coins, 1, (int)DlogManager.ReasonData.Buy, string.Format("{0}-{1}", DlogManager.CurrentSceneName, this.currentPurchaseType));
        }
        else 
        {
            DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, itemToPurchase.Price, Profile.Instance.Gems, 1, (int)DlogManager.ReasonData.Buy, string.Format("{0}-{1}", DlogManager.CurrentSceneName, this.currentPurchaseType));
        }

        this.IsButtonActive = false;
    }

    /// <summary>
    /// Unhooks itself from both popups, so it runs once per failed purchase. A completed bank
    /// purchase clears every blocked type, and a cancelled one blocks the current type and hides
    /// the button.
    /// </summary>
    private void UnPauseAndCloseBank(bool isPurchaseCompleted)
    {
        // Runs the RunShootDestroy title only if the game is still paused when the popup closes.
        if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
        {
            SingletonMonoBehaviour<EpicTitlesContainer>.Instance.RunShootDestroy.Run(true);
        }

        MiniBankPopup.OnMiniBankClose -= UnPauseAndCloseBank;
        MiniBankDoublePopup.OnMiniBankClose -= UnPauseAndCloseBank;

        if (isPurchaseCompleted)
        {
            this.disabledButtonTypes.Clear();
        }
        else
        {
            DisableBuyAmmoControl();
        }
    }

    /// <summary>
    /// Drops None, and drops an airstrike, magnet or golden rush request while that same ability is
    /// active.
    /// </summary>
    void InGamePurchaseButton_OnNeedShowInGamePurchaseButton(InGamePurchaseType t)
    {
        bool purchaseButtonIsNeeded = true;
        purchaseButtonIsNeeded &= t != InGamePurchaseType.None;
        purchaseButtonIsNeeded &= !(t == InGamePurchaseType.Airstrike && SingletonMonoBehaviour<AbilityManager>.Instance.AirStrikeAbility.IsActived);
        purchaseButtonIsNeeded &= !(t == InGamePurchaseType.Magnet && SingletonMonoBehaviour<AbilityManager>.Instance.MagnetAbility.IsActived);
        purchaseButtonIsNeeded &= !(t == InGamePurchaseType.GoldenRush && SingletonMonoBehaviour<AbilityManager>.Instance.GoldenRainAbility.IsActived);

        if (purchaseButtonIsNeeded)
        {
            this.ShowPrurchaseButtonForType(t);
        }
    }

    /// <summary>
    /// Blocked types are skipped. An active non-ammo offer is kept when another non-ammo type is
    /// requested. An ammo request, or any request while the button is inactive or showing ammo,
    /// replaces the offer. Example: magnet active, golden rush requested → ignored; ammo requested
    /// → ammo replaces magnet.
    /// </summary>
    void ShowPrurchaseButtonForType(InGamePurchaseType type)
    {
        if (this.disabledButtonTypes.Contains(type))
        {
            return;
        }

        bool callInvokes = true;
        if (this.IsButtonActive && this.currentPurchaseType != InGamePurchaseType.Ammo && type != InGamePurchaseType.Ammo)
        {
            callInvokes = false;
        }

        if (!callInvokes)
        {
            return;
        }

        InGamePurchaseInfo purchaseInfo;
        // The TryGetValue result is not checked, so each requestable type needs an entry in the
        // serialized table.
        this.inGamePurchases.TryGetValue(type, out purchaseInfo);
        this.icon.SetSprite(purchaseInfo.IconName);
        // The timeout restarts on every accepted request, including a repeat of the same type.
        this.currentButtonTimeout = purchaseInfo.Timeout;
        this.currentPurchaseType = type;

        // Before the tutorial is passed the price shows the priceFree text key with no currency
        // icon, which matches the free grant in BuyButton_OnClick.
        if (Profile.Instance.FirstLaunchState < FirstLaunchStates.TutorialPassed)
        {
            this.price.IsIconHidden = true;
            this.price.SetPrice(priceFree, false);
        }
        else
        {
            // Only coins and gems change the icon; any other currency keeps the previous sprite.
            if (this.CurrentPriceTier.Currency == InGameCurrencyType.Coins)
            {
                this.price.PriceIcon.SetSprite("coins_store");
            }
            else if (this.CurrentPriceTier.Currency == InGameCurrencyType.Gems)
            {
                this.price.PriceIcon.SetSprite("gems_store");
            }

            this.price.IsIconHidden = false;
            this.price.SetPrice(this.CurrentPriceTier.CurrencyAmoount.ToString(), false);
        }
        
        this.IsButtonActive = true;
    }

    private const string priceFree = "gui.shopitem.hints.free";
}
