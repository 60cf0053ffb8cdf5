using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ExitToMapAndHighObstacleTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void ExitToMap_ClickAfterTheTutorialMissionStopsTheTutorialTellsTheTutorialSpawnerAndHidesThePopup()
	{
		Game();
		Profile.Instance.FirstLaunchState = FirstLaunchStates.MissionComplete;
		TestScene.Set(TutorialManager.Instance, "isActive", true);
		GUIExitToMapPopup popup = null;
		tk2dUIItem exit = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("ExitToMapPopup");
			go.SetActive(false);
			exit = new GameObject("Exit").AddComponent<tk2dUIItem>();
			popup = go.AddComponent<GUIExitToMapPopup>();
			TestScene.Set(popup, "exitButton", exit);
			if (GameLayerController.Instance.decorChunkSpawner == null) GameLayerController.Instance.decorChunkSpawner = new GameObject("DecorChunkSpawner").AddComponent<DecorChunkSpawner>();
			TestScene.Set(BuddyGameOverRenderControl.Instance, "chunksScroller", new GameObject("DecorScroller").AddComponent<DecorChunksScroller>());
			go.SetActive(true);
		});
		int left = 0;
		Action leave = () => left++;
		GUIExitToMapPopup.OnLeavingTutorialAfterComplete += leave;
		try
		{
			exit.SimulateClick();
			EngineHost.RunFrames(30);
		}
		finally
		{
			GUIExitToMapPopup.OnLeavingTutorialAfterComplete -= leave;
		}
		Assert.Equal(1, left);
		Assert.False(TutorialManager.Instance.IsActive);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void HighObstacle_TakesItsLookHitTypeAndMissionKeyFromTheLocationData_FullHitKillsTheBuddy_HidingPoolsIt()
	{
		Actor actor = Game();
		GameObject jointView = new GameObject("JointView"), lobbyView = new GameObject("LobbyView");
		LevelComponentsLocationData data = ScriptableObject.CreateInstance<LevelComponentsLocationData>();
		LowObstacleLocationData joint = new LowObstacleLocationData(), lobby = new LowObstacleLocationData();
		TestScene.Set(joint, "locationType", DecorLocationType.Joint);
		TestScene.Set(joint, "hitType", ObstacleHitType.Pedestrian);
		TestScene.Set(joint, "missionEventKey", MissionEventKey.AirStrike);
		TestScene.Set(lobby, "locationType", DecorLocationType.Lobby);
		TestScene.Set(data, "lowObstaclesData", new[] { joint, lobby });
		TestScene.Set(LevelComponentsDataManager.Instance, "locations", data);
		HighObstacle obstacle = null;
		EngineHost.Build(() =>
		{
			if (GameLayerController.Instance.decorChunkSpawner == null) GameLayerController.Instance.decorChunkSpawner = new GameObject("DecorChunkSpawner").AddComponent<DecorChunkSpawner>();
			GameObject go = new GameObject("HighObstacle");
			go.transform.position = new Vector3(0f, 0f, 20f);
			go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			obstacle = go.AddComponent<HighObstacle>();
			obstacle.ComponentType = LevelComponentType.BuzzSawLow;
			LevelComponentLocationView view = new GameObject("LocationView").AddComponent<LevelComponentLocationView>();
			view.transform.SetParent(go.transform, false);
			TestScene.Set(view, "views", new List<LevelComponentLocationView.LocationViewPair>
			{
				new LevelComponentLocationView.LocationViewPair { key = DecorLocationType.Joint, value = jointView },
				new LevelComponentLocationView.LocationViewPair { key = DecorLocationType.Lobby, value = lobbyView }
			});
		});
		obstacle.OnCreateFromPool();
		obstacle.UpdateView();
		Assert.Equal(DecorLocationType.Joint, obstacle.CurrentLocationType);
		Assert.True(jointView.activeSelf);
		Assert.False(lobbyView.activeSelf);
		Assert.Equal(ObstacleHitType.Pedestrian, obstacle.HitType);
		Assert.Equal(MissionEventKey.AirStrike, obstacle.MissionKey);

		GameObject buddy = new GameObject("BuddyCollider");
		obstacle.OnTriggerEntered(null, buddy.AddComponent<BoxCollider>());
		Assert.True(TestScene.Get<bool>(actor, "isFullCollided"));
		Assert.Equal(ObstacleHitType.Pedestrian, actor.DeathHitType);

		obstacle.IsHidden = true;
		Assert.False(obstacle.gameObject.activeSelf);
	}

	static Actor Game()
	{
		return RunObstaclesTests.Game();
	}
}
