/*
 * Models one offer that moves between Proposal, Timer and Win states, picks a weighted reward for
 * itself and reports each change through static events. Every state change goes through
 * CurrentState, then SetCurrentState, then UpdateNewState. Entering Proposal resets the timer and
 * picks a new reward, entering Timer advances the timer, and entering Win raises the reward event;
 * after that work OnOfferChangeState is raised. LogEvent and the double-coins purchase handler
 * move the offer out of Proposal on success, and Reset moves it back. When an OfferTimer component
 * sits on the same object, Start and resuming from pause bring the state in line with it. Weights
 * and reward lists come from TextParserManager, keyed by the offer type's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Offer : MonoBehaviour, IWeightComponent
{
    /// <summary>
    /// Raised after each real state change, once the per-state work has run, carrying the offer
    /// that changed.
    /// </summary>
    public static event System.Action<Offer> OnOfferChangeState;
    /// <summary>
    /// Raised on entering Win, carrying the reward to apply; it is skipped when there are no
    /// listeners.
    /// </summary>
    public static event System.Action<OfferReward> OnApplyOfferRewardEvent;
    public static event System.Action<bool> OnVideoAdFinishAchion;

    /// <summary>
    /// Prefs key for a counter shared by every advertisement offer, because the property that reads
    /// and writes it is static and persisted.
    /// </summary>
    private static readonly string videoShowedTimesKey = "VIDEO_SHOWED";
    /// <summary>
    /// Used as a threshold in DefineCurrentReward, not as an amount: after this many coins rewards,
    /// the next advertisement reward is drawn from the gems rewards.
    /// </summary>
    private static readonly int videoGemsReward = 2;

    [SerializeField]
    private OfferType offerType;

    [SerializeField]
    private string offerTextProposal = "prototype";

    [SerializeField]
    private string offerTextWin = "prototype";

    [SerializeField]
    private string offerIconProposal = "proposal_login";

    [SerializeField]
    private List<PreValidCondition> preValidConditions;

    [SerializeField]
    private OfferEventType offerEventType = OfferEventType.Video;

    [SerializeField]
    private bool isValidAfterWin = true;

    [SerializeField]
    private bool isValidAfterFail = true;

    /// <summary>
    /// Written only through SetCurrentState, so the per-state work and the change event always
    /// follow a real change.
    /// </summary>
    OfferState currentState;
    private OfferReward currentReward;

    public virtual string OfferIcon { get { return OfferIconProposal; } }
    public OfferType OfferType { get { return offerType; } }
    public bool IsOfferEnabled { get { return CurrentState == OfferState.Proposal; } }

    /// <summary>
    /// Lets offers be chosen by weight in the same way rewards are; the value is looked up on every
    /// read and is not cached.
    /// </summary>
    public float Weight
    {
        get
        {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetOfferWeight(OfferTextParserKey);
        }
    }

    public virtual bool IsValid
    {
        get
        {
            // The last run's outcome decides which flag applies; that flag, every pre-condition
            // and the Proposal state must all hold.
            bool isValid = Profile.Instance.IsLastRunWasPositive ? IsValidAfterWin : IsValidAfterFail;
            return isValid && IsSatisfiedPreValidConditions && IsOfferEnabled;
        }
    }

    public string OfferText
    {
        get { return CurrentState == OfferState.Proposal ? OfferTextProposal : OfferTextWin; }
    }

    public OfferReward CurrentReward
    {
        get
        {
            // Picks a reward the first time it is read when none is set; for advertisements this
            // also advances the persisted counter.
            if (currentReward == null)
            {
                DefineCurrentReward();
            }
            return currentReward;
        }

        set { currentReward = value; }
    }
    public bool IsUseTimer { get { return OfferTimer != null; } }

    public OfferTimer OfferTimer
    {
        // The component is looked up on every access, and IsUseTimer is true whenever one is
        // attached.
        get { return gameObject.GetComponent<OfferTimer>(); }
    }

    private bool IsValidAfterWin { get { return isValidAfterWin; } }

    private bool IsValidAfterFail { get { return isValidAfterFail; } }

    private string OfferIconProposal { get { return offerIconProposal; } }
    private OfferEventType OfferEventType { get { return offerEventType; } }
    protected virtual string OfferTextProposal { get { return LocalisationManager.Instance.GetTextByKey(offerTextProposal); } }
    protected virtual string OfferTextWin { get { return LocalisationManager.Instance.GetTextByKey(offerTextWin); } }
    protected virtual string OfferTextParserKey { get { return this.OfferType.ToString(); } }

    private bool IsSatisfiedPreValidConditions
    {
        get
        {
            // Starts true, so an empty condition list passes; &= still evaluates every condition
            // after one has failed.
            bool isSatisfied = true;
            foreach (PreValidCondition preValidCobdition in PreValidConditions)
            {
                isSatisfied &= preValidCobdition.IsSatisfied();
            }
            return isSatisfied;
        }
    }
    private List<OfferReward> Rewards { get { return SingletonMonoBehaviour<TextParserManager>.Instance.GetOfferRewards(OfferTextParserKey); } }
    private List<IWeightComponent> RewardsWeightInterface
    {
        get
        {
            // Copies the freshly fetched rewards into an interface-typed list, because weighted
            // picking takes IWeightComponent items.
            List<IWeightComponent> result = new List<IWeightComponent>();
            foreach (OfferReward reward in Rewards)
            {
                result.Add(reward);
            }
            return result;
        }
    }
    private List<PreValidCondition> PreValidConditions { get { return preValidConditions; } }

    public OfferState CurrentState
    {
        get
        {
            return currentState;
        }

        // The public setter always advances the timer step on entering Timer; only
        // UpdateStartTimerState passes false.
        set
        {
            SetCurrentState(value, true);
        }
    }

    private string EventManagerActionName
    {
        get
        {
            // Unlisted types, including the outfit types, leave this empty, and ChooseOffer then
            // skips click logging.
            string result = string.Empty;

            switch (this.OfferType)
            {
                case OfferType.Advertisement:
                    result = "ui.result.screen.offer.show.video";
                    break;

                case OfferType.Gift:
                    result = "ui.result.screen.offer.get.gift";
                    break;

                case OfferType.LikeApp:
                    result = "ui.result.screen.offer.write_review";
                    break;

                case OfferType.FacebookInvite:
                    result = "ui.result.screen.offer.friends";
                    break;

                case OfferType.FacebookLogin:
                    result = "gui.result.screen.offer.facebook.login";
                    break;

                case OfferType.DoubleCoins:
                    result = "gui.result.screen.offer.doubleCoins";
                    break;

                default:
                    CustomDebug.LogError("Your offer type is not supported");
                    break;
            }

            return result;
        }
    }

    private static int VideoShowedTimes
    {
        get
        {
            // Reads 0 when nothing has been stored yet.
            return CustomPlayerPrefs.GetInt(videoShowedTimesKey, 0);
        }

        set
        {
            CustomPlayerPrefs.SetInt(videoShowedTimesKey, value, true);
        }
    }

    private void Start()
    {
        UpdateStartTimerState();
    }

    private void OnApplicationPause(bool pause)
    {
        // Only on resume, so the state follows whatever the timer reports after the pause.
        if (!pause)
        {
            UpdateStartTimerState();
        }
    }

    public void LogEvent(OfferEventType eventType, bool isSucces)
    {
        // Failed events and events of another type are ignored. With a timer the offer goes to
        // Timer instead of Win, so SetWinState and the reward event do not run on this path.
        if (isSucces && eventType == OfferEventType)
        {
            CurrentState = IsUseTimer ? OfferState.Timer : OfferState.Win;
        }
    }

    private void OnVideoAdFinished(bool finish)
    {
        // Detaches itself before forwarding, so each subscription forwards exactly one result.
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= OnVideoAdFinished;

        if (OnVideoAdFinishAchion != null)
        {
            OnVideoAdFinishAchion(finish);
        }
    }

    public virtual void ChooseOffer()
    {
        // Logging needs the current screen's ID; the action name only gates the log and is not
        // part of the logged string.
        if (EventManagerActionName != string.Empty &&
            UIManager.Instance.CurrentScreen != null)
        {
            DlogManager.DlogButtonOnClick(
                string.Format("{0}.{1}-{2}",
                              UIManager.Instance.CurrentScreen.ID,
                              DlogManager.CHOOSE_OFFER,
                              this.OfferType));
        }

        // Advertisement and LikeApp do nothing here, and the outfit types only log a message.
        switch (this.OfferType)
        {
            case OfferType.Advertisement:
                break;

            case OfferType.Gift:
                SingletonMonoBehaviour<MusicManager>.Instance.MuteSoundsByPrize();
                Profile.Instance.OpenSystemRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID);
                break;

            case OfferType.LikeApp:
                break;

            case OfferType.FacebookInvite:
                UIManager.Get(UIScreens.FriendPopupUI).Open(false);
                break;

            case OfferType.FacebookLogin:
                FacebookManager.Login(false);
                break;

            case OfferType.DoubleCoins:
                ChooseDoubleCoins();
                break;

            case OfferType.OutfitTest:
            case OfferType.OutfitBuy:
            case OfferType.OutfitSupperBuy:
                CustomDebug.Log("Logic error! This offer type implement in OfferOutfit!", DebugGroup.All);
                break;

            default:
                CustomDebug.LogError("Your offer type is not supported");
                break;
        }
    }

    public virtual void Reset()
    {
        // Goes through the property, so leaving Timer or Win resets the timer and picks a new
        // reward; nothing happens if the offer is already in Proposal.
        CurrentState = OfferState.Proposal;
    }

    public virtual void PrepareBeforePropose()
    {
        // Always picks a new reward, even if one is already set, so an advertisement offer
        // advances the shared counter each time it is proposed.
        DefineCurrentReward();
    }

    protected virtual void SetProposalState()
    {
        if (IsUseTimer)
        {
            // The timer is reset before the new reward is chosen.
            OfferTimer.Reset();
        }
        DefineCurrentReward();
    }

    private void SetWinState()
    {
        // Reading CurrentReward picks a reward here if none was chosen yet.
        if (CurrentReward != null && OnApplyOfferRewardEvent != null)
        {
            OnApplyOfferRewardEvent(CurrentReward);
        }
    }

    private void SetCurrentState(OfferState newState, bool isIncreaseTimerStep)
    {
        // Assigning the current state again does nothing: no per-state work and no event.
        if (newState != currentState)
        {
            currentState = newState;
            UpdateNewState(isIncreaseTimerStep);
        }
    }

    private void UpdateNewState(bool isIncreaseTimerStep)
    {
        switch (currentState)
        {
            case OfferState.Proposal:
                SetProposalState();
                break;

            case OfferState.Timer:
                SetTimerState(isIncreaseTimerStep);
                break;

            case OfferState.Win:
                SetWinState();
                break;
        }

        // Raised after the per-state work, so listeners already see the new reward or timer state.
        if (OnOfferChangeState != null)
        {
            OnOfferChangeState(this);
        }
    }

    private void SetTimerState(bool isIncreaseTimerStep)
    {
        OfferTimer.RunUpdate(isIncreaseTimerStep);
    }

    private void UpdateStartTimerState()
    {
        if (IsUseTimer)
        {
            // Passes false so that restoring the state on start or resume does not advance the
            // timer step. Offers without a timer keep their state.
            OfferState offerState = OfferTimer.IsTimerMustBeActive ? OfferState.Timer : OfferState.Proposal;
            SetCurrentState(offerState, false);
        }
    }

    private void DefineCurrentReward()
    {
        // Example with the threshold of 2: a counter of 0 or 1 gives a coins reward and counts up
        // to 1 or 2; a counter of 2 gives a gems reward and resets to 0. So every third
        // advertisement reward is gems.
        if (offerType == OfferType.Advertisement)
        {
            if (VideoShowedTimes < videoGemsReward)
            {
                VideoShowedTimes++;
                CurrentReward = (OfferReward)OfferManager.GetComponentByWeight(GetWeightListWithCurrency(InGameCurrencyType.Coins));
            }
            else
            {
                VideoShowedTimes = 0;
                CurrentReward = (OfferReward)OfferManager.GetComponentByWeight(GetWeightListWithCurrency(InGameCurrencyType.Gems));
            }
        }
        else
        {
            CurrentReward = (OfferReward)OfferManager.GetComponentByWeight(RewardsWeightInterface);
        }
    }
    private List<IWeightComponent> GetWeightListWithCurrency(InGameCurrencyType currency)
    {
        List<IWeightComponent> result = new List<IWeightComponent>();
        // Keeps only currency rewards of the requested type; an empty result is passed on to
        // weighted picking as it is.
        foreach (IWeightComponent component in RewardsWeightInterface)
        {
            if ((component is OfferRewardCurrency) && (component as OfferRewardCurrency).CurrencyType == currency)
            {
                result.Add(component);
            }
        }
        return result;
    }

    private void ChooseDoubleCoins()
    {
        ShopItem doubleCoins = DoubleCoinsShopItem.GetDoubleCoins();
        // Removing before adding keeps a single subscription even when the offer is chosen more
        // than once.
        doubleCoins.OnShopItemPurchased -= Handler_DoubleCoins_OnShopItemPurchased;
        doubleCoins.OnShopItemPurchased += Handler_DoubleCoins_OnShopItemPurchased;
        doubleCoins.TryBuy();
    }

    private void Handler_DoubleCoins_OnShopItemPurchased(ShopItem doubleCoins)
    {
        // A purchase moves straight to Win whether or not a timer is attached, unlike LogEvent.
        CurrentState = OfferState.Win;
    }
}
