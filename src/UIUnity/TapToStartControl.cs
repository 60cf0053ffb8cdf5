/*
 * Starts a run when its tk2d UI item is clicked, and exposes the last instance to wake through the
 * static Instance field. A start requires that the game is not running and the current weapon is
 * bought or in offer mode. It then checks energy, logs the play, deducts energy and, after the
 * play button animation, restarts the game and requests a video ad.
 */
using UnityEngine;

public class TapToStartControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so with several instances the last one to wake wins.
	/// </summary>
	public static TapToStartControl Instance;

    private tk2dUIItem button;
	
    /// <summary>
    /// Fetches the item on first use and caches it, so Awake can subscribe through it.
    /// </summary>
    public tk2dUIItem Button
    {
        get
        {
            if (this.button == null)
            {
                this.button = this.GetComponent<tk2dUIItem>();
            }

            return this.button;
        }
    }

	private void Awake()
	{
		Instance = this;

        this.Button.OnClick += this.HandleOnClick;
	}

	private void HandleOnClick()
	{
        StartRun();
	}

	private void StartRun()
	{
        if (GameStateMachine.Instance.CurrentState != GameState.IsRunning &&
            (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsBought || SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsOfferMode))
		{
            // With too little energy the alert popup shows and the click is logged, and nothing is
            // charged or scheduled.
            if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
            {
                if (UIManager.Instance.CurrentScreen != null)
                {
                    DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY));
                }

				UIManager.Instance.ShowEnergyAlertPopup();
				return;
            }

            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY));
            }

            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID));

            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));
			
			// Energy is deducted before the delay, so the cost is paid even though the restart
			// happens later.
			SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);

            float delay = 0f;

            GUIButtonTextWithObject playButton = GetComponentInChildren<GUIButtonTextWithObject>();
            if (playButton != null)
            {
                // The restart waits for the duration this call returns; with no play button child
                // it waits 0 seconds.
                delay = playButton.playAnimation();
            }

            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate()
            {
                GameStateMachine.Instance.Restart();
				SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();
			}, delay);
		}
	}
}
