/*
 * Shows one-off gameplay hints outside the main tutorial: a dash hint, shown when the dash ability
 * fires until the profile has counted dashCount successful showings, and a chicken-gun hint, shown
 * once after a run starts with that gun equipped. Initialize reads the profile counters and
 * switches each hint on. The activation properties subscribe or unsubscribe the matching game
 * event, and OnEnable/OnDisable repeat that for whatever flags are set. TutorialHudManager's
 * message-shown callback raises the profile counters and switches a hint off once its quota is
 * met, matching hints by their message text.
 */
using UnityEngine;
using System.Collections;

public class TutorialHintsManager : MonoBehaviour
{
    /// <summary>
    /// Quota of successful dash-hint showings kept in the profile; with 3 the hint is shown on
    /// three dashes and then switched off, and with 0 it is never switched on.
    /// </summary>
    [SerializeField]
    private int dashCount;

    [SerializeField]
    private string dashHintMessage;

    [SerializeField]
    private float delayBeforeShowDashHint;

    [SerializeField]
    private string chickenGunHintMessage;
    [SerializeField]
    private float delayBeforeShowChickenGunHint;

    /// <summary>
    /// Backing fields; writing them directly changes no subscriptions, while writing the properties
    /// below also adds or removes the event handler.
    /// </summary>
    private bool isDashHintsActivated = false;
    private bool isChickenGunHintActivated = false;

    /// <summary>
    /// Set in OnDisable and not cleared anywhere in this class; a pending WaitAndShowHintMessage
    /// sees it and exits without showing anything.
    /// </summary>
    private bool gameSessionEnded = false;

    /// <summary>
    /// Display time used only by the ability-based WaitAndShowHintMessage overload.
    /// </summary>
    [SerializeField]
    private float defaultHintShowTime = 5.0f;


    private bool IsDashHintsActivated
    {
        get
        {
            return isDashHintsActivated;
        }
        set
        {
            isDashHintsActivated = value;
            if (isDashHintsActivated)
            {
                // The key is built from the enum value's name, so it is "OnActivated_" followed by
                // the name of AbilityType.Dash.
                NotificationCenter.Add("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
            }
            else
            {
                NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
            }
        }
    }

    private bool IsChickenGunHintActivated
    {
        get
        {
            return isChickenGunHintActivated;
        }
        set
        {
            isChickenGunHintActivated = value;
            if (isChickenGunHintActivated)
            {
                Actor.RunStartedEvent += Actor_ChickenRunStartedEvent;
            }
            else
            {
                Actor.RunStartedEvent -= Actor_ChickenRunStartedEvent;
            }
        }
    }

    void OnSceneLoaded()
    {
        Initialize();
    }

    /// <summary>
    /// Uses the backing fields instead of the properties so that re-enabling only restores
    /// subscriptions and never changes the activation state itself.
    /// </summary>
    void OnEnable()
    {
        TutorialHudManager.OnMessageShown += TutorialHudManager_OnMessageShown;
        if (isDashHintsActivated)
        {
            NotificationCenter.Add("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
        }
        if (isChickenGunHintActivated)
        {
            Actor.RunStartedEvent += Actor_ChickenRunStartedEvent;
        }
    }

    void OnDisable()
    {
        // Lets a running hint coroutine stop on its next frame.
        gameSessionEnded = true;
        TutorialHudManager.OnMessageShown -= TutorialHudManager_OnMessageShown;
        if (isDashHintsActivated)
        {
            NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
        }
        if (isChickenGunHintActivated)
        {
            Actor.RunStartedEvent -= Actor_ChickenRunStartedEvent;
        }
    }

    void Initialize()
    {
        // Example: a profile count of 2 with dashCount 3 switches the hint on; a count of 3 leaves
        // it off.
        if (Profile.Instance.GetDashHintsCount() < dashCount)
        {
            IsDashHintsActivated = true;
        }
        // The chicken-gun hint is switched on only if it has never been shown successfully.
        if (Profile.Instance.GetChickenGunHintsCount() <= 0)
        {
            IsChickenGunHintActivated = true;
        }
    }

    void Actor_ChickenRunStartedEvent()
    {
        // Hints are suppressed while the main tutorial runs.
        if (TutorialManager.Instance.IsActive)
        {
            return;
        }

        if (IsChickenGunHintActivated)
        {
            // The gun is checked once, at run start; switching to the chicken gun later in the run
            // does not trigger the hint.
            if (GunViewController.Instance.CurrentWeapon.GunId == GunID.Chicken)
            {
                StartCoroutine(WaitAndShowHintMessage(chickenGunHintMessage, delayBeforeShowChickenGunHint));
            }
        }
    }

    void DashAbility_OnActivated()
    {
        if (TutorialManager.Instance.IsActive)
        {
            return;
        }

        // The profile count is not raised here; it rises only when TutorialHudManager reports the
        // message as actually shown.
        TutorialHudManager.Instance.ShowMessageByTime(dashHintMessage, delayBeforeShowDashHint, 5f);
    }

    void TutorialHudManager_OnMessageShown(TutorialMessageEventArgs messageEventArgs)
    {
        // Messages that failed to display do not count toward either quota.
        if (!messageEventArgs.IsSuccessfullyShown)
        {
            return;
        }

        // Hints are identified by comparing text, so if both messages were configured with the
        // same text, only the dash branch would run.
        if (messageEventArgs.Message.Equals(dashHintMessage))
        {
            Profile.Instance.IncreaseDashHintsCount();
            if (Profile.Instance.GetDashHintsCount() >= dashCount)
            {
                IsDashHintsActivated = false;
            }
        }
        else if (messageEventArgs.Message.Equals(chickenGunHintMessage))
        {
            Profile.Instance.IncreaseChickenGunHintsCount();
            // One successful showing is enough to retire this hint.
            if (Profile.Instance.GetChickenGunHintsCount() >= 1)
            {
                IsChickenGunHintActivated = false;
            }
        }
    }

    /// <summary>
    /// The delay counts only frames in which the gun view is active and the game is running, so
    /// pauses stretch it. Example: delay 2 s with a 10 s pause in the middle still needs 2 s of
    /// running frames. Reaching the menu or ending the session abandons the hint.
    /// </summary>
    IEnumerator WaitAndShowHintMessage(string message, float delay)
    {
        float timer = 0.0f;
        while (timer < delay)
        {
            if (gameSessionEnded)
            {
                yield break;
            }
            if (GunViewController.Instance.IsActive && (GameStateMachine.Instance.CurrentState == GameState.IsRunning))
            {
                timer += Time.deltaTime;
            }
            else if (GameStateMachine.Instance.CurrentState == GameState.Menu)
            {
                yield break;
            }
            yield return null;
        }

        // The delay has already been waited out here, so the HUD gets 0.
        TutorialHudManager.Instance.ShowMessageByTime(message, 0f);
    }

    /// <summary>
    /// Same wait loop, but time accrues only while the given ability is active, and the message is
    /// shown for defaultHintShowTime.
    /// </summary>
    IEnumerator WaitAndShowHintMessage(string message, AbilityType abilityType, float delay)
    {
        // The ability is looked up once, before the loop, and the same object is polled every
        // frame.
        Ability currentAbility = AbilityManager.Instance.GetAbilityOfType(abilityType);

        float timer = 0.0f;
        while (timer < delay)
        {
            if ((GameStateMachine.Instance.CurrentState == GameState.IsRunning) && currentAbility.IsActived)
            {
                timer += Time.deltaTime;
            }
            else if (GameStateMachine.Instance.CurrentState == GameState.Menu)
            {
                yield break;
            }
            yield return null;
        }

        TutorialHudManager.Instance.ShowMessageByTime(message, 0, defaultHintShowTime);
    }
}
