/*
 * Controls which in-game HUD widgets are visible, reacting to tutorial, first-launch, reset,
 * resurrection, head-start and dash events. Each Is*Shown property stores its flag and toggles its
 * widget's GameObject. When showing, it also restarts the widget's UIScreenPosition tween from the
 * beginning so the widget slides in again. ShowTutorial is the reset path: it shows or hides the
 * widget set depending on whether the tutorial is active, then hides the mayhem widget until the
 * first-launch flow is complete. Ammo purchase and pause actions are forwarded to buyAmmoButton
 * and the GUIPauseControl singleton.
 */
using UnityEngine;

public class GUIGameScreenControlsManager : SingletonMonoBehaviour<GUIGameScreenControlsManager>
{
    [SerializeField]
    private GameObject mayhemControl;

    [SerializeField]
    private GameObject pauseControl;

    [SerializeField]
    private GameObject coinsControl;

    [SerializeField]
    private GameObject gemsControl;

    [SerializeField]
    private GameObject ammoControl;

    [SerializeField]
    private GameObject scoresControl;

    [SerializeField]
    private GameObject highScoresControl;

    [SerializeField]
    private GameObject missionControl;

    [SerializeField]
    private GamePurchaseButton buyAmmoButton;

    /// <summary>
    /// Visibility flags written by the property setters below; they are stored even when the widget
    /// reference is null.
    /// </summary>
    private bool isMayhemControlShown;

    private bool isPauseControlShown;

    private bool isCoinsControlShown;

    private bool isGemsControlShown;

    private bool isAmmoControlShown;

    private bool isScoresControlShown;

    private GUIScreen gameScreen;

    private bool IsMayhemControlShown
    {
        get
        {
            return isMayhemControlShown;
        }
        set
        {
            // There is no change check here, so assigning true to a widget that is already shown
            // replays its slide-in tween from the start.
            isMayhemControlShown = value;
            if (value)
            {
                // A null widget reference is skipped, so unassigned widgets are allowed.
                if (mayhemControl != null)
                {
                    mayhemControl.gameObject.SetActive(true);
                    // Each shown widget must carry a UIScreenPosition component; it is fetched
                    // twice, once to reset and once to play.
                    mayhemControl.GetComponent<UIScreenPosition>().tween.ResetToBeginning();
                    mayhemControl.GetComponent<UIScreenPosition>().tween.PlayForward();
                }
            }
            else if (mayhemControl != null)
            {
                mayhemControl.gameObject.SetActive(false);
            }
        }
    }

    private bool IsPauseControlShown
    {
        get
        {
            return isPauseControlShown;
        }
        set
        {
            isPauseControlShown = value;
            if (value)
            {
                if (pauseControl != null)
                {
                    pauseControl.gameObject.SetActive(true);
                    pauseControl.GetComponent<UIScreenPosition>().tween.ResetToBeginning();
                    pauseControl.GetComponent<UIScreenPosition>().tween.PlayForward();
                }
            }
            else if (pauseControl != null)
            {
                pauseControl.gameObject.SetActive(false);
            }
        }
    }

    private bool IsCoinsControlShown
    {
        get
        {
            return isCoinsControlShown;
        }
        set
        {
            isCoinsControlShown = value;
            if (value)
            {
                if (coinsControl != null)
                {
                    coinsControl.gameObject.SetActive(true);
                    coinsControl.GetComponent<UIScreenPosition>().tween.ResetToBeginning();
                    coinsControl.GetComponent<UIScreenPosition>().tween.PlayForward();
                }
            }
            else if (coinsControl != null)
            {
                coinsControl.gameObject.SetActive(false);
            }
        }
    }

    private bool IsGemsControlShown
    {
        get
        {
            return isGemsControlShown;
        }
        set
        {
            isGemsControlShown = value;
            if (value)
            {
                if (gemsControl != null)
                {
                    gemsControl.gameObject.SetActive(true);
                    gemsControl.GetComponent<UIScreenPosition>().tween.ResetToBeginning();
                    gemsControl.GetComponent<UIScreenPosition>().tween.PlayForward();
                }
            }
            else if (gemsControl != null)
            {
                gemsControl.gameObject.SetActive(false);
            }
        }
    }

    private bool IsAmmoControlShown
    {
        get
        {
            return isAmmoControlShown;
        }
        set
        {
            isAmmoControlShown = value;
            if (value)
            {
                if (ammoControl != null)
                {
                    ammoControl.gameObject.SetActive(true);
                    ammoControl.GetComponent<UIScreenPosition>().tween.ResetToBeginning();
                    ammoControl.GetComponent<UIScreenPosition>().tween.PlayForward();
                }
            }
            else if (ammoControl != null)
            {
                ammoControl.gameObject.SetActive(false);
            }
        }
    }

    private bool IsScoresControlShown
    {
        get
        {
            return isScoresControlShown;
        }
        set
        {
            isScoresControlShown = value;
            if (value)
            {
                if (scoresControl != null)
                {
                    scoresControl.gameObject.SetActive(true);
                    scoresControl.GetComponent<UIScreenPosition>().tween.ResetToBeginning();
                    scoresControl.GetComponent<UIScreenPosition>().tween.PlayForward();
                }
            }
            else if (scoresControl != null)
            {
                scoresControl.gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable, so handlers never outlive
        // the enabled state.
        TutorialLocomotionAction.OnCollectCoinsActionOpened += TutorialLocomotionAction_OnCollectCoinsActionOpened;
        Actor.ResetToStartEvent += HideGameScreen;
        Actor.ResurrectEvent += EnableAllCustomControls;
        MarketCarttPowerUp.HeadStartStart += HideGunContent;
        MarketCarttPowerUp.HeadStartEnd += ShowGunContent;
        // Dash notifications are keyed by a string built from the ability enum name; Remove below
        // builds the same keys so the registrations are dropped.
        NotificationCenter.Add("OnActivated_" + AbilityType.Dash, HideGunContent);
        NotificationCenter.Add("OnStopped_" + AbilityType.Dash, ShowGunContent);
        TutorialLocomotionAction.OnTutorialCompleted += TutorialAction_OnTutorialCompleted;
        FirstLaunchSpawner.OnFirstLaunchDone += Handler_FirstLaunchSpawner_OnFirstLaunchDone;
    }

    private void OnDisable()
    {
        TutorialLocomotionAction.OnCollectCoinsActionOpened -= TutorialLocomotionAction_OnCollectCoinsActionOpened;
        Actor.ResetToStartEvent -= HideGameScreen;
        Actor.ResurrectEvent -= EnableAllCustomControls;
        MarketCarttPowerUp.HeadStartStart -= HideGunContent;
        MarketCarttPowerUp.HeadStartEnd -= ShowGunContent;
        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, HideGunContent);
        NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, ShowGunContent);
        TutorialLocomotionAction.OnTutorialCompleted -= TutorialAction_OnTutorialCompleted;
        FirstLaunchSpawner.OnFirstLaunchDone -= Handler_FirstLaunchSpawner_OnFirstLaunchDone;
    }

    /// <summary>
    /// Applies to the ammo, coins, gems, mayhem and scores widgets. The pause widget is not
    /// touched.
    /// </summary>
    private void ShowTutorial()
    {
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
        {
            IsAmmoControlShown = false;
            IsCoinsControlShown = false;
            IsGemsControlShown = false;
            IsMayhemControlShown = false;
            IsScoresControlShown = false;
        }
        else
        {
            IsAmmoControlShown = true;
            IsCoinsControlShown = true;
            IsGemsControlShown = true;
            IsMayhemControlShown = true;
            IsScoresControlShown = true;
            // The mission widget is activated outside the tutorial but not deactivated during it.
            if (missionControl != null)
            {
                missionControl.gameObject.SetActive(true);
            }
        }
        // Runs after both branches, so mayhem stays hidden until the first-launch flow finishes,
        // even when the tutorial is not active.
        if (!FirstLaunchSpawner.IsFirstLaunchFlowCompleted)
        {
            IsMayhemControlShown = false;
        }
    }

    /// <summary>
    /// Handles Actor resets by reapplying the tutorial-dependent layout.
    /// </summary>
    private void HideGameScreen()
    {
        ShowTutorial();
    }

    /// <summary>
    /// Called when a head start or dash begins, so the ammo widget is hidden while either effect
    /// runs.
    /// </summary>
    private void HideGunContent()
    {
        IsAmmoControlShown = false;
    }

    private void ShowGunContent()
    {
        // Ammo reappears only while the game is running. An effect that ends in another state
        // leaves it hidden until another event shows it.
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            IsAmmoControlShown = true;
        }
    }

    private void TutorialLocomotionAction_OnCollectCoinsActionOpened()
    {
        // Coins are revealed when the tutorial reaches its coin-collecting step.
        IsCoinsControlShown = true;
    }

    private void EnableAllCustomControls()
    {
        // After resurrection, every purchase type on the ammo button is enabled again.
        buyAmmoButton.EnableAllPurchaseTpesButtons();
    }

    private void Handler_FirstLaunchSpawner_OnFirstLaunchDone()
    {
        // Reveals the widgets that ShowTutorial held back during the first launch.
        IsMayhemControlShown = true;
        IsGemsControlShown = true;
    }

    private void TutorialAction_OnTutorialCompleted()
    {
        // When the tutorial completes, scores, gems and ammo are shown. Coins are already visible
        // from the coin step, and mayhem still waits for the first-launch event.
        IsScoresControlShown = true;
        IsGemsControlShown = true;
        IsAmmoControlShown = true;
    }

    public void ResumeGame()
    {
        // Resuming and countdown requests are delegated to the pause control singleton.
        SingletonMonoBehaviour<GUIPauseControl>.Instance.ResumeGame();
    }

    public void SetNeedCountdown()
    {
        SingletonMonoBehaviour<GUIPauseControl>.Instance.SetNeedCountdown();
    }

    public void HideCustomControls()
    {
        // These affect only the buy-ammo control on buyAmmoButton, not the HUD widgets above.
        buyAmmoButton.DisableBuyAmmoControl();
    }

    public void ShowCustomControls()
    {
        buyAmmoButton.EnableBuyAmmoControl();
    }
}
