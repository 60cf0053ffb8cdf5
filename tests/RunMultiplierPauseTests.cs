using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunMultiplierPauseTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static Trap Obstacle(float z)
	{
		Trap trap = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Trap");
			go.transform.position = new Vector3(0f, 0f, z);
			go.AddComponent<BoxCollider>();
			trap = go.AddComponent<Trap>();
			TestScene.Set(trap, "originalView", new GameObject("Original"));
			TestScene.Set(trap, "fatalityView", new GameObject("Fatality"));
		});
		trap.OnCreateFromPool();
		return trap;
	}

	[Fact]
	public void Multiplier_SessionIsWeaponPlusBoosters_DestroyedObstacleAddsN_DecaysBackOnlyWithAnObstacleAhead()
	{
		RunObstaclesTests.Game();
		MultiplierManager multiplier = null;
		EngineHost.Build(() =>
		{
			multiplier = new GameObject("MultiplierManager").AddComponent<MultiplierManager>();
			TestScene.Set(multiplier, "maxMultiplier", 30);
			TestScene.Set(multiplier, "destroyObstacleMultiplier", 2);
			TestScene.Set(multiplier, "timeToDecreaseMultiplier", 1f);
		});
		int changes = 0;
		Action changed = () => changes++;
		MultiplierManager.OnCurrentMultiplierChanged += changed;
		BoosterShopItem baseBooster = BoosterManager.Instance.GetBoosterByType(BoosterType.BaseMultiplier);
		BoosterShopItem quick = BoosterManager.Instance.GetBoosterByType(BoosterType.BonusMultiplier);
		baseBooster.BoosterLevel = 1;
		int session = 3 + baseBooster.CurrentBoostValue + quick.CurrentBoostValue;

		multiplier.CurrentWeaponMultiplier = 3;
		multiplier.InitMultiplierInit();
		Assert.Equal(1, multiplier.SessionMultiplier);
		quick.IsBoosterActivated = true;
		((Action)typeof(Actor).GetField("RunStartedEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
		Assert.Equal(session, multiplier.SessionMultiplier);
		Assert.Equal(session, multiplier.CurrentMultiplier);
		Assert.Equal(0, multiplier.Combo);
		Assert.True(changes > 0);

		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		Trap far = Obstacle(1000f);
		far.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 10f, 100f, Vector3.zero, Vector3.zero, true, 2f, false, false));
		Obstacle(2000f).ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 10f, 100f, Vector3.zero, Vector3.zero, true, 2f, false, false));
		Assert.Equal(session + 4, multiplier.CurrentMultiplier);
		Assert.Equal(4, multiplier.Combo);
		Assert.Equal(session + 4, Profile.Instance.CurrentMaxMultiplier);
		EngineHost.RunFrames(90);
		Assert.Equal(session + 4, multiplier.CurrentMultiplier);

		Obstacle(0f);
		EngineHost.RunFrames(15);
		Assert.Equal(session + 4, multiplier.CurrentMultiplier);
		Assert.InRange(multiplier.MultiplierDecreasingProgress, 0.01f, 0.99f);
		EngineHost.RunFrames(20);
		Assert.Equal(session, multiplier.CurrentMultiplier);
		Assert.Equal(session + 4, Profile.Instance.CurrentMaxMultiplier);
		MultiplierManager.OnCurrentMultiplierChanged -= changed;
	}
}
