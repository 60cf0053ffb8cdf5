/*
 * Confirms leaving a run. Exit closes the popup, stops sounds, turns off an active tutorial and
 * closes the game screen if it is shown, then sends the player on. A player whose first-launch
 * state is before Story1Complete returns to the first-launch screen and the menu state. Anyone
 * else has the decor chunk path saved and abilities stopped, then gets the game-over screen with
 * IsGameOver set; OnLeavingTutorialAfterComplete is raised when the state is MissionComplete. The
 * screenshot overlay is hidden on both paths.
 */
using System;
using UnityEngine;

public class ExitToMapPopup : BaseUI
{
    [SerializeField]
    private GameObject exitButton;
    [SerializeField]
    private GameObject closeButton;

    public static event System.Action OnLeavingTutorialAfterComplete;

    protected void Start()
    {
		UIEventListener.Get(closeButton).onClick += CloseButtonClicked;
    	UIEventListener.Get(exitButton).onClick += ExitButtonClicked;
    }

    private void ExitButtonClicked(GameObject go)
    {
        CloseAndNoOpenPreWind(true);

        SoundsManager.StopAllSounds(0.3f);
        // The popup has already closed at this point, so the log is recorded against whatever
        // screen became current after that close.
        DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "ExitToMap-Exit");
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.IsActive = false;
        }

        GameUI gameUi = UIManager.GetByOpen(UIScreens.GameUI) as GameUI;
        if (gameUi != null && gameUi.IsShow)
        {
            gameUi.CloseAndNoOpenPreWind(false);
        }

        // This relies on the declared order of FirstLaunchStates: any state whose value is below
        // Story1Complete takes this branch.
        if (Profile.Instance.FirstLaunchState < FirstLaunchStates.Story1Complete)
        {
            UIManager.Get(UIScreens.FirstLaunchUI).Open(true);
            GameStateMachine.Instance.Menu();
        }
        else
        {
            BuddyGameOverRenderControl.Instance.ChunksScroller.SaveLastDecorChunkPath();

            SingletonMonoBehaviour<AbilityManager>.Instance.StopAbilities(AbilityType.None);

            // The null check keeps the event from being raised when nothing has subscribed to it.
            if (Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete && OnLeavingTutorialAfterComplete != null)
            {
                OnLeavingTutorialAfterComplete();
            }

            GameOverUI gameOver = UIManager.Get(UIScreens.GameOverUI) as GameOverUI;
            gameOver.IsGameOver = true;
            gameOver.Open(true);
        }

        // Runs on both branches, after the next screen has been opened.
        SingletonMonoBehaviour<ScreenShotManager>.Instance.Hide();
    }
    
    #region Implementation of BaseUI

    public override void UpdateUI()
    {
		
    }

    

    #endregion
	public void CloseButtonClicked(GameObject obj = null)
	{
		CloseAndNoOpenPreWind(true);
	}

}
