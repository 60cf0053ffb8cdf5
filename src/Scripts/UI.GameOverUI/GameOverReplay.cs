/*
 * Restarts a run from the game-over screen when the assigned button is clicked. It charges energy
 * and logs analytics first, then after a delay resets the actor, camera and pre-game screen.
 */
using UnityEngine;
using System.Collections;

public class GameOverReplay : MonoBehaviour {

    [SerializeField]
    private GameObject button;

	/// <summary>
	/// The click listener is attached only when the object carries a UI Button.
	/// </summary>
	void Start () {
        if (button.GetComponent<UnityEngine.UI.Button>() != null)
        {
            UIEventListener.Get(button).onClick += Button_OnClick;
        }
    }

    private void Button_OnClick(GameObject obj)
    {
        bool isTrue = Replay();
        
        
    }
    /// <summary>
    /// Does nothing while the game-over screen is current but hidden. With too little energy, for
    /// example 3 against a cost of 5, it logs the shortfall and opens the energy alert instead.
    /// </summary>
    private bool Replay(bool isOffer = false)
    {
        bool isOpenPopup = false;
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI && !UIManager.Instance.CurrentScreen.IsShow)
        {

        }
        else if (!isOffer && EnergyManager.Instance.EnergyAmount < EnergyManager.Instance.EnergyAmountForPlay)
        {
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY));
            }
            UIManager.Instance.ShowEnergyAlertPopup();
        }
        else
        {
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY));
            }

            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, GunViewController.Instance.CurrentGunID));
            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));
            // Waits for the "-5" animation length of a child ButtonTextWithObject if one exists,
            // otherwise uses a zero delay.
            float delayTime = 0;
            if (!isOffer)
            {
                EnergyManager.Instance.SubEnergyAmount(EnergyManager.Instance.EnergyAmountForPlay);
            }

            ButtonTextWithObject btnTxtWithObj = GetComponentInChildren<ButtonTextWithObject>();
            if (btnTxtWithObj != null)
            {
                delayTime = btnTxtWithObj.PlayAnimation("-5");
            }

            // Any screen recording in progress is dropped before the new run.
            ScreenRecordManager.Instance.DiscardScreenRecording();
            // Inside the callback the actor and camera go back to the start, the first pre-game
            // screen opens, and only then does the coroutine start.
            Scheduler.Instance.CallMethodWithDelay(this, () =>
                {
                    FyberManager.Instance.RequestVideoAd();
                    Actor.Instance.ResetToStart(true);
                    ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentBottomOffset = 0;
                    ThirdPersonCameraControl.Instance.PlayIntroIdleAnimation();

                    UIManager.Get(UIManager.Instance.PreGameUIScreens(1)).Open(true);

                    AsyncOperationExtension.StartCoroutine(ReplayCoroutine());
                    isOpenPopup = true;
                }, delayTime);
        }
        return isOpenPopup;
    }

    /// <summary>
    /// Triggers the reset animation and gives it 0.3 s before the state machine replays.
    /// </summary>
    IEnumerator ReplayCoroutine()
    {
        Actor.Instance.Animator.SetTrigger(Actor.Instance.ResetHash);
        yield return new WaitForSeconds(0.3f);

        GameStateMachine.Instance.Replay();
    }
}
