/*
 * Restarts a run from the game-over flow, either by paying energy or, through ReplayFromOffer,
 * without paying. Replay checks the screen and energy, logs the play, and after the replay button
 * animation resets the actor, the camera and the pre-game screen. A coroutine then sets the
 * actor's reset trigger and tells the state machine to replay 0.3 seconds later.
 */
using UnityEngine;
using System;
using System.Collections;

public class TapToReplayControl : MonoBehaviour
{
    public static event Action<GameObject> OnReplayEvent;

    [SerializeField]
    private GUIPriceWithIcon objectToClone;

    [SerializeField]
    private Transform transformToConnect;

    public void ReplayFromOffer()
    {
        this.Replay(isOffer: true);
    }

    bool Replay(bool isOffer = false)
    {
        bool result = false;
        // The request is ignored while the game-over screen is current but not shown.
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI &&
            !UIManager.Instance.CurrentScreen.IsShow)
        {
            return result;
        }

        // An offer replay skips both the energy check and the energy charge.
        if (!isOffer && SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
        {
            UIManager.Instance.ShowEnergyAlertPopup();
            return result;
        }
       
        DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID));

        DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));

        float delay = 0f;
        // Energy is deducted now, before the delayed reset runs.
        if (!isOffer)
        {
            SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);
        }

        ButtonTextWithObject replayButton = GetComponentInChildren<ButtonTextWithObject>();
        if (replayButton != null)
        {
            // The delay is whatever the animation call returns; with no replay button child the
            // reset is scheduled after 0 seconds.
            delay = replayButton.PlayAnimation("-5");
        }

        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
        {
            SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();
            SingletonMonoBehaviour<Actor>.Instance.ResetToStart(true);

            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraBoundsController.CurrentBottomOffset = 0f;
            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.PlayIntroIdleAnimation();
            UIManager.Get(UIManager.Instance.PreGameUIScreens(1)).Open(true);

            AsyncOperationExtension.StartCoroutine(ReplayCoroutine());
            result = true;
        }, delay);

        return result;
    }

    IEnumerator ReplayCoroutine()
    { 
        SingletonMonoBehaviour<Actor>.Instance.Animator.SetTrigger(SingletonMonoBehaviour<Actor>.Instance.ResetHash);
        // The state machine replays 0.3 seconds after the reset trigger is set.
        yield return new WaitForSeconds(0.3f);
        GameStateMachine.Instance.Replay();
    }
}
