using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FirstLaunchTutorialTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	// the scene's coin and decor spawners, which a tutorial start clears
	static void Spawners()
	{
		GameLayerController layers = GameLayerController.Instance;
		EngineHost.Build(() =>
		{
			layers.coinChunkSpawner = new GameObject("CoinChunkSpawner").AddComponent<ChunkSpawner>();
			layers.decorChunkSpawner = new GameObject("DecorChunkSpawner").AddComponent<DecorChunkSpawner>();
			layers.coinChunkSpawner.transform.parent = layers.decorChunkSpawner.transform.parent = layers.transform;
		});
	}

	static Mission FirstLaunchMission()
	{
		string logic = "\"{\"\"eventType\"\":\"\"Collect\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[10,20,30],\"\"ct\"\":[],\"\"dct\"\":[],\"\"de\"\":[],\"\"c\"\":{}}\"\n";
		TestScene.Set(TextParserManager.Instance, "missionLogicData", new TextAsset("mission_tutorial," + logic));
		Mission mission = null;
		EngineHost.Build(() =>
		{
			GameObject node = new GameObject("FirstLaunchNode");
			node.AddComponent<MissionDataContainer>();
			mission = node.AddComponent<Mission>();
			TestScene.Set(mission, "description", "mission_tutorial");
			node.SetActive(false);
		});
		TestScene.Set(MissionManager.Instance, "firstLaunchNode", mission.transform);
		return mission;
	}

	[Fact]
	public void FirstLaunch_LoadGivesTheFirstLaunchMissionAndShowsTheLogo_StartTutorialTurnsGyroOffAndRunsTheTutorial()
	{
		RunObstaclesTests.Game();
		Spawners();
		Mission mission = FirstLaunchMission();
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FistLaunch;
		GUIFirstLaunchControl control = null;
		EngineHost.Build(() => control = new GameObject("GUIFirstLaunchControl").AddComponent<GUIFirstLaunchControl>());
		new GameObject("TutorialManager").AddComponent<TutorialManager>();
		bool started = false;
		TutorialManager.OnTutorialStarted += () => started = true;
		EngineHost.RunFrames(1);
		Assert.Same(mission, MissionManager.Instance.CurrentMission);
		Assert.True(mission.gameObject.activeSelf);
		Assert.True(SuperRunLogo.Instance.GetComponent<MeshRenderer>().enabled);

		ThirdPersonCameraControl.Instance.GyroControl.IsGyroActive = true;
		control.StartTutorial();
		Assert.False(ThirdPersonCameraControl.Instance.GyroControl.IsGyroActive);
		Assert.True(TutorialManager.Instance.IsActive);
		Assert.True(started);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
	}

	[Fact]
	public void FirstLaunch_DoneFlowLeavesTheMissionAlone()
	{
		RunObstaclesTests.Game();
		Mission mission = FirstLaunchMission();
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
		Mission before = MissionManager.Instance.CurrentMission;
		new GameObject("GUIFirstLaunchControl").AddComponent<GUIFirstLaunchControl>().OnLoad();
		Assert.Same(before, MissionManager.Instance.CurrentMission);
		Assert.False(mission.gameObject.activeSelf);
	}

	[Fact]
	public void Tutorial_ActiveRunTakesUnlimitedHalfHitsWithoutGuns_CompletionGivesNodeOneThreeStarsAndTheStartBonusOnce()
	{
		Actor actor = RunObstaclesTests.Game();
		Spawners();
		TestScene.Set(actor.SpeedController, "speedCurve", new AnimationCurve(new Keyframe(0f, 10f), new Keyframe(60f, 20f)));
		TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
		tutorial.IsActive = true;
		Assert.Equal(int.MaxValue, TestScene.Get<int>(actor, "maxHalfHitsAmount"));
		((Action)typeof(Actor).GetField("RunStartedEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
		Assert.False(GunViewController.Instance.IsActive);
		Assert.True(actor.SpeedController.IsTutorialEnabled);

		Action complete = (Action)typeof(TutorialLocomotionAction).GetField("OnTutorialCompleted", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		complete();
		Assert.False(tutorial.IsActive);
		Assert.Equal(FirstLaunchStates.MissionComplete, Profile.Instance.FirstLaunchState);
		Assert.True(Profile.Instance.IsTutorialCompleted);
		Assert.Equal(MissionManager.STARS_PER_NODE, MissionManager.Instance.GetNodeCompletedStars(1));
		Assert.True(TutorialManager.IsStartBonusesGiven);
		Assert.True(GunViewController.Instance.IsActive);
		Assert.False(actor.SpeedController.IsTutorialEnabled);
		Assert.NotEqual(int.MaxValue, TestScene.Get<int>(actor, "maxHalfHitsAmount"));
	}
}
