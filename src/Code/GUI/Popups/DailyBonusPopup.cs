/*
 * Shows the daily bonus calendar, a countdown to local midnight, and the daily word as letters.
 * Awake picks the timer template once, based on whether today's bonus is already complete. Start
 * wires the done button and forces a first refresh. Update throttles HandleTimerChagedEvent to
 * about once a second. That method rebuilds the letters and reward states when DailyBonusManager
 * reports an update, and always refreshes the timer text and progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyBonusPopup : BaseUI
{
    private const string DAILY_TIMER_TEMPLATE_KEY = "gui.daily.timerTemplate";

    protected const string NEXT_TIMER_TEMPLATE = "gui.daily.timerNextTemplate";
    /// <summary>
    /// 86400 seconds, used to turn the time of day into a fraction.
    /// </summary>
    private const float secondsInDay = 24 * 60 * 60;
    [SerializeField]
    private GameObject buttonDone;
    [SerializeField]
    private GUIDailyReward[] guiRepresentations;
    [SerializeField]
    private Transform rewardsFX;
    [SerializeField]
    private GUILettersCameraCell lettersCell;
    [SerializeField]
    private DailyLettersArea lettersArea;

    [SerializeField]
    private Text textTitle;

    [SerializeField]
    private Text textDaily;

    private float lastUpdateTime;
    protected string timerLabelTemplate;

    private void Awake ()
    {
        // The template is chosen only here, so completing the bonus while this object lives does
        // not switch it.
        timerLabelTemplate = (DailyBonusManager.Instance.IsDailyBonusComplete) ? NEXT_TIMER_TEMPLATE : DAILY_TIMER_TEMPLATE_KEY;
        if (tk2dSystem.IsRetina && rewardsFX != null) {
            rewardsFX.localScale = 2f * Vector3.one;
        }
    }

    private void Start ()
    {
        UIEventListener.Get (buttonDone).onClick += ClosePopup;
        HandleTimerChagedEvent (true);
    }

    public override void CloseAndNoOpenPreWind (bool isSetCurrent = true)
    {
        base.CloseAndNoOpenPreWind (isSetCurrent);
        // The result of this call is ignored here; UpdateDailyVisual then redraws the reward
        // states anyway.
        DailyBonusManager.Instance.IsCurrentDailyBonusUpdated ();
        UpdateDailyVisual ();
    }

    private void ResetDailyStates ()
    {
        for (int i = 0; i < guiRepresentations.Length; i++) {
            GUIDailyReward representation = guiRepresentations [i];
            representation.SetDefaultState ();
        }
    }

    private void UpdateDailyVisual ()
    {
        for (int i = 0; i < guiRepresentations.Length; i++) {
            GUIDailyReward representation = guiRepresentations [i];

            representation.SetRewardInfo (DailyBonusManager.Instance.GetRewardInfoForDay (i));
            // With DailyBonusLevel 2 and today not complete, days 0 and 1 show as completed, day 2
            // as today and days 3 and up as default; once today is complete, day 2 also shows as
            // completed.
            if (i < DailyBonusManager.Instance.DailyBonusLevel || (i == DailyBonusManager.Instance.DailyBonusLevel && DailyBonusManager.Instance.IsDailyBonusComplete)) {
                representation.SetCompletedState ();
            } else if (i == DailyBonusManager.Instance.DailyBonusLevel) {
                representation.SetTodayState ();
            } else {
                representation.SetDefaultState ();
            }
        }
    }

    private void Update ()
    {
        // Runs roughly once per second rather than every frame, because lastUpdateTime is reset
        // inside the handler.
        if (lastUpdateTime + 1f < Time.time) {
            HandleTimerChagedEvent ();
        }
    }

    private void HandleTimerChagedEvent (bool isInit = false)
    {
        // isInit forces a full rebuild even when the manager reports no change.
        if (DailyBonusManager.Instance.IsCurrentDailyBonusUpdated () || isInit) {
            lettersArea.RecreateLetters ();
            ResetDailyStates ();
            UpdateDailyVisual ();
        }
        lettersArea.timerMsg = LocalisationManager.Instance.GetTextByKey (timerLabelTemplate) + Format (DateTime.Now);
        lastUpdateTime = Time.time;
        DateTime time = DateTime.Now;
        // The seconds elapsed since midnight are divided by the float day length, so 12:00:00
        // gives 43200 / 86400 = 0.5.
        lettersArea.progressValue = ((int)(time.Hour * 3600 + time.Minute * 60 + time.Second)) / secondsInDay;
    }

    /// <summary>
    /// Counts down to the end of the day with zero-padded fields; 13:45:20 gives 23-13, 59-45 and
    /// 59-20, which prints as "10h 14m 39s".
    /// </summary>
    private string Format (DateTime time)
    {
        int hours = 23 - time.Hour;
        int minutes = 59 - time.Minute;
        int seconds = 59 - time.Second;

        string hoursTag = (hours < 10 ? "0" : String.Empty) + hours;
        string minuteTag = (minutes < 10 ? "0" : String.Empty) + minutes;
        string secondsTag = (seconds < 10 ? "0" : String.Empty) + seconds;
        return hoursTag + "h " + minuteTag + "m " + secondsTag + "s";
    }

    private void ClosePopup (GameObject obj)
    {
        CloseAndNoOpenPreWind (true);
    }

    public override void UpdateUI ()
    {
        
        // In Olympic mode, only the title and body text keys change.
        if (Profile.Instance.OlympicGames) {
            textTitle.text = LocalisationManager.Instance.GetTextByKey ("gui.daily.header.Olympic");
            textDaily.text = LocalisationManager.Instance.GetTextByKey ("gui.daily.dailytext.Olympic");
        } else {
            textTitle.text = LocalisationManager.Instance.GetTextByKey ("gui.daily.header");
            textDaily.text = LocalisationManager.Instance.GetTextByKey ("gui.daily.dailytext");
        }
        HandleTimerChagedEvent (true);
    }
}
