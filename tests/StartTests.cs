using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void Start_FirstRunOpensFirstLaunchUiAndSavesStarted_RunAfterTheFirstGameGuideOpensTheMap()
	{
		TestScene.StartNewInstall();
		Assert.Equal(UIScreens.FirstLaunchUI, UIManager.Instance.CurrentScreen.ID);
		EngineHost.Quit();

		EngineHost.Reset();
		Assert.Equal(FirstLaunchStates.Started, CustomPlayerPrefs.GetEnumValue("FirstLaunchState", FirstLaunchStates.FistLaunch));
		TestScene.StartOnMap();
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Contains("matched nothing", Program.Command("tap UIManager/MapUI/NoSuchButton"));
		EngineHost.Quit();
	}
}
