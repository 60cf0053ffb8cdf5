using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A run from the map, played from the start: the first gun, the runner, its input, the track and its level objects.
public class RunFromStartTests : IDisposable
{
	public void Dispose()
	{
		AbilityManager.Instance.StopAbilities();
		EngineHost.Quit();
	}

	// a start of a player past the first launch (its guide finished, the first launch complete): the map, and the
	// current node's mission
	static void StartAfterFirstLaunch()
	{
		TestScene.StartOnMap();
	}

	// Challenge on the map, the pre-game screen, then the game screen as the runner sets off
	static Actor Challenge()
	{
		TestScene.Play("frames 5");
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		TestScene.Play("frames 130");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		return Actor.Instance;
	}

	static void RunUntil(Func<bool> done, int frames = 900)
	{
		for (int i = 0; i < frames && !done(); i += 5) TestScene.Play("frames 5");
		Assert.True(done());
	}

	[Fact]
	public void FirstStart_OwnsTheFirstGun_ChallengeRunsWithIt_SpeedingUpOverChunksSpawnedAheadAndDroppedBehind()
	{
		StartAfterFirstLaunch();
		ShootingGun gun = GunViewController.Instance.CurrentWeapon;
		Assert.Equal(GunID.BuddyGun, gun.GunId);
		Assert.Equal(1, gun.Level);
		TestScene.Play("frames 5");
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		ChunkSpawner floor = GameLayerController.Instance.floorChunkSpawner;
		RunUntil(() => floor.SpawnedChunks.Count > 0, 30);
		Chunk first = floor.SpawnedChunks[0];
		Assert.Equal(0f, Actor.Instance.SpeedController.CurrentSpeed);

		TestScene.Play("frames 130");
		float speed = Actor.Instance.SpeedController.CurrentSpeed;
		Assert.True(speed >= Actor.Instance.SpeedController.StartSpeed);
		RunUntil(() => first == null);
		Assert.True(Actor.Instance.SpeedController.CurrentSpeed > speed);
		Assert.True(floor.EndPositionLastSpawnChunk.z > 100f);
		Assert.Equal(DecorLocationType.Lobby, GameLayerController.Instance.CurrentLocationType);
	}

	[Fact]
	public void Running_PicksUpTheCoinsOnItsLane_ATrapInItsWayEndsTheRunInTheSaveMePopup()
	{
		StartAfterFirstLaunch();
		Actor actor = Challenge();
		AnimatedOutfit hat = (AnimatedOutfit)actor.RigController.CurrentRig.Outfits[0];
		Assert.True(hat.View.activeSelf && hat.Animator.enabled);
		RunUntil(() => actor.isFullCollided);
		Assert.Equal(ObstacleHitType.Trap, actor.DeathHitType);
		Assert.False(hat.Animator.enabled);
		Assert.Equal(0f, actor.SpeedController.CurrentSpeed);
		Assert.True(Profile.Instance.CurrentCoins > 0);
		Assert.Equal(0, Profile.Instance.CurrentCoins % CoinTypeControl.ValueByType(CoinType.TypeX1));
		TestScene.Play("frames 120");
		Assert.Equal(UIScreens.SecondChancePopup, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void Swipes_ChangeLaneJumpAndSlide_OnceTheGameScreenShows_AJumpClearsATrap()
	{
		StartAfterFirstLaunch();
		Actor actor = Challenge();
		TestScene.Play("swipe left");
		Assert.Equal(-1, actor.CurrentTrack);
		Assert.Equal(-actor.trackWidth, actor.Position.x, 3);
		int actions = Profile.Instance.ActionsCount;
		TestScene.Play("swipe up");
		TestScene.Play("swipe down");
		Assert.Equal(actions + 2, Profile.Instance.ActionsCount);
		TestScene.Play("swipe right");
		Assert.Equal(0, actor.CurrentTrack);
		Assert.Equal(0f, actor.Position.x, 3);

		// a jump as the lane's first trap comes close clears it
		LevelComponentObstacle trap = LevelComponentObstacle.AllObstacles.Find(o => o is Trap && o.ActualPosition.x == 0f && o.ActualPosition.z > 0f);
		for (int i = 0; i < 300 && trap.ActualPosition.z > 5f; i++) TestScene.Play("frames 1");
		TestScene.Play("swipe up");
		Assert.True(trap.ActualPosition.z < 0f);
		Assert.False(actor.isFullCollided);
	}

	[Fact]
	public void Tap_ShootsTheFirstGun_ItsBulletDestroysTheTrapAhead_AndThePickupBeyondStartsItsPowerUp()
	{
		StartAfterFirstLaunch();
		Actor actor = Challenge();
		ShootingGun gun = GunViewController.Instance.CurrentWeapon;
		int shots = gun.ShotsLeft;
		RunUntil(() => LevelComponentObstacle.AllObstacles.Exists(o => o is Trap && o.ActualPosition.z < 20f), 300);
		TestScene.Play("tap UIManager/TouchButton");
		Assert.Equal(shots - 1, gun.ShotsLeft);
		Assert.Contains(LevelComponentObstacle.AllObstacles, o => o is Trap && o.IsDestroyed);
		Assert.True(MultiplierManager.Instance.CurrentMultiplier > MultiplierManager.Instance.SessionMultiplier);

		List<Ability> powerUps = new List<Ability>(AbilityManager.Instance.GetComponentsInChildren<Ability>());
		RunUntil(() => powerUps.Exists(a => a.IsActived), 300);
		Assert.False(actor.isFullCollided);
	}

	[Fact]
	public void FastTaps_HitACarriageOfTheTrainCrossingFirst_ThenOpenTheChestBehindIt()
	{
		StartAfterFirstLaunch();
		Actor actor = Challenge();
		TestScene.Play("swipe left");
		// a shot at what stands in the lane ahead, until the crossing's chest (Medium1) comes near
		Predicate<LevelComponentObstacle> chest = o => o is TreasureChest && o.ActualPosition.z < 35f;
		for (int i = 0; i < 300 && !LevelComponentObstacle.AllObstacles.Exists(chest); i++)
		{
			bool ahead = LevelComponentObstacle.AllObstacles.Exists(o => !o.IsDestroyed && o.ActualPosition.x == actor.Position.x && o.ActualPosition.z > 0f && o.ActualPosition.z < 20f);
			TestScene.Play(ahead ? "tap UIManager/TouchButton" : "frames 5");
		}
		TreasureChest found = (TreasureChest)LevelComponentObstacle.AllObstacles.Find(chest);
		Assert.Equal(actor.Position.x, found.ActualPosition.x);
		Assert.Contains(LevelComponentObstacle.AllObstacles, o => o is TrainCarriage && o.ActualPosition.z < found.ActualPosition.z);

		TestScene.Play("tap UIManager/TouchButton 4");
		Assert.Contains(LevelComponentObstacle.AllObstacles, o => o is TrainCarriage && TestScene.Get<float>(o, "health") < 100f);
		Assert.False(found.IsDestroyed);
		TestScene.Play("tap UIManager/TouchButton 4");
		Assert.True(found.IsDestroyed);
	}

	[Fact]
	public void RightLane_MeetsTheCubesOfAnEasyChunk_ADeathOnThemEndsInTheCubesDeathScene()
	{
		StartAfterFirstLaunch();
		Actor actor = Challenge();
		TestScene.Play("swipe right");
		RunUntil(() => actor.isFullCollided);
		Assert.Equal(LevelComponentType.Cubes, actor.lastCollided.ComponentType);
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 1200);
		Assert.Equal(ResultSceneType.CubesDeath, BuddyGameOverRenderControl.Instance.GetComponentInChildren<ResultScenes.BaseResultScene>().ResultSceneType);
	}

	// a daily task finished in the run, as its mission counts it
	static void FinishATask()
	{
		Mission task = TaskManager.Instance.taskMissions[0].Missiondata.AttachedMission;
		MissionManager.Instance.LogEvent(task.MissionEventType, task.TargetMaxValue, task.ComponentTypes[0]);
	}

	[Fact]
	public void TaskMessage_HiddenAtTheRunsStart_AFinishedTaskShowsItWithItsTick()
	{
		StartAfterFirstLaunch();
		Challenge();
		Assert.Null(Program.Find("UIManager/GameUI/Messages/Task"));
		FinishATask();
		Assert.NotNull(Program.Find("UIManager/GameUI/Messages/Task/Tick"));
	}

	[Fact]
	public void ASecondChallenge_AfterTheResultScreensTaskRewardWasLeftForTheMap_StartsNoCoroutineOnItsClosedTasks()
	{
		List<string> errors = new List<string>();
		Application.LogCallback log = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
		StartAfterFirstLaunch();
		Application.logMessageReceived += log;
		Challenge();
		FinishATask();
		RunUntil(() => UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI, 1500);
		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		Challenge();
		TestScene.Play("frames 300");
		Application.logMessageReceived -= log;
		Assert.DoesNotContain(errors, e => e.Contains("Coroutine"));
	}

	[Fact]
	public void ATruckAheadInTheRunnersLane_GetsTheTargetLock()
	{
		StartAfterFirstLaunch();
		Challenge();
		Chunk chunk = GameLayerController.Instance.floorChunkSpawner.SpawnedChunks.Find(c => c.CachedTransform.position.z > 0f);
		GameObject truck = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Level/Components/MonsterTruck"), chunk.CachedTransform);
		truck.transform.position = new Vector3(0f, 0f, 10f);
		truck.GetComponent<LevelComponentObstacle>().OnCreateFromPool();
		TestScene.Play("frames 1");
		Assert.Same(truck.transform, TestScene.Get<Transform>(GunViewController.Instance, "targetLock").parent);
	}
}
