/*
 * Dialog popup whose exit button stops all sounds and ends an active tutorial, then branches on
 * first-launch state: it either returns to the menu or saves the decor chunk path and stops
 * abilities, and it always hides the screenshot view and itself.
 */
#define ALL_IN_ONE

using UnityEngine; 

public class GUIExitToMapPopup : GUIDialogPopup
{
	/// <summary>
	/// The exit button.
	/// </summary>
	[SerializeField]
	private tk2dUIItem exitButton;

	public static event System.Action OnLeavingTutorialAfterComplete;

	#region MonoBehaviour

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable()
	{
		exitButton.OnClick += ExitButtonClicked;
		base.OnEnable();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	protected override void OnDisable()
	{
		exitButton.OnClick -= ExitButtonClicked;
		base.OnDisable();
	}
	#endregion

	#region Event handlers
	private void ExitButtonClicked()
	{
		// Stop sounds of the mole.
		SoundsManager.StopAllSounds(0.3f);

		if (TutorialManager.Instance.IsActive)
		{
			TutorialManager.Instance.IsActive = false;
		}

		// States below FistLaunch go straight to the menu; at FistLaunch or later this handler
		// never calls Menu.
		if (Profile.Instance.FirstLaunchState < FirstLaunchStates.FistLaunch)
		{
			GameStateMachine.Instance.Menu();
		}
		else
		{
			// First launch state
			BuddyGameOverRenderControl.Instance.ChunksScroller.SaveLastDecorChunkPath();
			AbilityManager.Instance.StopAbilities(AbilityType.None);
			// Raised only in the MissionComplete state, and only when a listener is subscribed.
			if (Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete && OnLeavingTutorialAfterComplete != null)
			{
				OnLeavingTutorialAfterComplete();
			}
		}

		ScreenShotManager.Instance.Hide();
		Hide();
	}
	#endregion
}
