/*
 * Resets pre-game boosters each time the pre-game screen opens. When a booster purchase lacks
 * money, it pauses the game behind a screenshot until a mini bank popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickPurchasesController : MonoBehaviour
{
	private const int EMPTY_CELL_SIZE = 20;
	private const int DCOINS_CELL_SIZE = 160;
	private const int MIN_SESSIONS_COUNT_TO_SHOW_DOUBLE_COINS = 5;

	[SerializeField]
	private BaseUI preGameUI;
	[SerializeField]
	private PreGameBooster[] boosterViews;
	[SerializeField]
	private PreGameBoosterPrice[] boosterPriceViews;

	private bool isBonusMultiplierButtonClicked;
	private bool isBonusAmmoButtonClicked;
	private bool isTimerPaused;
	private float currentTime;

	private void OnEnable()
	{
		PreGameBooster.OnNoMoney += PreGameBoosterView_OnNoMoney;
		if (preGameUI != null)
		{
			preGameUI.OnOpen += ResetState;
		}
	}

	private void OnDisable()
	{
		PreGameBooster.OnNoMoney -= PreGameBoosterView_OnNoMoney;
		if (preGameUI != null)
		{
			preGameUI.OnOpen -= ResetState;
		}
	}

	private void ResetState(BaseUI ui)
	{
		BoosterManager.Instance.ResetActiveBoosters();
		// After the manager clears active boosters, the price views refresh before the booster
		// views reset.
		foreach (var viewPrice in boosterPriceViews)
		{
			viewPrice.UpdateContent();
		}
		foreach (var view in boosterViews)
		{
			view.ResetBoosterView();
		}
		// Also puts the camera's bottom offset back to zero for the new session.
		ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentBottomOffset = 0;
	}

	private void StartTimer()
	{
		VoiceoverManager.Instance.Play("booster-screen-open", false);
	}

	private void PauseScreen()
	{
		isTimerPaused = true;
		List<Camera> cameras = new List<Camera>();
		cameras.Add(ThirdPersonCameraControl.Instance.GetCamera());
		// Captures the gameplay camera and shows that still image while the game state is paused.
		ScreenShotManager.Instance.MakeScreenShot(cameras, null, 0);
		ScreenShotManager.Instance.Show();
		GameStateMachine.Instance.Pause();

		// Closing either popup resumes the game; UnPauseScreen drops both subscriptions so one
		// close is handled once.
		MiniBankPopup.OnMiniBankClose += UnPauseScreen;
		MiniBankDoublePopup.OnMiniBankClose += UnPauseScreen;
	}

	private void UnPauseScreen(bool isPurchaseCompleted)
	{
		StartCoroutine(WaitForScreensHide());

		MiniBankPopup.OnMiniBankClose -= UnPauseScreen;
		MiniBankDoublePopup.OnMiniBankClose -= UnPauseScreen;
	}

	private IEnumerator WaitForScreensHide()
	{
		// Waits one frame before completing the timer and clearing the pause flag.
		yield return null;
		GUIEpicSequence.CompleteTimer();
		isTimerPaused = false;
	}

	private void PreGameBoosterView_OnNoMoney()
	{
		PauseScreen();
	}
}
