/*
 * Runs the in-game pause popup. Opening it pauses the game and mutes sounds when play is running
 * on the main game screen. Its done button closes it, requests a countdown, unmutes and resumes.
 * Start wires the buttons: quit opens an exit-to-map popup and settings opens the settings popup.
 * Awake picks the timer label key from the daily bonus state, and Format builds a countdown string
 * to the next midnight.
 */
using System;
using UnityEngine;

public class PausePopup : BaseUI
{
    protected const string DAILY_TIMER_TEMPLATE_KEY = "gui.daily.timerTemplate";
    protected const string NEXT_TIMER_TEMPLATE = "gui.daily.timerNextTemplate";

    private const float secondsInDay = 86400f;

    [SerializeField]
    private GameObject buttonDone;
    
    [SerializeField]
    private GameObject quitButton;

    [SerializeField]
    private GameObject settingsButton;

    [SerializeField]
    private PauseTask pauseTask = default(PauseTask);

    private float lastUpdateTime;

    protected string timerLabelTemplate;


    void Awake()
    {
        // Chosen once when the object wakes, so a later change in the daily bonus state does not
        // change this key.
        timerLabelTemplate = DailyBonusManager.Instance.IsDailyBonusComplete ? NEXT_TIMER_TEMPLATE : DAILY_TIMER_TEMPLATE_KEY;
    }

    void Start()
    {
        UIEventListener.Get(quitButton).onClick += HandlQuitButtonClicked;
        UIEventListener.Get(settingsButton).onClick += HandleSettingsButtonClicked;
        UIEventListener.Get(buttonDone).onClick += ClosePopup;
        HandleTimerChagedEvent();
    }

    private void HandlQuitButtonClicked(GameObject obj)
    {
        UIManager.Instance.OpenScreen(UIScreens.ExitToMapPopup, false);
        var exitToMapPopup = UIManager.GetByOpen(UIScreens.ExitToMapPopup) as ExitToMapPopup;
        if (exitToMapPopup != null)
        {
            // Subscribed only when the opened screen is found as an ExitToMapPopup; CloseExit
            // removes itself again, so the handler runs once per opening.
            exitToMapPopup.OnClose += CloseExit;
        }
    }

    void CloseExit(BaseUI obj)
    {
        obj.OnClose -= CloseExit;
    }

    void HandleSettingsButtonClicked(GameObject obj)
    {
        UIManager.Instance.OpenScreen(UIScreens.SettingsPopup_new, true);
    }

    public override void Open(bool isClosePreScreen)
    {
        // PauseGame runs first, so its screen check looks at whichever screen is current before
        // base.Open; a false result does not stop the popup from opening.
        PauseGame();
        base.Open(isClosePreScreen);
    }

    public bool PauseGame()
    {
        var currentScreen = UIManager.Instance.CurrentScreen;
        // Pausing is skipped when the actor is fully collided, the game is not running, or a
        // screen other than GameUI is showing; nothing is then muted or preloaded.
        if (Actor.Instance.isFullCollided ||
            GameStateMachine.Instance.CurrentState != GameState.IsRunning ||
            (currentScreen != null && currentScreen.ID != UIScreens.GameUI))
        {
            return false;
        }
        GameStateMachine.Instance.Pause();
        MusicManager.Instance.MuteSoundsByPausePopUp();
        EpicTitlesContainer.Instance.RunShootDestroy.PreloadIcons();

        return true;
    }
    public void ResumeGame()
    {
        // Does nothing unless the game is actually paused, which covers a popup that opened while
        // PauseGame declined.
        if (GameStateMachine.Instance.CurrentState == GameState.IsPaused)
        {
            // A mission still short of STARS_PER_NODE stars restarts the run sequence; with no
            // mission or full stars the sequence timer is completed instead.
            if (MissionManager.Instance.CurrentMission != null && MissionManager.Instance.CurrentMission.CurrentEarnStars < MissionManager.STARS_PER_NODE)
            {
                EpicTitlesContainer.Instance.RunShootDestroy.Run(true);
            }
            else
            {
                GUIEpicSequence.CompleteTimer();
            }
        }
    }

    void ClosePopup(GameObject obj)
    {
        // The popup closes and the countdown is requested before sounds come back and the game
        // state resumes.
        CloseAndNoOpenPreWind(true);
        GUIPauseControl.Instance.SetNeedCountdown();
        MusicManager.Instance.UnMuteSoundsByPausePopUp();        
        ResumeGame();
    }

    public override void UpdateUI()
    {
        pauseTask.InitTask();
        VoiceoverManager.Instance.IsVoicePlaying = false;
        VoiceoverManager.Instance.IsBotVoicePlaying = false;
    }

    void Update()
    {
    }

    void HandleTimerChagedEvent()
    {
    }

    private string Format(DateTime time)
    {
        // Subtracting from 23:59:59 gives the time left until the next midnight, for example
        // 22:45:10 gives 01h 14m 49s; each part is zero-padded to two digits.
        int hours = 23 - time.Hour;
        int minutes = 59 - time.Minute;
        int seconds = 59 - time.Second;

        string sHours = ((hours < 10) ? "0" : string.Empty) + hours.ToString();
        string sMinutes = ((minutes < 10) ? "0" : string.Empty) + minutes.ToString();
        string sSeconds = ((seconds < 10) ? "0" : string.Empty) + seconds.ToString();

        return sHours + "h " + sMinutes + "m " + sSeconds + "s";
    }
}
