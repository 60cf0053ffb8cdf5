/*
 * Draws the result-screen button for the offer that OfferManager currently holds and passes clicks
 * on to that offer. On Start, and whenever OfferManager switches offers, LinkOffer copies
 * CurrentOffer and UpdateButton redraws. When only the linked offer's state changes, the redraw is
 * flagged so that outfit purchases can play confetti. UpdateButton toggles between the enabled
 * layout for a proposed offer and the disabled layout for a given one. ClearRightPart then hides
 * that side's widgets, and UpdateButtonWithOffer shows the ones that match the offer type and
 * reward type. Static subscriptions are added in OnEnable and removed in OnDisable, and game over
 * schedules a delayed sound check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIOfferButton : MonoBehaviour
{
    #region constants
    private const float OLD_PRICE_CELL_SIZE = 34.0f;
    /// <summary>
    /// The second constant is in seconds and is waited after any playing voiceover ends, before the
    /// double-coins voiceover step.
    /// </summary>
    private const float OLD_PRICE_CELL_OFFSET_SIZE = 8.0f;    private const float DOUBLE_COINS_VOICEOVER_DELAY = 1.000f;
    /// <summary>
    /// Seconds between the game-over event and the offer sound check.
    /// </summary>
    private const float OFFER_SOUND_DELAY = 0.100f;

    /// <summary>
    /// Sprite names that UpdateNotificationSprite chooses between, based on the profile flag.
    /// </summary>
    private const string NOTFICATION_ON = "button_notify_switch_on";
    private const string NOTFICATION_OFF = "button_notify_switch_off";

    private const string OFFER_SALE_TEXT_REAL_MONEY = "offer.sale.text.real.money";
    #endregion

    #region serialized fields
    /// <summary>
    /// Shown while the offer is in Proposal; the two disable layouters are toggled to the opposite
    /// state.
    /// </summary>
    [SerializeField]
    private GameObject enableInfoLayouter;

    [SerializeField]
    private GameObject disableInfoLayouter;

    [SerializeField]
    private GameObject disableBackLayouter;

    [SerializeField]
    private GameObject mainTextCell;

    [SerializeField]
    private GameObject timerTextCell;

    [SerializeField]
    private GameObject earnedCoinsCell;

    [SerializeField]
    private GameObject arrowIcon;

    [SerializeField]
    private GameObject freeLabel;

    /// <summary>
    /// Proposal-side reward cell that shows the reward's own info text and icon.
    /// </summary>
    [SerializeField]
    private GameObject currencyRewardCell;

    [SerializeField]
    private GameObject notificationButtonLayouter;

    [SerializeField]
    private GameObject notificationButton;

    [SerializeField]
    private GameObject buttonChooseOffer;

    [SerializeField]
    private Transform cellContentRoot;

    [SerializeField]
    private Text offerTextMesh;

    [SerializeField]
    private Image offerIcon;

    [SerializeField]
    private UITweenScale iconBounce;

    [SerializeField]
    private Image buttonShadow;

    [SerializeField]
    private GameObject rewardBoosterLayoter;

    [SerializeField]
    private Text rewardBoosterAmountText;

    [SerializeField]
    private Image rewardBoosterIcon;

    [SerializeField]
    private GameObject rewardEarnedBoosterLayoter;

    [SerializeField]
    private Text rewardEarnedBoosterAmountText;

    [SerializeField]
    private Image rewardEarnedBoosterIcon;

    [SerializeField]
    private Text realPrice;

    [SerializeField]
    private GameObject ingamePriceCoins;

    [SerializeField]
    private GameObject ingamePriceGems;

    [SerializeField]
    private GameObject outfitPriceLayoter;

    [SerializeField]
    private GameObject saleBadge;

    [SerializeField]
    private GameObject superSaleBadge;

    /// <summary>
    /// Hidden by ResetOldPriceCell whenever a price is drawn.
    /// </summary>
    [SerializeField]
    private GameObject oldPriceCell;

    [SerializeField]
    private Text oldRealPrice;

    [SerializeField]
    private GameObject oldIngamePriceCoins;

    [SerializeField]
    private GameObject oldIngamePriceGems;

    [SerializeField]
    private EffectControl confettiControl;
    #endregion

    #region fields
    private Transform cachedTransform;

    private Offer linkedOffer;
    #endregion

    #region properties
    private Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public Offer LinkedOffer
    {
        get { return linkedOffer; }
        // Redraws only when the reference changes to a non-null offer. Setting the same offer
        // leaves the widgets untouched, so callers that need a refresh also call UpdateButton.
        private set
        {
            if (linkedOffer != value)
            {
                linkedOffer = value;
                if (linkedOffer != null)
                {
                    UpdateButton();
                }
            }
        }
    }

    private float PlatformMultiplier
    {
        get { return tk2dSystem.IsRetina ? 2.0f : 1.0f; }
    }

    private Text OfferTextMesh
    {
        get { return offerTextMesh; }
    }

    private Image OfferIcon
    {
        get { return offerIcon; }
    }

    private Image ButtonShadow
    {
        get { return buttonShadow; }
    }
    #endregion

    #region Unity methods

    private void OnEnable()
    {
        // The click handlers are assigned rather than added, so re-enabling replaces them instead
        // of stacking them. The static events are paired with removals in OnDisable, so a disabled
        // button receives no events.
        UIEventListener.Get(buttonChooseOffer).onClick =
            Handler_ButtonChooseOffer_OnClick;

        UIEventListener.Get(notificationButton).onClick =
            Handler_ButtonNotification_OnClick;

        OfferManager.OnCurrentOfferChangeStateEvent +=
            Handler_OfferManager_OnCurrentOfferChangeStateEvent;

        OfferManager.OnChangeOfferEvent += Handler_OfferManager_OnChangeOfferEvent;

        GUIResultScreenControl.OnGameOverEvent += Handler_ResultScreenControl_OnGameOverEvent;
    }

    private void OnDisable()
    {
        OfferManager.OnCurrentOfferChangeStateEvent -=
            Handler_OfferManager_OnCurrentOfferChangeStateEvent;

        OfferManager.OnChangeOfferEvent -= Handler_OfferManager_OnChangeOfferEvent;

        GUIResultScreenControl.OnGameOverEvent -= Handler_ResultScreenControl_OnGameOverEvent;
    }

    private void Start()
    {
        // OfferManager is first brought up to date for the screen change, then the current offer
        // is linked. The explicit redraw covers the case where the setter skipped it because the
        // reference had not changed.
        SingletonMonoBehaviour<OfferManager>.Instance.UIScreenManager_OnScreenWasChangedOldNew();
        LinkOffer();
        UpdateButton();
        UpdateNotificationSprite(Profile.Instance.IsLocalNotificationsEnable);
    }
    #endregion

    #region handler methods
    private void Handler_ButtonChooseOffer_OnClick(GameObject obj)
    {
        if (LinkedOffer != null)
        {
            LinkedOffer.ChooseOffer();
        }
    }

    private void Handler_ButtonNotification_OnClick(GameObject obj)
    {
        // Flips the persisted profile flag and then refreshes the sprite choice from the new
        // value.
        Profile.Instance.IsLocalNotificationsEnable = !Profile.Instance.IsLocalNotificationsEnable;
        UpdateNotificationSprite(Profile.Instance.IsLocalNotificationsEnable);
    }

    private void Handler_OfferManager_OnCurrentOfferChangeStateEvent(Offer offer)
    {
        // Ignores state changes of other offers; passing true lets outfit purchases trigger
        // confetti.
        if (LinkedOffer == offer)
        {
            UpdateButton(true);
        }
    }

    private void Handler_OfferManager_OnChangeOfferEvent()
    {
        LinkOffer();
        UpdateButton();
    }

    private void Handler_ResultScreenControl_OnGameOverEvent()
    {
        // Runs as a coroutine on this component, so the delayed check stops if the object is
        // deactivated first.
        StartCoroutine(StartPlayOfferSound());
    }
    #endregion

    #region private methods
    private void LinkOffer()
    {
        LinkedOffer = SingletonMonoBehaviour<OfferManager>.Instance.CurrentOffer;
    }

    private void UpdateButton(bool isOfferStateWasChanged = false)
    {
        if (LinkedOffer != null)
        {
            OfferTextMesh.text = LinkedOffer.OfferText;
            OfferIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, LinkedOffer.OfferIcon);

            // Enabled means the offer is still in Proposal; the shadow goes with the enabled
            // layout.
            bool isOfferEnabled = LinkedOffer.IsOfferEnabled;
            enableInfoLayouter.SetActive(isOfferEnabled);
            ButtonShadow.gameObject.SetActive(isOfferEnabled);
            disableInfoLayouter.SetActive(!isOfferEnabled);
            disableBackLayouter.SetActive(!isOfferEnabled);

            UpdateButtonWithOffer(LinkedOffer, isOfferStateWasChanged);

            // Only Gift offers make the icon bounce.
            if (linkedOffer.OfferType == OfferType.Gift)
            {
                iconBounce.enabled = true;
            }
            else
            {
                iconBounce.enabled = false;
            }
        }
    }

    private void UpdateButtonWithOffer(Offer offer, bool isOfferStateWasChanged)
    {
        // Reading CurrentReward may pick a reward on the spot if the offer has none yet.
        OfferReward reward = offer.CurrentReward;
        Debug.Log("OfferType::::" + offer.OfferType);
        bool isOfferGiven = !offer.IsOfferEnabled;

        // Hides only the widget group of the side being drawn, plus the notification layouter on
        // both sides.
        ClearRightPart(isOfferGiven);
        if (isOfferGiven)
        {
            Text mainText = mainTextCell.GetComponent<Text>();

            mainText.text = offer.OfferText;

            switch (offer.OfferType)
            {

                // A given Gift shows the notification toggle and the timer text.
                case OfferType.Gift:
                    notificationButtonLayouter.gameObject.SetActive(true);
                    timerTextCell.gameObject.SetActive(true);
                    break;

                case OfferType.Advertisement:
                case OfferType.FacebookInvite:
                case OfferType.FacebookLogin:
                    {
                        // The given side shows the offer's own icon, not the reward's icon.
                        // Currency rewards show the amount, and boosters show the info text.
                        switch (reward.RewardType)
                        {
                            case RewardType.Currency:
                                {
                                    earnedCoinsCell.gameObject.SetActive(true);
                                    earnedCoinsCell.GetComponent<Image>().sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, LinkedOffer.OfferIcon);
                                    earnedCoinsCell.GetComponentInChildren<Text>().text = reward.RewardAmount;
                                }
                                break;
                            case RewardType.Booster:
                                {
                                    rewardEarnedBoosterLayoter.gameObject.SetActive(true);
                                    rewardEarnedBoosterAmountText.text = reward.InfoText;
                                    rewardEarnedBoosterIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, LinkedOffer.OfferIcon);
                                }
                                break;

                            default:
                                break;
                        }
                        break;
                    }

                case OfferType.OutfitBuy:
                case OfferType.OutfitSupperBuy:
                    // Confetti plays only when the redraw comes from a state change, not when the
                    // button is rebuilt for an outfit offer that is already won.
                    if (isOfferStateWasChanged)
                    {
                        confettiControl.Play();
                    }

                    break;
                default:
                    break;
            }

        }
        else
        { 
            switch (offer.OfferType)
            {
                case OfferType.DoubleCoins:
                    {
                        // Double coins shows the shop item's real-money price in the outfit price
                        // layout.
                        UpdateButtonForDoubleCoins();
                        break;
                    }

                case OfferType.Advertisement:
                case OfferType.FacebookInvite:
                case OfferType.FacebookLogin:
                    {
                        // The proposal side shows the reward's info text and the reward's own
                        // icon.
                        switch (reward.RewardType)
                        {
                            case RewardType.Currency:
                                {
                                    currencyRewardCell.gameObject.SetActive(true);
                                    currencyRewardCell.GetComponentInChildren<Text>().text = reward.InfoText;
                                    currencyRewardCell.GetComponentInChildren<Image>().sprite =
                                        ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, reward.InfoIconName);
                                }
                                break;
                            case RewardType.Booster:
                                {
                                    rewardBoosterLayoter.gameObject.SetActive(true);
                                    rewardBoosterAmountText.text = reward.InfoText;
                                    rewardBoosterIcon.sprite =
                                        ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, reward.InfoIconName);
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    break;

                case OfferType.Gift:
                case OfferType.LikeApp:
                    // Gift and LikeApp show only the arrow.
                    arrowIcon.SetActive(true);
                    break;

                case OfferType.OutfitTest:
                    freeLabel.SetActive(true);
                    break;

                case OfferType.OutfitBuy:
                case OfferType.OutfitSupperBuy:
                    {
                        // Only OfferOutfit carries the offered gun ID; any other offer of these
                        // types shows nothing here.
                        if (offer is OfferOutfit)
                        {
                            outfitPriceLayoter.gameObject.SetActive(true);

                            ShootingGun outfit = SingletonMonoBehaviour<GunViewController>.Instance.
                                GetShootingGunByID((offer as OfferOutfit).OfferedGunId);

                            // Outfits always show their real-money price here: the old price is
                            // hidden, the super-sale badge is shown, and the in-game price widgets
                            // are hidden.
                            PriceData _priceData = outfit.GunPriceDataReal;

                            ResetOldPriceCell();
                            ShowSaleBadge();
                            superSaleBadge.gameObject.SetActive(true);

                            ingamePriceCoins.gameObject.SetActive(false);
                            ingamePriceGems.gameObject.SetActive(false);

                            realPrice.gameObject.SetActive(true);

                            realPrice.text = _priceData.PriceString;
                        }
                    }
                    break;

                default:
                    break;
            }
        }
    }

    private float UpdatePriceWithPriceData(PriceData _priceData, bool isOld)
    {
        // isOld selects the old-price widget set instead of the current one, so both prices can be
        // drawn with the same logic.
        GameObject _ingamePriceCoins = isOld ? oldIngamePriceCoins : ingamePriceCoins;
        GameObject _ingamePriceGems = isOld ? oldIngamePriceGems : ingamePriceGems;
        Text _realPrice = isOld ? oldRealPrice : realPrice;

        bool isInGameWithCoins = (_priceData is PriceDataInGame);
        // Example: in-game price data whose tier currency is Gems turns the coins widget off, the
        // gems widget on and the real price off. Price data that is not in-game shows only the
        // real price.
        bool isCoinsCurrency = isInGameWithCoins ? (_priceData as PriceDataInGame).PriceTier.Currency == InGameCurrencyType.Coins : false;

        _ingamePriceCoins.gameObject.SetActive(isInGameWithCoins && isCoinsCurrency);
        _ingamePriceGems.gameObject.SetActive(isInGameWithCoins && !isCoinsCurrency);

        _realPrice.gameObject.SetActive(!isInGameWithCoins);
        float resultWidth = 0.0f;

        if (isInGameWithCoins)
        {
            if (isCoinsCurrency)
            {
                _ingamePriceCoins.GetComponentInChildren<Text>().text = _priceData.PriceString;
            }
            else
            {
                _ingamePriceGems.GetComponentInChildren<Text>().text = _priceData.PriceString;
            }
        }
        else
        {
            _realPrice.text = _priceData.PriceString;
        }

        return resultWidth;
    }

    private void ClearRightPart(bool isOfferGiven)
    {
        // Hidden on both sides because only a given Gift shows it again.
        notificationButtonLayouter.gameObject.SetActive(false);

        if (isOfferGiven)
        {
            timerTextCell.gameObject.SetActive(false);
            earnedCoinsCell.gameObject.SetActive(false);
            rewardEarnedBoosterLayoter.gameObject.SetActive(false);
        }
        else
        {
            currencyRewardCell.gameObject.SetActive(false);
            rewardBoosterLayoter.gameObject.SetActive(false);
            outfitPriceLayoter.gameObject.SetActive(false);
            saleBadge.gameObject.SetActive(false);
            superSaleBadge.gameObject.SetActive(false);
            arrowIcon.SetActive(false);
            freeLabel.SetActive(false);
        }
    }

    private void UpdateTransformPositions()
    {
    }

    private void UpdateNotificationSprite(bool isOn)
    {
        string iconName = isOn ? NOTFICATION_ON : NOTFICATION_OFF;
    }

    private void ResetOldPriceCell()
    {
        oldPriceCell.gameObject.SetActive(false);
    }

    private void ShowSaleBadge()
    {
        GUIBounceControl saleBadgeBC = superSaleBadge.GetComponent<GUIBounceControl>();
        // Show is called only when the badge is not already active, so repeated redraws do not
        // call it again.
        if (saleBadgeBC != null && !saleBadgeBC.IsActive)
        {
            saleBadgeBC.Show();
        }

        // Passing true includes inactive children, so badge controls under hidden objects are
        // updated too.
        GUISaleBadgeControl[] saleBadgeControls = superSaleBadge.GetComponentsInChildren<GUISaleBadgeControl>(true);
        if (saleBadgeControls != null)
        {
            foreach (GUISaleBadgeControl gsbc in saleBadgeControls)
            {
                gsbc.OnlyUpdate();
            }
        }
    }

    private IEnumerator StartPlayOfferSound()
    {
        yield return new WaitForSeconds(OFFER_SOUND_DELAY);
        // Runs after the fixed delay that follows game over.
        PlayOfferSound();
    }

    private void PlayOfferSound()
    {
        if (LinkedOffer != null)
        {
            switch (LinkedOffer.OfferType)
            {
                case OfferType.DoubleCoins:
                    DoubleCoinsShopItem doubleCoins = DoubleCoinsShopItem.GetDoubleCoins() as DoubleCoinsShopItem;
                    // The voiceover starts only while the double-coins offer is still in Proposal
                    // and the shop item is a DoubleCoinsShopItem.
                    if (doubleCoins != null && LinkedOffer.IsOfferEnabled)
                    {
                        StartCoroutine(PlayDoubleCoinsVoiceover());
                    }
                    break;

                default:
                    break;
            }
        }
    }

    private void UpdateButtonForDoubleCoins()
    {
        // The as cast gives null for any other shop item type; the price layout then stays hidden,
        // as ClearRightPart left it.
        DoubleCoinsShopItem doubleCoins = DoubleCoinsShopItem.GetDoubleCoins() as DoubleCoinsShopItem;

        if (doubleCoins != null)
        {
            outfitPriceLayoter.gameObject.SetActive(true);

            ResetOldPriceCell();

            ingamePriceCoins.gameObject.SetActive(false);
            ingamePriceGems.gameObject.SetActive(false);

            realPrice.gameObject.SetActive(true);
            realPrice.text = doubleCoins.PriceString;
        }
    }

    private IEnumerator PlayDoubleCoinsVoiceover()
    {
        VoiceoverManager voiceoverManager = VoiceoverManager.Instance;
        // Polls once per frame until the current voiceover stops, then waits the fixed delay.
        while (voiceoverManager.IsVoicePlaying)
        {
            yield return null;
        }

        yield return new WaitForSeconds(DOUBLE_COINS_VOICEOVER_DELAY);

        if (!DoubleCoinsShopItem.IsBought)
        {
        }
    }
    #endregion
}
