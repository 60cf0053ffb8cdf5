using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void Start_FirstRunOpensFirstLaunchUiAndSavesStarted_RunAfterTheFirstGameGuideOpensTheMap()
	{
		TestScene.New();
		Assert.True(Program.Start(900));
		Assert.Equal(UIScreens.FirstLaunchUI, UIManager.Instance.CurrentScreen.ID);
		EngineHost.Quit();

		EngineHost.Reset();
		Assert.Equal(FirstLaunchStates.Started, CustomPlayerPrefs.GetEnumValue("FirstLaunchState", FirstLaunchStates.FistLaunch));
		GuideManager.Instance.SetFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID);
		EngineHost.Reset();
		Assert.True(Program.Start(900));
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
		EngineHost.Quit();
	}
}
