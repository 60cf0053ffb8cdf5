using System;

public class GameUI : BaseUI
{
	public static event Action OnShown;

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		if (Profile.Instance.FirstLaunchState == FirstLaunchStates.FullyComplete)
		{
			UIManager.Get(UIManager.Instance.PauseScreens()).GetComponentInChildren<PauseTask>(true).InitTask();
		}
		if (OnShown != null)
		{
			OnShown();
		}
	}

	public override void UpdateUI()
	{
	}
}
