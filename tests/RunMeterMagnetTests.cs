using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunMeterMagnetTests : System.IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static T Ability<T>(AbilityType type) where T : Ability
	{
		T ability = null;
		EngineHost.Build(() =>
		{
			ability = new GameObject(type.ToString()).AddComponent<T>();
			TestScene.Set(ability, "type", type);
			ability.transform.parent = AbilityManager.Instance.transform;
			TestScene.Get<List<Ability>>(AbilityManager.Instance, "allPowerUps").Add(ability);
		});
		return ability;
	}

	[Fact]
	public void MayhemMeter_FillsFromPoints_FullStartsTheDash_IgnoredDuringIt_StopRaisesTheNextThresholdUntilReset()
	{
		Actor actor = RunObstaclesTests.Game();
		Ability<SuperGunAbility>(AbilityType.SuperGun);
		FirstLaunchSpawner.IsFirstLaunchFlowCompleted = true;
		DashAbility dash = AbilityManager.Instance.DashAbility;
		TestScene.Set(dash, "duration", new[] { 10f });
		foreach (string fx in new[] { "dashIdleFx", "dashStartFx", "dashDestroyFx", "dashDestroyFxEnd" }) TestScene.Set(dash, fx, new GameObject(fx));
		TestScene.Set(dash, "sensorPosition", 4f);
		if (actor.rootColliders == null) actor.rootColliders = new GameObject("RootColliders").transform;
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		MayhemMeterManager meter = null;
		EngineHost.Build(() => meter = new GameObject("MayhemMeterManager").AddComponent<MayhemMeterManager>());
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(1);
		Assert.Equal(1850f, meter.CurrentRunRageValue);

		meter.AddMayhemPoints(925f);
		EngineHost.RunFrames(1);
		Assert.Equal(0.5f, meter.MayhemProgress, 3);
		Assert.False(AbilityManager.Instance.DashAbility.IsActived);
		meter.AddMayhemPoints(925f);
		EngineHost.RunFrames(1);
		Assert.True(meter.IsMayhemStarted);
		Assert.True(dash.IsActived);
		Assert.Equal(1, Profile.Instance.SuperCrashCount);
		Assert.Equal(4f, actor.rootColliders.localPosition.z);
		meter.AddMayhemPoints(500f);
		Assert.Equal(1f, meter.MayhemProgress, 3);

		meter.StopMayhem();
		Assert.False(meter.IsMayhemStarted);
		Assert.False(AbilityManager.Instance.DashAbility.IsActived);
		Assert.Equal(1850f * 1.4f, meter.CurrentRunRageValue, 2);
		for (int i = 0; i < 5; i++)
		{
			meter.StartMayhemTest();
			EngineHost.RunFrames(1);
			meter.StopMayhem();
		}
		Assert.Equal(1850f * Mathf.Pow(1.4f, 4), meter.CurrentRunRageValue, 1);
		actor.ResetToStart();
		Assert.Equal(1850f, meter.CurrentRunRageValue);
	}

	[Fact]
	public void OutfitNameHeader_ShowsTheLocalisedNameOfTheCurrentGun()
	{
		RunObstaclesTests.Game();
		OutfitNameWithHeader header = new GameObject("Header").AddComponent<OutfitNameWithHeader>();
		Text label = new GameObject("Name").AddComponent<Text>();
		GameObject root = new GameObject("Root");
		root.SetActive(false);
		TestScene.Set(header, "outfitName", label);
		TestScene.Set(header, "outfitNameRoot", root);
		header.IsHero = false;
		header.UpdateState();
		Assert.True(root.activeSelf);
		Assert.Equal("Buddy Gun", label.text);
	}

	[Fact]
	public void Magnet_PullsOnlyCoinsAheadInRange_ToTheBuddysChest_ForItsDuration()
	{
		Actor actor = RunObstaclesTests.Game();
		Coin.AllCoins.Clear();
		MagnetAbility magnet = Ability<MagnetAbility>(AbilityType.Magnet);
		GameObject view = new GameObject("MagnetTemplate");
		view.SetActive(false);
		MagnetController template = view.AddComponent<MagnetController>();
		TestScene.Set(template, "view", new GameObject("View"));
		Animation idle = view.AddComponent<Animation>();
		idle.clip = new AnimationClip { name = "Idle" };
		TestScene.Set(template, "idleAnimation", idle);
		TestScene.Set(template, "tweenScaleComponent", view.AddComponent<TweenScale>());
		TestScene.Set(template, "fxRoot", new GameObject("Fx"));
		TestScene.Set(template, "magnetAnimator", view.AddComponent<Animator>());
		view.SetActive(true);
		TestScene.Set(magnet, "magnet", template);
		TestScene.Set(magnet, "duration", new[] { 1f });
		TestScene.Set(magnet, "magnetizeDistance", 10f);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		GameObject coinPrefab = new GameObject("Coin");
		coinPrefab.AddComponent<Coin>().anim = new GameObject("CoinAnim").AddComponent<Animation>();
		Coin Put(float x, float z)
		{
			Coin coin = ObjectPoolHelper.Clone(coinPrefab).GetComponent<Coin>();
			coin.transform.position = actor.CachedTransform.position + new Vector3(x, 0f, z);
			return coin;
		}
		Coin near = Put(1f, 5f), far = Put(0f, 30f), behind = Put(0f, -2f);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(1);
		Assert.False(near.IsMagnetize);

		magnet.IsActived = true;
		EngineHost.RunFrames(1);
		Assert.True(near.IsMagnetize);
		Assert.False(far.IsMagnetize);
		Assert.False(behind.IsMagnetize);
		EngineHost.RunFrames(90);
		Assert.False(magnet.IsActived);
		far.transform.position = actor.CachedTransform.position + new Vector3(0f, 0f, 5f);
		EngineHost.RunFrames(1);
		Assert.False(far.IsMagnetize);
	}
}
