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
		Assert.Equal("gun.buddygun.name", label.text);
	}
}
