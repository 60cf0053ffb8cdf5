using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunObstaclesTests : IDisposable
{
	public void Dispose()
	{
		EndGame();
	}

	static void ClearScreens()
	{
		UIManager.mPreWindowStack.Clear();
		((LinkedList<BaseUI>)typeof(UIManager).GetField("openedUIs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		((Dictionary<UIScreens, BaseUI>)typeof(UIManager).GetField("opendUIMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	public static void EndGame()
	{
		EngineHost.Quit();
		ClearScreens();
		TestScene.Set(new TaskManager(), "instance", null);
	}

	public static Actor Game()
	{
		TestScene.New();
		ClearScreens();
		CustomPlayerPrefs.SetBool("IsTutorialCompleted", true, true);
		Assert.True(Program.Start(900));
		TestScene.NoTaskMissions();
		EngineHost.Build(() =>
		{
			AbilityManager abilities = new GameObject("AbilityManager").AddComponent<AbilityManager>();
			Ability dash = new GameObject("Dash").AddComponent<DashAbility>();
			Ability secondWind = new GameObject("SecondWind").AddComponent<SecondWind>();
			TestScene.Set(dash, "type", AbilityType.Dash);
			TestScene.Set(secondWind, "type", AbilityType.SecondWind);
			dash.transform.parent = secondWind.transform.parent = abilities.transform;
			TestScene.Set(abilities, "allPowerUps", new List<Ability> { dash, secondWind });
		});
		TestScene.Set(GunViewController.Instance, "targetLockAnimator", TestScene.Get<Transform>(GunViewController.Instance, "targetLock").gameObject.AddComponent<Animator>());
		return Actor.Instance;
	}

	static T Obstacle<T>(string name, Vector3 position, ObstacleHitType hitType, Action<T> setup = null) where T : LevelComponentObstacle
	{
		T obstacle = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			obstacle = go.AddComponent<T>();
			TestScene.Set(obstacle, "hitType", hitType);
			if (setup != null) setup(obstacle);
		});
		obstacle.OnCreateFromPool();
		return obstacle;
	}

	static void Views(Trap trap, GameObject original, GameObject fatality)
	{
		TestScene.Set(trap, "originalView", original);
		TestScene.Set(trap, "fatalityView", fatality);
	}

	static Collider Buddy(float x)
	{
		GameObject buddy = new GameObject("BuddyCollider");
		buddy.transform.position = new Vector3(x, 0f, 0f);
		return buddy.AddComponent<BoxCollider>();
	}

	[Fact]
	public void Trap_OnlyAreaBulletsDealTheirFullDamage()
	{
		Game();
		Trap trap = Obstacle<Trap>("Trap", new Vector3(0f, 0f, 20f), ObstacleHitType.Pedestrian, t => Views(t, new GameObject("Original"), new GameObject("Fatality")));
		trap.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 10f, 100f, Vector3.zero, Vector3.zero, false, 0f, false, false));
		Assert.False(trap.IsDestroyed);
		trap.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 10f, 90f, Vector3.zero, Vector3.zero, true, 2f, false, false));
		Assert.True(trap.IsDestroyed);
		Assert.True(trap.IsHidden);
		Assert.False(trap.gameObject.activeSelf);
	}

	[Fact]
	public void TreasureChest_CoinsScaleWithTheOutfitOncePerUse_BulletOrDashBreaksItIntoCoinsAndAPowerUpRequest()
	{
		Game();
		Coin.AllCoins.Clear();
		GameObject coin = new GameObject("Coin");
		coin.SetActive(false);
		coin.AddComponent<Coin>().anim = new GameObject("CoinAnim").AddComponent<Animation>();
		PoolManager.Instance.PoolForObject(coin);
		HeroOutfit outfit = OutfitViewController.Instance.CurrentOutfit;
		outfit.IsTreasureChestCoinsMultiplierEnabled = true;
		outfit.TreasureChestCoinsMultiplier = 0.5f;
		TreasureChest chest = Obstacle<TreasureChest>("TreasureChest", new Vector3(0f, 0f, 20f), ObstacleHitType.TreasureChest, c =>
		{
			TestScene.Set(c, "spawnCoinsAfterDestroyAmount", 4);
			TestScene.Set(c, "spawnBonusAfterBulletDestroy", true);
			FatalityView view = c.gameObject.AddComponent<FatalityView>();
			TestScene.Set(view, "originalView", new GameObject("Original"));
			TestScene.Set(view, "fatalityView", new GameObject("Fatality"));
		});
		UnityEngine.Object.FindObjectOfType<PowerUpLinkManager>().enabled = false;
		List<IPowerUpLink> requests = new List<IPowerUpLink>();
		Action<IPowerUpLink> request = requests.Add;
		TreasureChest.OnPowerUpCanBeSpawned += request;
		try
		{
			chest.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 60f, 60f, Vector3.zero, Vector3.zero, false, 0f, false, false));
			Assert.Empty(Coin.AllCoins);
			Assert.Empty(requests);
			chest.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 60f, 60f, Vector3.zero, Vector3.zero, false, 0f, false, false));
			Assert.Equal(6, Coin.AllCoins.FindAll(c => c.IsMagnetize).Count);
			Assert.Equal(new IPowerUpLink[] { chest }, requests);
			Assert.Same(chest.transform, chest.TransformToSpawn);

			chest.OnReturnToPool();
			chest.OnCreateFromPool();
			Coin.AllCoins.Clear();
			chest.ProcessDashCollision();
			Assert.True(chest.IsDestroyed);
			Assert.Equal(6, Coin.AllCoins.Count);
			Assert.Equal(2, requests.Count);
		}
		finally
		{
			TreasureChest.OnPowerUpCanBeSpawned -= request;
		}
	}

	[Fact]
	public void Train_WaitsOnItsSideUntilTheBuddyIsNear_ThenCrossesInTimeWithSmokeOnTheRoad_AShotCarriageAndTheOnesBehindItRollBack()
	{
		Actor actor = Game();
		TrainHolder train = null;
		TrainCarriage[] carriages = new TrainCarriage[3];
		ParticleSystem smoke = null;
		EngineHost.Build(() =>
		{
			train = new GameObject("Train").AddComponent<TrainHolder>();
			train.transform.position = new Vector3(0f, 0f, 40f);
			Transform root = new GameObject("TrainRoot").transform;
			root.SetParent(train.transform, false);
			for (int i = 0; i < carriages.Length; i++)
			{
				carriages[i] = new GameObject("Carriage" + i).AddComponent<TrainCarriage>();
				carriages[i].gameObject.AddComponent<Rigidbody>();
				carriages[i].transform.SetParent(root, false);
				carriages[i].transform.localPosition = new Vector3(0f, 0f, i * 10f);
				TestScene.Set(carriages[i], "holder", train);
			}
			smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
			TestScene.Set(train, "carriages", new List<TrainCarriage>(carriages));
			TestScene.Set(train, "trainRoot", root);
			TestScene.Set(train, "smoke", smoke);
			TestScene.Set(train, "trainInitialPosition", 12f);
			TestScene.Set(train, "startDistance", 30f);
			TestScene.Set(train, "carriagesSpeedCoof", 1f);
			TestScene.Set(actor, "speedController", actor.gameObject.AddComponent<ActorSpeedController>());
		});
		TestScene.Set(actor.SpeedController, "headStartSpeed", 30f);
		actor.SpeedController.IsHeadStartEnabled = true;
		train.OnCreateFromPool();
		foreach (TrainCarriage carriage in carriages) carriage.OnCreateFromPool();
		float side = Mathf.Sign(carriages[0].transform.position.x);
		Assert.Equal(12f, Mathf.Abs(carriages[0].transform.position.x));
		Assert.Equal(12f, Mathf.Abs(carriages[2].transform.position.x));
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;

		EngineHost.RunFrames(10);
		Assert.Equal(12f * side, carriages[0].transform.position.x);
		Assert.False(smoke.isPlaying);

		train.transform.position = new Vector3(0f, 0f, 25f);
		EngineHost.RunFrames(15);
		Assert.True(train.IsSpeedSet);
		Assert.Same(GameLayerController.Instance.floorChunkSpawner.transform, carriages[0].transform.parent);
		Assert.InRange(carriages[0].transform.position.x * side, 5.5f, 6.5f);
		Assert.False(smoke.isPlaying);
		EngineHost.RunFrames(15);
		Assert.InRange(carriages[0].transform.position.x, -0.5f, 0.5f);
		Assert.True(smoke.isPlaying);

		carriages[1].ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 100f, 100f, Vector3.zero, Vector3.zero, false, 0f, false, false));
		Assert.True(train.IsShooted);
		Assert.Equal(12f, carriages[0].CurrentSpeed, 3);
		Assert.Equal(-3f, carriages[1].CurrentSpeed, 3);
		Assert.Equal(-3f, carriages[2].CurrentSpeed, 3);
	}

	[Fact]
	public void Helicopter_StartsWhenTheBuddyIsNear_FliesInAtRunScaledSpeedDescendingAndTiltingOnHisLane_StopsShortOfHim()
	{
		Actor actor = Game();
		Transform moving = null, rotating = null;
		Helicopter helicopter = Obstacle<Helicopter>("Helicopter", new Vector3(0f, 0f, 60f), ObstacleHitType.Pedestrian, h =>
		{
			moving = new GameObject("MovingPart").transform;
			moving.SetParent(h.transform, false);
			moving.gameObject.AddComponent<Rigidbody>();
			rotating = new GameObject("Rotor").transform;
			rotating.SetParent(moving, false);
			TestScene.Set(h, "movingPart", moving);
			TestScene.Set(h, "rotatingPart", rotating);
			TestScene.Set(h, "strafeY", AnimationCurve.Linear(0f, 6f, 1f, 1f));
			TestScene.Set(h, "rotateX", AnimationCurve.Linear(0f, 0f, 0.5f, 20f));
			TestScene.Set(h, "rotateZ", AnimationCurve.Linear(0f, 0f, 0.5f, 0f));
			TestScene.Set(h, "sameLineRotateZ", AnimationCurve.Linear(0f, 0f, 0.5f, 15f));
			TestScene.Set(h, "animatedShadow", new GameObject("Shadow").AddComponent<Shadow>());
			TestScene.Set(actor, "speedController", actor.gameObject.AddComponent<ActorSpeedController>());
		});
		TestScene.Set(actor.SpeedController, "headStartSpeed", 30f);
		actor.SpeedController.IsHeadStartEnabled = true;
		helicopter.OnCreateFromPool();
		Assert.Equal(new Vector3(0f, 6f, 90f), moving.position);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(5);
		Assert.False(helicopter.IsRunning);

		helicopter.transform.position = new Vector3(0f, 0f, 25f);
		EngineHost.RunFrames(15);
		Assert.True(helicopter.IsRunning);
		Assert.Same(GameLayerController.Instance.floorChunkSpawner.transform, moving.parent);
		Assert.InRange(moving.position.z, 24f, 29f);
		Assert.InRange(moving.position.y, 1f, 5.9f);
		EngineHost.RunFrames(30);
		float stop = moving.position.z;
		Assert.InRange(stop, 3f, 5f);
		Assert.Equal(20f, rotating.eulerAngles.x, 2);
		Assert.Equal(15f, rotating.eulerAngles.z, 2);
		EngineHost.RunFrames(10);
		Assert.Equal(stop, moving.position.z);

		helicopter.OnReturnToPool();
		Assert.Same(helicopter.transform, moving.parent);
	}
}
