using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArGameFromStartTests
{
	static string Label(string path)
	{
		return Program.Find("ARGame/UI/" + path).GetComponent<Text>().text;
	}

	// a round begun by shooting the play target, one prop shot, and the round played out
	static void PlayRound()
	{
		TestScene.Play("tap ARGame/UI/RunUI/ShootButton");
		TestScene.Play("tap ARGame/UI/RunUI/ShootButton");
		TestScene.Play("frames 600");
	}

	[Fact]
	public void ArGame_FromTheMap_ShotPropsScoreByKind_PauseHolds_LostHpEndsTheRound()
	{
		TestScene.StartOnMap();
		TestScene.Play("tap UIManager/ARGameButton");
		Assert.False(UIManager.Instance.UICamera.enabled);
		Assert.NotNull(Program.Find("ARGame/UI/HelpUI"));
		TestScene.Play("tap ARGame/UI/HelpUI/CloseButton");
		Assert.Equal(ARGameController.ARGameState.Menu, ARGameController.Instance.arGameState);

		TestScene.Play("tap ARGame/UI/RunUI/ShootButton");
		Assert.Equal(ARGameController.ARGameState.Run, ARGameController.Instance.arGameState);
		PropsBase prop = LaunchController.Instance.propsParent.GetComponentInChildren<PropsBase>();
		Assert.Contains(prop.transform.position, new[] { "LaunchLeft", "LaunchUp", "LaunchRight" }.Select(p => Program.Find("ARGame/Props/" + p).transform.position));
		TestScene.Play("tap ARGame/UI/RunUI/ShootButton");
		Assert.Equal("1", Label("RunUI/" + prop.propsTyps));
		Assert.Equal(TestScene.Get<int>(prop, "score").ToString(), Label("RunUI/Score"));

		TestScene.Play("tap ARGame/UI/RunUI/PauseButton");
		int hp = ARGameController.Instance.HP;
		TestScene.Play("frames 300");
		Assert.Equal(ARGameController.ARGameState.Pause, ARGameController.Instance.arGameState);
		Assert.Equal(hp, ARGameController.Instance.HP);
		TestScene.Play("tap ARGame/UI/PauseUI/ContinueButton");
		TestScene.Play("frames 600");
		Assert.Equal(0, ARGameController.Instance.HP);
		Assert.Equal(ARGameController.ARGameState.Over, ARGameController.Instance.arGameState);
		Assert.Equal(Label("RunUI/Score"), Label("OverUI/Score"));
		Assert.EndsWith("> 100%</Color>", Label("OverUI/HitRate"));
	}

	[Fact]
	public void ArGame_LeavesTheMap_BackClosesTheHelpThenPausesTheRound_BackAgainLeadsToTheMap_QuittingInItLogsNoError()
	{
		TestScene.StartOnMap();
		TestScene.Play("tap UIManager/ARGameButton");
		Assert.False(UIManager.Get(UIScreens.MapUI).IsShow);
		TestScene.Play("key Escape");
		Assert.Null(Program.Find("ARGame/UI/HelpUI"));
		TestScene.Play("tap ARGame/UI/RunUI/ShootButton");
		TestScene.Play("key Escape");
		Assert.Equal(ARGameController.ARGameState.Pause, ARGameController.Instance.arGameState);
		TestScene.Play("key Escape");
		Assert.False(EngineHost.HasQuit);
		Assert.True(UIManager.Get(UIScreens.MapUI).IsShow);
		Assert.Null(Program.Find("ARGame"));

		TestScene.Play("tap UIManager/ARGameButton");
		List<LogType> logged = new List<LogType>();
		Application.LogCallback log = (message, stack, type) => logged.Add(type);
		Application.logMessageReceived += log;
		EngineHost.Quit();
		Application.logMessageReceived -= log;
		Assert.DoesNotContain(LogType.Exception, logged);
	}

	[Fact]
	public void ArGame_AchievementsCountRoundsAndShotsAcrossStarts_GotoMapLeavesIt()
	{
		TestScene.StartOnMap();
		TestScene.Play("tap UIManager/ARGameButton");
		TestScene.Play("tap ARGame/UI/HelpUI/CloseButton");
		PlayRound();
		TestScene.Play("tap ARGame/UI/OverUI/GotoMapButton");
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
		Assert.True(UIManager.Instance.UICamera.enabled);
		Assert.Null(Program.Find("ARGame"));

		TestScene.Restart();
		TestScene.Play("tap UIManager/ARGameButton");
		Assert.Null(Program.Find("ARGame/UI/HelpUI"));
		PlayRound();
		TestScene.Play("tap ARGame/UI/OverUI/AchievementButton");
		Dictionary<string, string> progress = new Dictionary<string, string>();
		foreach (AchievementsItem item in Program.Find("ARGame/UI/AchievementsUI/Content").GetComponentsInChildren<AchievementsItem>())
			progress[item.transform.Find("Title").GetComponent<Text>().text] = item.transform.Find("Progress").GetComponent<Text>().text;
		Assert.Equal("Complete", progress["First round"]);
		Assert.Equal("2/10 in progress", progress["Regular"]);
		Assert.Equal(2, PlayerPrefs.GetInt("ARGame-ShootFrisbee") + PlayerPrefs.GetInt("ARGame-ShootOilDrum") + PlayerPrefs.GetInt("ARGame-ShootHelicopter"));
	}
}
