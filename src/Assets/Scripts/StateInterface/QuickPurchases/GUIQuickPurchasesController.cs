/*
 * Runs the pre-game booster screen's countdown and pauses it while a mini-bank popup is open.
 * Countdown waits for preGameScreenView to be shown, then accumulates unpaused time and moves
 * timer.Progress from 1 toward 0. Once the time passes timeToSwitchScreens, it raises the static
 * OnShown event. A no-money report from a booster view stops the timer, shows a screenshot, pauses
 * the game and listens for either popup closing. The close handler unsubscribes from both and
 * resumes the timer a frame later.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIQuickPurchasesController : MonoBehaviour {
  
  const int EMPTY_CELL_SIZE = 20;
  const int DCOINS_CELL_SIZE = 160;
  const int MIN_SESSIONS_COUNT_TO_SHOW_DOUBLE_COINS = 5;

  [SerializeField] Transform boostersTransform;
  [SerializeField] int bonusScoreMultiplier;
  [SerializeField] int bonusAmmoMultiplier;
  [SerializeField] PreGameProgressBar timer;
  [SerializeField] float timeToSwitchScreens;
  [SerializeField] GUIControl preGameScreenView;
  [SerializeField] PreGameBoosterView[] boosterViews;
  [SerializeField] PreGameBoosterPriceView[] boosterPriceViews;

  public static event System.Action OnShown;

  bool isBonusMultiplierButtonClicked;
  bool isBonusAmmoButtonClicked;
  bool isTimerPaused;
  float currentTime;

  public float TimeToSwitchScreens {
    get {
      return timeToSwitchScreens;
    }
    set {
      timeToSwitchScreens = value;
    }
  }

  /// <summary>
  /// The no-money handler is attached only while this component is enabled.
  /// </summary>
  void OnEnable() {
    PreGameBoosterView.OnNoMoney += this.PreGameBoosterView_OnNoMoney;
  }

  void OnDisable() {
    PreGameBoosterView.OnNoMoney -= this.PreGameBoosterView_OnNoMoney;
  }

  void ResetState() {
    SingletonMonoBehaviour<BoosterManager>.Instance.ResetActiveBoosters();
    foreach (var boosterPriceView in boosterPriceViews) {
      boosterPriceView.UpdateContent();
    }
    foreach (var boosterView in boosterViews) {
      boosterView.ResetBoosterView();
    }
    // Returns the camera's bottom offset to zero along with clearing boosters and refreshing their
    // views.
    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraBoundsController.CurrentBottomOffset = 0f;
  }

  void StartTimer() {
    VoiceoverManager.Instance.Play("booster-screen-open", false);
    StartCoroutine(this.Countdown());
  }

  IEnumerator Countdown() {
    var isScreenShown = false;

    currentTime = 0f;

    // With timeToSwitchScreens 5, progress reads 0.5 after 2.5 counted seconds; the loop ends on
    // the first frame past 5, so the last progress can fall slightly below 0.
    while (currentTime <= timeToSwitchScreens) {
      yield return null;
      // The frame that first sees the screen shown only sets the flag, so counting starts on the
      // next frame.
      if (!isScreenShown) {
        isScreenShown = preGameScreenView.IsShown;
      }
      else {
        if (!isTimerPaused && GameStateMachine.Instance.CurrentState != GameState.IsPaused && isScreenShown)
          currentTime += Time.deltaTime;
        timer.Progress = 1f - currentTime / timeToSwitchScreens;
      }
    }
    // Raised once the countdown completes, not when the screen appears.
    FireOnShown();

    yield return null;
  }

  void FireOnShown() {
    if (OnShown != null) {
      OnShown();
    }
  }

  void PauseScreen() {
    isTimerPaused = true;
    var listofcams = new System.Collections.Generic.List<Camera>() { SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera() };
    SingletonMonoBehaviour<ScreenShotManager>.Instance.MakeScreenShot(listofcams, null, 0);
    SingletonMonoBehaviour<ScreenShotManager>.Instance.Show();
    GameStateMachine.Instance.Pause();
    // Both popup types are subscribed because either may close the pause; the matching handler
    // removes both.
    MiniBankPopup.OnMiniBankClose += UnPauseScreen;
    MiniBankDoublePopup.OnMiniBankClose += UnPauseScreen;
  }

  /// <summary>
  /// Resumes whether or not the purchase completed.
  /// </summary>
  void UnPauseScreen(bool isPurchaseCompleted) {
    StartCoroutine(this.WaitForScreensHide());
    MiniBankPopup.OnMiniBankClose -= UnPauseScreen;
    MiniBankDoublePopup.OnMiniBankClose -= UnPauseScreen;
  }

  IEnumerator WaitForScreensHide() {
    // Waits one frame before completing the GUIEpicSequence timer and letting the countdown
    // advance again.
    yield return null;
   
    GUIEpicSequence.CompleteTimer();
    isTimerPaused = false;
  }

  void PreGameBoosterView_OnNoMoney() {
    PauseScreen();
  }
}
