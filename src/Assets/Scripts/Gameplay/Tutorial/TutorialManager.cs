/*
 * Drives the main tutorial run. Setting IsActive true resets the game layer, subscribes to actor,
 * action and game-state events, gives the actor an int.MaxValue half-hit allowance and raises
 * OnTutorialStarted. Setting it false undoes the subscriptions and restores the gun, speed
 * controller and animator flag. The segment raising OnActivated becomes CurrentAction. Its hint is
 * hidden on pause and shown again on resume, and it is cleared on reset to start. Completing the
 * final segment marks the profile, completes mission node 1 and grants the one-time start bonuses.
 */
using UnityEngine;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    private const string START_BONUSES_KEY = "start.bonuses.key";
    private const string START_COINS_KEY = "start.coins";
    private const string START_GEMS_KEY = "start.gems";

    /// <summary>
    /// The accessors forward to TutorialLocomotionAction's static event, so subscribing here is the
    /// same as subscribing there.
    /// </summary>
    public static event System.Action OnTutorialCompleted
    {
        add
        {
            TutorialLocomotionAction.OnTutorialCompleted += value;
        }
        remove
        {
            TutorialLocomotionAction.OnTutorialCompleted -= value;
        }
    }

    public static event System.Action OnTutorialStarted;

    private const float MIN_DISTANCE_TO_REVERT = 1.0f;

    private bool isActive = false;
    private bool isSpeedReversed = false;
    /// <summary>
    /// Records at pause time whether the current action's hint was showing, so the same hint can be
    /// shown again on resume.
    /// </summary>
    private bool isCurrentActionHintCanBeShown = false;

    /// <summary>
    /// Gets the current active tutorial action.
    /// </summary>
    /// <value>The current action.</value>
    public TutorialLocomotionAction CurrentAction
    {
        get;
        private set;
    }

    public static bool IsStartBonusesGiven
    {
        get
        {
           // Stored in CustomPlayerPrefs, so the bonus flag persists across sessions.
           return CustomPlayerPrefs.GetBool(START_BONUSES_KEY);
        }
        set
        {
            CustomPlayerPrefs.SetBool(START_BONUSES_KEY, value, true);
        }
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
            if (isActive)
            {
                GameLayerController.Instance.Reset();
                Actor.ResetToStartEvent += Actor_ResetToStartEvent;
                Actor.RunStartedEvent += Actor_RunStartedEvent;
                TutorialLocomotionAction.OnActivated += TutorialBaseAction_OnActivated;
                TutorialLocomotionAction.OnTutorialCompleted += TutorialAction_OnTutorialCompleted;
                // The int.MaxValue half-hit allowance keeps the actor's hit limit out of reach
                // during the tutorial; leaving the tutorial calls ResetMaxHalfHitsAmount.
                Actor.Instance.SetMaxHalfHitsAmount(int.MaxValue);
                GameStateMachine.StateChanged += GameStateMachine_StateChanged;
                FireOnTutorialStarted();
            }
            else
            {
                GameStateMachine.StateChanged -= GameStateMachine_StateChanged;
                Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
                Actor.RunStartedEvent -= Actor_RunStartedEvent;
                TutorialLocomotionAction.OnActivated -= TutorialBaseAction_OnActivated;
                TutorialLocomotionAction.OnTutorialCompleted -= TutorialAction_OnTutorialCompleted;
                Actor.Instance.ResetMaxHalfHitsAmount();

                // On leaving the tutorial, the gun and the normal speed mode, which
                // Actor_RunStartedEvent switched off, are restored.
                GunViewController.Instance.IsActive = true;
                GunViewController.Instance.CurrentWeapon.ResetAmmoByTutorial();
                Actor.Instance.SpeedController.IsTutorialEnabled = false;
                Actor.Instance.Animator.SetBool(Actor.Instance.IsTutorialActiveHash, false);
            }
        }
    }

    public void PauseMusic()
    {
        SoundsManager.PauseMusic(0.3f);
    }

    /// <summary>
    /// Starts the current action's rewind if it is not already running, then resurrects the actor.
    /// The resurrection happens even when there is no current action.
    /// </summary>
    public void ReverseBuddy()
    {
        if (CurrentAction != null && !CurrentAction.IsSpeedReversed)
        {
            CurrentAction.IsSpeedReversed = true;
        }
        Actor.Instance.ResurrectByTutorial();
    }

    void FireOnTutorialStarted()
    {
        if (OnTutorialStarted != null)
        {
            OnTutorialStarted();
        }
    }

    /// <summary>
    /// Runs on each run start while the tutorial is active: it puts the animator and speed
    /// controller into tutorial mode, hides the gun and dismisses the buddy bot.
    /// </summary>
    void Actor_RunStartedEvent()
    {
        Actor.Instance.Animator.SetBool(Actor.Instance.IsTutorialActiveHash, true);
        Actor.Instance.SpeedController.IsTutorialEnabled = true;
        GunViewController.Instance.IsActive = false;
        Actor.Instance.TouchActive = true;
        BuddyBotActor.Instance.Disappear();
    }

    private void TutorialAction_OnTutorialCompleted()
    {
        Profile.Instance.FirstLaunchState = FirstLaunchStates.MissionComplete;
        // Leaving the tutorial first unsubscribes the handlers and restores gameplay before the
        // profile and mission are updated.
        IsActive = false;
        VoiceoverManager.Instance.Play("tutorial-complete");
        Profile.Instance.IsTutorialCompleted = true;
        MissionManager.Instance.CompleteMissionForNode(1, MissionManager.STARS_PER_NODE);

        CheckStartBonuses();
    }

    private void TutorialBaseAction_OnActivated(TutorialLocomotionAction action)
    {
        CurrentAction = action;
    }

    private void Actor_ResetToStartEvent()
    {
        // After a reset, nothing is shown again on resume until a new action is activated and
        // paused.
        isCurrentActionHintCanBeShown = false;
        if (CurrentAction != null)
        {
            CurrentAction.HideHint();
            // Clearing the rewind through the property also unpauses the music if the rewind was
            // running.
            CurrentAction.IsSpeedReversed = false;
            CurrentAction = null;
            Actor.Instance.SpeedController.ResetSpeed();
        }
    }

    private void CheckStartBonuses()
    {
        // When logged in, bonuses are granted only if the user has prefs for this device; both
        // those prefs and the local flag are marked, and the statistics are saved. Offline, only
        // the local flag guards against granting twice.
        if (LLParseManager.Instance.IsLoggedIn == true)
        {
            LLParseUserPrefs userPref = LLParseManager.Instance.CurrentUser.UserPrefsForCurrentDevice();
            if (userPref != null)
            {
                if (IsStartBonusesGiven == false)
                {
                    GiveStartBonuses();
                    userPref.IsStartBonusesAlreadyGiven = true;
                    IsStartBonusesGiven = true;
                    ParseStatistics.SaveAsync(false,false);
                }
            }
        }
        else
        {
            if (IsStartBonusesGiven == false)
            {
                GiveStartBonuses();
                IsStartBonusesGiven = true;
            }
        }
    }


    private void GiveStartBonuses()
    {
        // Amounts come from SwrveCustomResourceManager under the start-money key and default to 0,
        // so a missing value adds nothing.
        int convertedStartGems = SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.START_MONEY_KEY, START_GEMS_KEY, 0);
        int convertedStartCoins = SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.START_MONEY_KEY, START_COINS_KEY, 0);

        Profile.Instance.Gems += convertedStartGems;
        Profile.Instance.Coins += convertedStartCoins;

        DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, convertedStartCoins, Profile.Instance.Coins, 0, 5, DlogManager.CurrentSceneName);
        DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, convertedStartGems, Profile.Instance.Coins, 0, 5, DlogManager.CurrentSceneName);
    }

    void GameStateMachine_StateChanged(GameState newState)
    {
        // Paused: remember whether the hint was up, then hide it. Running: show it again only if
        // it was up at the pause.
        if (newState == GameState.IsPaused)
        {
            if (CurrentAction != null)
            {
                isCurrentActionHintCanBeShown = CurrentAction.IsWaitingToShowHintAgain;
                CurrentAction.HideHint();
            }
        }
        else if (newState == GameState.IsRunning)
        {
            if (CurrentAction != null && isCurrentActionHintCanBeShown)
            {
                CurrentAction.ShowHint();
            }
        }
    }
}
