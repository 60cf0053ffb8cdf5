/*
 * Front screen with a play button and a test-popup button. Play runs StartRun and then closes the
 * screen whatever StartRun did. StartRun does nothing while a run is in progress, or when the
 * current weapon is neither bought nor in offer mode. With too little energy it logs this and
 * shows the energy popup. Otherwise it logs the play, deducts the play cost, and restarts the game
 * after the button animation.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


public class FrontUI : BaseUI
{
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button dialogPopup;

    static Action abu;

    // Use this for initialization
    private void Start()
    {
        // The handlers are assigned rather than added, so each replaces any earlier onClick on
        // these objects.
        UIEventListener.Get(this.playButton.gameObject).onClick = OnPlayButtonClick;
        UIEventListener.Get(this.dialogPopup.gameObject).onClick = OnDialogPopupClick;
    }

    private void OnPlayButtonClick(GameObject go)
    {

        Debug.Log("Open OnPlayButtonClick");
        StartRun();
        Close();
    }

    private void StartRun()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            return;
        }
        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsBought || SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsOfferMode)
        {
            if (SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount < SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay)
            {
                if (UIManager.Instance.CurrentScreen != null)
                {
                    DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY);
                }
                UIManager.Instance.ShowEnergyAlertPopup();
            }
            else
            {
                if (UIManager.Instance.CurrentScreen != null)
                    DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY));

                DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID));
                DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));

                // Energy is deducted immediately, before the delayed restart runs.
                SingletonMonoBehaviour<EnergyManager>.Instance.SubEnergyAmount(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmountForPlay);

                // The delay is the length returned by playAnimation, or 0 when there is no
                // animated button, so the restart and the video ad request wait for the animation.
                float delay = 0f;

                GUIButtonTextWithObject button = GetComponentInChildren<GUIButtonTextWithObject>();

                if (button != null)
                {
                    delay = button.playAnimation();
                }

                SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
                {
                    GameStateMachine.Instance.Restart();
                    SingletonMonoBehaviour<FyberManager>.Instance.RequestVideoAd();
                }, delay);
            }
        }
        
    }

    private void OnDialogPopupClick(GameObject go)
    {
        UIManager.Get(UIScreens.TestPopup).Open(false);
    }

    public override void Open(bool isClosePreScreen)
    {     
        base.Open(isClosePreScreen);

    }

    public override void Close()
    {
        base.Close();
    }

    public override void UpdateUI()
    {

    }
}
