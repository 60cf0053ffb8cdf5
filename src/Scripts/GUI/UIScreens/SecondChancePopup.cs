/*
 * Runs the revive popup shown after the player dies. A countdown bar runs for a set time while the
 * player can revive by paying, by a non-paid resurrection or by watching a rewarded video. If the
 * time runs out, the popup takes the cancel path to the game-over screen. Open decides whether to
 * close at once, sets the title, price and button, and may pick a bonus by weighted random draw.
 * It then starts the CloseSecondChance coroutine, which drives the bar, the voice cue and the
 * bonus reveal, while isPaused freezes it during the minibank or a video. Bonus weights and cancel
 * counters persist in player prefs across openings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecondChancePopup : BaseUI
{
    /// <summary>
    /// Keys into the SAVE_ME_RES_KEY resource group; each getter below passes the matching
    /// serialized field as the default value.
    /// </summary>
    private const string SAVE_BUTTON_TEXT = "save.me.button.text";
    private const string DEFAULT_SAVE_BUTTON_TEXT = "gui.popup.secondchance.button";
    /// <summary>
    /// Player-prefs keys for the persisted cancel counters that gate when a bonus may appear.
    /// </summary>
    private const string REVIVE_CANCELED_COUNT_KEY = "ReviveCanceled";
    private const string REVIVE_CANCELED_WITH_ALL_BONUSES = "ReviveCanceledWithAllBonuses";
    private const string CLOSE_WITHOUT_BONUS_KEY = "bonus.closewithoutbonus";
    private const string AVAILABLE_BONUSES_KEY = "bonus.available.types";
    private const string TIME_TO_SHOW_BONUS = "bonus.time.to.show";
    private const string MAX_CLOSE_TIMES_WITHOUT_BONUS = "bonus.max.close.times";
    private const string SAVE_ME_CLOSING_TIME = "save.me.closing.time";
    /// <summary>
    /// Prefix for per-type persisted weights; the enum name is appended by string concatenation,
    /// giving keys such as "bonus.weight.Ammo".
    /// </summary>
    private const string BONUS_WEIGHT = "bonus.weight.";
    /// <summary>
    /// Used with the string overloads of StartCoroutine and StopCoroutine, so it must match the
    /// CloseSecondChance method name exactly or the timer can be neither started nor stopped.
    /// </summary>
    private const string COROUTINE_TIMER = "CloseSecondChance";
    private const string FREE_RESURRECTION_MESSAGE_KEY = "gui.popup.secondchance.reviveforfree";

    /// <summary>
    /// Seconds before the countdown ends by which the voice cue should have finished playing; see
    /// ReviveEventCondition.
    /// </summary>
    private const float HSE_EVENT_END_OFFSET = 1f;

    /// <summary>
    /// Step by which bonus weights rise for the collected type and fall for the others.
    /// </summary>
    private const int INC_DEC_WEIGHT_COOF = 1;

    /// <summary>
    /// Persisted count of popups cancelled while a paid revive was offered; set to 0 in Start,
    /// after a bonus is collected and once every candidate bonus has been declined.
    /// </summary>
    private int CurrentClosedDialogsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt(REVIVE_CANCELED_COUNT_KEY, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(REVIVE_CANCELED_COUNT_KEY, value, true);
        }
    }

    /// <summary>
    /// Number of counted cancels needed before a bonus can be offered; CheckBonusDisplay adds
    /// SkipTimesWithAllBonuses to it.
    /// </summary>
    private int CloseTimesWithoutBonus
    {
        get
        {
            return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.SAVE_ME_RES_KEY, CLOSE_WITHOUT_BONUS_KEY, closeTimesWithoutBonus);
        }
    }

    private float ClosingTime
    {
        get
        {
            return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.SAVE_ME_RES_KEY, SAVE_ME_CLOSING_TIME, closingTime);
        }
    }

    /// <summary>
    /// Extra cancels added to the bonus threshold, raised by one each time every candidate has been
    /// declined.
    /// </summary>
    private int SkipTimesWithAllBonuses
    {
        get
        {
            return CustomPlayerPrefs.GetInt(REVIVE_CANCELED_WITH_ALL_BONUSES, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(REVIVE_CANCELED_WITH_ALL_BONUSES, value, true);
        }
    }

    private int MaxCloseTimesWithoutBonus
    {
        get
        {
            return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.SAVE_ME_RES_KEY, MAX_CLOSE_TIMES_WITHOUT_BONUS, maxCloseTimes);
        }
    }

    /// <summary>
    /// Rebuilds the candidates on each access: inspector types become strings, the resource list
    /// may replace them, each string is parsed back and Coins is always appended. Enum.Parse throws
    /// on a name that is not a SaveMeBonusType member, and both backing lists are reused, so a list
    /// returned earlier is overwritten by the next access.
    /// </summary>
    private List<SaveMeBonusType> ReceivedBonuses
    {
        get
        {
            listOFBonuses.Clear();
            foreach (var bonus in availableBonusTypes)
            {
                listOFBonuses.Add(bonus.ToString());
            }
            listOFBonuses = SwrveCustomResourceManager.GetTList(SwrveCustomResourceManager.SAVE_ME_RES_KEY, AVAILABLE_BONUSES_KEY, listOFBonuses);
            receivedBonuses.Clear();
            foreach (var bonusString in listOFBonuses)
            {
                receivedBonuses.Add((SaveMeBonusType) Enum.Parse(typeof(SaveMeBonusType), bonusString));
            }
            receivedBonuses.Add((SaveMeBonusType) Enum.Parse(typeof(SaveMeBonusType), "Coins"));
            return receivedBonuses;
        } 
    }

    private float TimeToShowBonus
    {
        get { return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.SAVE_ME_RES_KEY, TIME_TO_SHOW_BONUS, timeToShowBonus); }
    }

    [SerializeField] private GameObject reviveButton;
    [SerializeField] private GameObject reviveButtonVideo;
    [SerializeField] private GameObject skipTimeButton;
    [SerializeField] private Text reviveButtonText;
    [SerializeField] private Image closingProgressBar;
    [SerializeField] private float closingTime;
    [SerializeField] private PriceWithIcon price;
    [SerializeField] private float skipSeconds;
    [SerializeField] private AnimationCurve countdownCurve;
    /// <summary>
    /// Bonus widgets looked up by SaveMeControlTypes; Ammo and Multiplier both use the single
    /// Booster widget.
    /// </summary>
    [SerializeField] private List<SaveMeBonusBase> saveMeBonuses; 
    [SerializeField] private List<SaveMeBonusType> availableBonusTypes;
    [SerializeField] private int closeTimesWithoutBonus = 4;
    [SerializeField] private int maxCloseTimes;
    [SerializeField] private UITweenScale bonusTween;
    [SerializeField] private EffectControl bonusEffect;
    [SerializeField] private float timeToShowBonus;
    [SerializeField] private Text secondTitle;
    [SerializeField] private GameObject tranSaveMeSuper;

    private List<string> listOFBonuses = new List<string>(); 
    private List<SaveMeBonusType> receivedBonuses = new List<SaveMeBonusType>();
    /// <summary>
    /// Types shown and then declined; they are left out of the weighted draw until all candidates
    /// are in here, at which point GetBonusByWeight clears the list.
    /// </summary>
    private List<SaveMeBonusType> hiddenBonuses = new List<SaveMeBonusType>();
    private SaveMeBonusBase currentBonus;
    private BoxCollider skipButtonCollider;
    private ReviveEventCondition reviveCondition;
    /// <summary>
    /// Elapsed countdown seconds; the coroutine advances it, the skip button pushes it forward and
    /// UnPauseProgress pulls it back.
    /// </summary>
    private float currentClosingTime;
    /// <summary>
    /// While true the coroutine keeps yielding without advancing time; set during a failed purchase
    /// and during a rewarded video.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Set by CheckBonusDisplay and cleared after the reveal plays, so the reveal happens at most
    /// once per opening.
    /// </summary>
    private bool canShowBonus;
    /// <summary>
    /// Marks a pending video revive so OnVideoAdFinished acts only after a PlayAD request.
    /// </summary>
    private bool checkVideoResurrect;
    private float viewTome;

    void Start()
    {
        isPaused = false;
        UIEventListener.Get(reviveButton).onClick += ResurrectButtonClicked;
        UIEventListener.Get(skipTimeButton).onClick += SkipTimeButtonClicked;
        skipButtonCollider = skipTimeButton.GetComponent<BoxCollider>();
        // Setting this to 0 when the object starts means the bonus threshold counts cancels from
        // that point onward.
        CurrentClosedDialogsCount = 0;
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        GUIGameScreenControlsManager.Instance.HideCustomControls();

        // When save-me is disabled for the first flow, or the current mission already has the
        // maximum stars, the close is scheduled with zero delay. The rest of Open still runs, so
        // saveMeInGame still increments.
        if (ResurrectionManager.Instance.FirstFlowSaveMeDisable || (MissionManager.Instance.CurrentMission != null && MissionManager.Instance.CurrentMission.CurrentEarnStars == MissionManager.STARS_PER_NODE)) 
		{
			Scheduler.Instance.CallMethodWithDelay(this, CloseButtonClicked, 0f);
        }
        else 
		{
            MusicManager.Instance.MuteSoundsByFatality();
            // Reset before CheckBonusDisplay and before the coroutine starts, so the first
            // PerformHSEventCheck below sees time 0.
            currentClosingTime = 0f;
            bonusTween.ResetToBeginning();
            bonusEffect.Stop();

            canShowBonus = CheckBonusDisplay();
            ShowAfterCurrentScreen();

            float audioLength = 3f; // Length of the speech audio.
            // The cue fires at ClosingTime minus (1 + 3) seconds; with ClosingTime 10 it fires at
            // 6 s elapsed, so a 3 s clip ends 1 s before the popup closes.
            reviveCondition = new ReviveEventCondition(ClosingTime, HSE_EVENT_END_OFFSET, audioLength);
            // Checking at time 0 makes the cue play immediately when ClosingTime is 4 seconds or
            // less.
            PerformHSEventCheck(currentClosingTime);
        }

        Profile.Instance.saveMeInGame++;
        // The two resurrection flags are read separately: only when the first is true and the
        // second false are the super title and overlay shown and the price hidden.
        if (ResurrectionManager.Instance.IsNonPaidResurrectionAvailable && !ResurrectionManager.Instance.IsNonPaidResurrectionAvailable_)
        {
            if (secondTitle != null)
            {
                secondTitle.text = LocalisationManager.Instance.GetTextByKey("gui.popup.secondchance.keeprunning.super");
            }

            if (tranSaveMeSuper != null)
            {
                tranSaveMeSuper.gameObject.SetActive(true);
            }

            price.gameObject.SetActive(false);
        }
        else
        {
            if (secondTitle != null)
            {
                secondTitle.text = LocalisationManager.Instance.GetTextByKey("gui.popup.secondchance.keeprunning");
            }

            if (tranSaveMeSuper != null)
            {
                tranSaveMeSuper.gameObject.SetActive(false);
            }

            price.gameObject.SetActive(true);
        }

        // Shows exactly one revive button: the video one if a rewarded video is ready, otherwise
        // the regular one.
        if (IRonAD.instance.IsVideoReady())
        {
            reviveButtonVideo.SetActive(true);
            reviveButton.SetActive(false);
        }
        else
        {
            reviveButtonVideo.SetActive(false);
            reviveButton.SetActive(true);
        }
    }

    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind(isSetCurrent);
        MusicManager.Instance.UnMuteSoundsByFatality();

        // Disabling the collider stops clicks on the hidden popup from reaching
        // SkipTimeButtonClicked; ShowAfterCurrentScreen enables it again.
        if (skipButtonCollider != null)
        {
            skipButtonCollider.enabled = false;
        }
    }

    public void Confirmed(bool usedMinibank, bool vipBuffer = false)
    {
        // Stops the timer first so the coroutine cannot also reach CloseButtonClicked after a
        // revive.
        StopCoroutine(COROUTINE_TIMER);
        if (usedMinibank)
        {
            CloseAndNoOpenPreWind();
            DiallogHiddenWithConfirmAfterMinibank();
        }
        else
        {
            CloseAndNoOpenPreWind();
            DiallogHiddenWithConfirm(vipBuffer);
        }
        // The bonus is collected only after the resurrection call has been made.
        if (currentBonus != null)
        {
            ConfirmWithCurrentBonus();
        }
    }

    /// <summary>
    /// Example: weights Coins 1, Ammo 3, Multiplier 2, Ammo collected: Ammo becomes 4, Multiplier
    /// 1, and Coins stays 1 because weights never drop below 1.
    /// </summary>
    private void ConfirmWithCurrentBonus() 
	{
        CurrentClosedDialogsCount = 0;
        currentBonus.CollectBonus();

        var bonusWeight = 0;
        var receivedBonusess = ReceivedBonuses;
        foreach (SaveMeBonusType tempBonus in receivedBonusess)
        {
            if (tempBonus == currentBonus.BonusType)
            {
                // The default of 1 means a type never stored before starts at weight 1, so its
                // first collection stores 2.
                bonusWeight = CustomPlayerPrefs.GetInt(BONUS_WEIGHT + tempBonus, 1) + INC_DEC_WEIGHT_COOF;
                CustomPlayerPrefs.SetInt(BONUS_WEIGHT + tempBonus, bonusWeight, true);
            }
            else
            {
                bonusWeight = CustomPlayerPrefs.GetInt(BONUS_WEIGHT + tempBonus, 1);
                bonusWeight = bonusWeight > 1 ? bonusWeight - INC_DEC_WEIGHT_COOF : 1;
                CustomPlayerPrefs.SetInt(BONUS_WEIGHT + tempBonus, bonusWeight, true);
            }
        }
    }

    /// <summary>
    /// Once every candidate has been declined, the threshold grows and the counter restarts.
    /// Example: CloseTimesWithoutBonus 4, MaxCloseTimesWithoutBonus 6: SkipTimesWithAllBonuses goes
    /// 1, then 2, then stays 2, so the threshold rises from 4 to at most 6.
    /// </summary>
    private void CancelWithCurrentBonus()
    {
        hiddenBonuses.Add(currentBonus.BonusType);
        if (hiddenBonuses.Count >= ReceivedBonuses.Count) 
		{
            var additionCountOfCloses = MaxCloseTimesWithoutBonus - CloseTimesWithoutBonus;
            SkipTimesWithAllBonuses = Mathf.Clamp(SkipTimesWithAllBonuses + 1, 0, additionCountOfCloses);
            CurrentClosedDialogsCount = 0;
        }
    }

    /// <summary>
    /// Offers a bonus only when counted cancels reach the threshold and no non-paid resurrection is
    /// available. With threshold 4, the opening after the fourth counted cancel picks one.
    /// Otherwise every widget is hidden and currentBonus is cleared.
    /// </summary>
    private bool CheckBonusDisplay()
    {
        var showBonus = false;
        if (CloseTimesWithoutBonus + SkipTimesWithAllBonuses <= CurrentClosedDialogsCount && !ResurrectionManager.Instance.IsNonPaidResurrectionAvailable)
        {
            var receivedBonusess = ReceivedBonuses;
            if (saveMeBonuses.Count > 0) 
			{
                if (receivedBonusess.Count > 0) 
				{
                    var debugCase = GetBonusByWeight(receivedBonusess);
                    // Coins uses the Coins widget; Ammo and Multiplier configure the shared
                    // Booster widget with different booster types. The default case takes the
                    // Booster widget without changing its booster type or BonusType.
                    switch (debugCase) 
					{
                        case SaveMeBonusType.Coins:
                            currentBonus = saveMeBonuses.Find(x => x.Type == SaveMeControlTypes.Coins);
                            currentBonus.BonusType = SaveMeBonusType.Coins;
                            break;
                        case SaveMeBonusType.Ammo:
                            currentBonus = saveMeBonuses.Find(x => x.Type == SaveMeControlTypes.Booster);
                            (currentBonus as SaveMeBonusBooster).SetBoosterByType(BoosterType.AmmoBonus);
                            currentBonus.BonusType = SaveMeBonusType.Ammo;
                            break;
                        case SaveMeBonusType.Multiplier:
                            currentBonus = saveMeBonuses.Find(x => x.Type == SaveMeControlTypes.Booster);
                            (currentBonus as SaveMeBonusBooster).SetBoosterByType(BoosterType.BonusMultiplier);
                            currentBonus.BonusType = SaveMeBonusType.Multiplier;
                            break;
                        default:
                            currentBonus = saveMeBonuses.Find(x => x.Type == SaveMeControlTypes.Booster);
                            break;
                    }
                    // Only the chosen widget gets its parameters and is displayed; every other
                    // widget is hidden.
                    foreach (var tempBonus in saveMeBonuses)
                    {
                        if (currentBonus != null && tempBonus == currentBonus)
                        {
                            currentBonus.SetBonusParams();
                            currentBonus.DisplayBonus(true);
                        }
                        else
                        {
                            tempBonus.DisplayBonus(false);    
                        }
                    }
                    // Only marks the bonus as pending; the coroutine plays the reveal once
                    // TimeToShowBonus has elapsed.
                    showBonus = true;
                }
            }
        }
        else
        {
            foreach (var tempBonus in saveMeBonuses)
            {
                tempBonus.DisplayBonus(false);
            }
            currentBonus = null;
        }
        return showBonus;
    }

    /// <summary>
    /// Roulette selection over the non-hidden types. Example: Coins 1 and Ammo 3 give a total of 4.
    /// A draw of 2.5 passes Coins at a running total of 1 and stops at Ammo at 4. If no type is
    /// eligible, the method returns Coins.
    /// </summary>
    private SaveMeBonusType GetBonusByWeight(List<SaveMeBonusType> bonuses)
    {
        // Clears the hidden list once it holds as many entries as there are candidates, so after
        // everything has been declined every type is eligible again.
        if (bonuses.Count <= hiddenBonuses.Count) 
		{
            hiddenBonuses.Clear();
        }
        var maxWeight = 0f;
        foreach (var bonus in bonuses)
        {
            if (!hiddenBonuses.Contains(bonus))
            {
                maxWeight += CustomPlayerPrefs.GetInt(BONUS_WEIGHT + bonus, 1);
            }
        }

        var randomVariable = UnityEngine.Random.Range(0f, maxWeight);
        var tempWeight = 0f;
        
        foreach (var bonus in bonuses)
        {
            if (!hiddenBonuses.Contains(bonus))
            {
                tempWeight += CustomPlayerPrefs.GetInt(BONUS_WEIGHT + bonus, 1);
                if (tempWeight >= randomVariable)
                {
                    return bonus;
                }
            }
        }
        //if no bonus was picked, return Coins
        return SaveMeBonusType.Coins;
    }

    private void ShowAfterCurrentScreen()
    {
        SoundsManager.Play("ShowPopUp");
        // A button text from the resource group takes precedence; the localised text is only the
        // default.
        reviveButtonText.text = SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.SAVE_ME_RES_KEY, SAVE_BUTTON_TEXT, LocalisationManager.Instance.GetTextByKey(DEFAULT_SAVE_BUTTON_TEXT));
        string priceText;
        // A non-paid revive shows the free message without a currency icon; otherwise the current
        // cost is shown with its icon.
        if (ResurrectionManager.Instance.IsNonPaidResurrectionAvailable)
        {
            priceText = LocalisationManager.Instance.GetTextByKey(FREE_RESURRECTION_MESSAGE_KEY);
            price.IsIconHidden = true;
        }
        else
        {
            priceText = ResurrectionManager.Instance.CurrentUseCost.ToString();
            price.IsIconHidden = false;
        }
        price.SetPrice(priceText, false);
        StartCoroutine(COROUTINE_TIMER);
        if (skipButtonCollider != null) 
		{
            skipButtonCollider.enabled = true;
        }
    }

    private void SkipTimeButtonClicked(GameObject obj) 
	{
        // Taps count only after 2 s have elapsed; each counted tap adds skipSeconds and shortens
        // the remaining wait.
        if (currentClosingTime > 2f) 
		{
            currentClosingTime += skipSeconds;
        }
    }

    /// <summary>
    /// Bar width is fixed at 320 and shrinks linearly, so with ClosingTime 8 and 2 s elapsed it is
    /// 240. The yield before advancing keeps the bar full on the first frame. ClosingTime is read
    /// every frame, and the loop falls through to the cancel path once elapsed time exceeds it.
    /// </summary>
    IEnumerator CloseSecondChance()
    {
        currentClosingTime = 0f;
        var progressBarInitialSize = closingProgressBar.rectTransform.sizeDelta;
        progressBarInitialSize.x = 320f;
        while (currentClosingTime <= ClosingTime)
        {
            closingProgressBar.rectTransform.sizeDelta = new Vector2((1f - currentClosingTime/ClosingTime) * progressBarInitialSize.x, progressBarInitialSize.y);
            yield return null;
            
            if (!isPaused)
            {
                currentClosingTime += Time.deltaTime;
                PerformHSEventCheck(currentClosingTime);
            }

            // This check runs even while paused, so a pending reveal can play during the pause
            // once the elapsed time has already reached TimeToShowBonus.
            if (canShowBonus && currentClosingTime >= TimeToShowBonus)
            {
                bonusTween.Play(true);
                bonusEffect.Play();
                canShowBonus = false;
            }
        }
        CloseButtonClicked();
    }

    /// <summary>
    /// Cancel path shared by timer expiry and the immediate close in Open.
    /// </summary>
    private void CloseButtonClicked() 
	{
        CloseAndNoOpenPreWind();
        DiallogHiddenWithCancel();
    }

    private void DiallogHiddenWithCancel() 
	{
        GameStateMachine.Instance.CurrentState = GameState.IsPaused;
        GunViewController.Instance.ResetState();

        // Cancels are counted only when a paid revive was on offer, so free-revive openings do not
        // move the bonus threshold.
        if (!ResurrectionManager.Instance.IsNonPaidResurrectionAvailable)
        {
            CurrentClosedDialogsCount++;
            if (currentBonus != null)
            {
                CancelWithCurrentBonus();
            }
        }

        GameOverUI screen = (GameOverUI) UIManager.Get(UIScreens.GameOverUI);
        screen.IsGameOver = true;
        screen.Open(true);
    }

    private void ResurrectButtonClicked(GameObject obj)
    {
        // Non-paid path: when the second flag is false, the VIP first-resurrection flag is cleared
        // and the VIP marker is passed on to Resurrect.
        if (ResurrectionManager.Instance.IsNonPaidResurrectionAvailable)
        {
            bool _vipHintBuffer = false;
            if (!ResurrectionManager.Instance.IsNonPaidResurrectionAvailable_)
            {
                VIPFunctionManager.Instance.gameFirstResurrection = false;
                _vipHintBuffer = true;
            }
            Confirmed(false, _vipHintBuffer);
        }
        else
        {
            var shopItem = ShopManager.Instance.SaveMeShopItem;
            shopItem.UpdatePriceTier(ResurrectionManager.Instance.CurrentUseCostPriceTier);
            // A failed purchase leaves the popup open, pauses the countdown and waits for either
            // minibank popup to close.
            if (!shopItem.TryBuy())
            {
                isPaused = true;
                MiniBankPopup.OnMiniBankClose += UnPauseProgress;
                MiniBankDoublePopup.OnMiniBankClose += UnPauseProgress;
            }
            else
            {
                // After a successful purchase the spend and the balance of the matching currency
                // are logged before confirming.
                DlogManager.DlogButtonOnClick(string.Format("{0}.Price:{1}-CurrentNode:{2}", DlogManager.RESURRECT, shopItem.Price, Profile.Instance.CurrentNode));

                if (UIManager.Instance.CurrentScreen != null) DlogManager.CurrentSceneName = UIManager.Instance.CurrentScreen.ID.ToString();

                if (shopItem.InGameCurrencyType == InGameCurrencyType.Coins)
                {
                    DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, shopItem.Price, Profile.Instance.Coins, 1, 16, DlogManager.CurrentSceneName);
                }
                else
                {
                    DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, shopItem.Price, Profile.Instance.Gems, 1, 16, DlogManager.CurrentSceneName);
                }
                Confirmed(false);
            }
        }
    }

    public void PlayAD()
    {
        // Does nothing when no video can play; otherwise it pauses the countdown until the ad
        // callback, which always reports the video as watched.
        if (!IRonAD.instance.CanPlayVideoAd())
            return;
        {
            checkVideoResurrect = true;
            isPaused = true;
            IRonAD.instance.ShowRewardedVideo(() =>
            {
                OnVideoAdFinished(true);
            });
        }
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
    }
    private void OnVideoAdFinished(bool selfVedio)
    {
        // Clearing the flag first means a repeated callback does nothing. isPaused is released
        // before the game-screen check, so if that screen is not showing the countdown simply
        // resumes.
        if (checkVideoResurrect)
        {
            checkVideoResurrect = false;
            isPaused = false;
            if (selfVedio)
            {
                Profile.Instance.HasVideoSaveMeInRun = true;
                --Profile.Instance.VideoResurrectionNum;

                var gameScreen = UIManager.GetByOpen(UIScreens.GameUI);
                if (gameScreen != null && gameScreen.IsShow)
                {
                    // A video revive goes through the minibank branch of Confirmed.
                    Confirmed(true);
                }
            }
            else
            {
                Debug.LogError("-------------------------------视频观看失败(没有看完)!");
            }
        }
    }

    private void DiallogHiddenWithConfirm(bool usedVip = false)
    {
        ApplyConfirmAfterUsedMinibank(false, usedVip);
    }

    private void DiallogHiddenWithConfirmAfterMinibank()
    {
        ApplyConfirmAfterUsedMinibank(true);
    }

    /// <summary>
    /// Both confirm helpers end in this single Resurrect call, differing only in the flags passed.
    /// </summary>
    private void ApplyConfirmAfterUsedMinibank(bool usedMinibank, bool usedVip = false)
    {
        ResurrectionManager.Instance.Resurrect(usedMinibank, usedVip);
    }

    /// <summary>
    /// Runs when either minibank popup closes, whether or not a purchase finished. It rewinds 1 to
    /// 2 seconds (for example 5 s minus 1.4 gives 3.6, clamped to between 0 and ClosingTime),
    /// unsubscribes from both events so one close resumes the countdown once, then unpauses.
    /// </summary>
    private void UnPauseProgress(bool isPurchaseCompleted)
    {
        currentClosingTime = Mathf.Clamp(currentClosingTime - UnityEngine.Random.Range(1f, 2f), 0f, ClosingTime);
        MiniBankPopup.OnMiniBankClose -= UnPauseProgress;
        MiniBankDoublePopup.OnMiniBankClose -= UnPauseProgress;
        isPaused = false;
    }

    private void PerformHSEventCheck(float time)
    {
        if (reviveCondition != null)
        {
            reviveCondition.Check(time);
        }
    }

    public override void UpdateUI() { }

    /// <summary>
    /// One-shot voice cue trigger; Open creates a new instance each time, so the cue can play once
    /// per opening. Check returns true only on the call that fires it.
    /// </summary>
    public class ReviveEventCondition
    {
        private float closingTime;
        private float eventEndTimeOffset;
        private float eventAudioLength;
        private bool fired;

        public ReviveEventCondition (float duration, float endOffset, float audioLength)
        {
            closingTime = duration;
            eventEndTimeOffset = endOffset;
            eventAudioLength = audioLength;
        }

        public bool Check(float currentClosingTime) 
        {
            bool fired = false;
            if (!this.fired & currentClosingTime >= closingTime - (eventEndTimeOffset + eventAudioLength))
            {
                this.fired = true;
                VoiceoverManager.Instance.PlaySecondChanceAudioClip();
                fired = true;
            }

            return fired;
        }
    }
}
