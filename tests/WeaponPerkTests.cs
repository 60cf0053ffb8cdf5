using System;
using UnityEngine;
using Xunit;

public class WeaponPerkTests
{
	static ShotgunGun NewShotgun()
	{
		TestScene.New();
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		TestScene.Set(parser, "gunsData", Resources.Load<TextAsset>("Data/guns_data"));
		TestScene.Set(parser, "gunParamsData", Resources.Load<TextAsset>("Data/guns_params"));
		TestScene.Set(parser, "perksData", Resources.Load<TextAsset>("Data/perks_data"));
		TestScene.Set(parser, "gunPriceDatas", Resources.Load<TextAsset>("Data/guns_prices"));
		TestScene.Set(parser, "pricesData", Resources.Load<TextAsset>("Data/prices"));
		ShotgunGun gun = new GameObject("Shotgun").AddComponent<ShotgunGun>();
		TestScene.Set(gun, "gunId", GunID.Shotgun);
		TestScene.Set(gun, "gunParamsKey", "Shotgun");
		SuperGunAbility superGun = new GameObject("SuperGun").AddComponent<SuperGunAbility>();
		TestScene.Set(superGun, "type", AbilityType.SuperGun);
		superGun.transform.parent = AbilityManager.Instance.transform;
		MissionManager.Instance.achievements = new Achievement[0];
		return gun;
	}

	static void EmptyClip(ShotgunGun gun)
	{
		TaskManager tasks = new TaskManager();
		tasks.taskMissions = new TaskMission[0];
		TaskManager before = TestScene.Get<TaskManager>(tasks, "instance");
		TestScene.Set(tasks, "instance", tasks);
		try
		{
			gun.FireBullets(new[] { new GameObject("Muzzle") }, gun.CurrentFire);
		}
		finally
		{
			TestScene.Set(tasks, "instance", before);
		}
		Scheduler.Instance.UnscheduleAllMethodForTarget(gun);
	}

	[Fact]
	public void PerkDescription_PutsThePerkValueIntoTheLocalisedText()
	{
		ShotgunGun gun = NewShotgun();
		Assert.Equal("Reloads 13% faster", PerkManager.PercDescriptionByLevel(0, gun));
		Assert.Equal("+2 bullets in a clip", PerkManager.PercDescriptionByLevel(1, gun));
	}

	[Fact]
	public void Reload_EmptyClipRefillsAfterReloadTime_OnlyWhileRunningWithThisGunShown()
	{
		ShotgunGun gun = NewShotgun();
		int started = 0, ended = 0;
		Action onStart = () => started++;
		Action<bool> onEnd = reset => ended++;
		ReloadableGun.OnStartReload += onStart;
		ReloadableGun.OnEndReload += onEnd;
		try
		{
			gun.ResetAmmo();
			Assert.Equal(10, gun.CurrentFire);
			EmptyClip(gun);
			Assert.Equal(0, gun.CurrentFire);
			Assert.Equal(15, gun.ShotsLeft);
			Assert.False(gun.CanFire);
			Assert.Equal(1, started);
			Assert.Equal(0f, gun.ReloadProgress);

			EngineHost.RunFrames(1);
			GameStateMachine.Instance.CurrentState = GameState.IsRunning;
			EngineHost.RunFrames(60);
			Assert.Equal(0, gun.CurrentFire);

			TestScene.Set(GunViewController.Instance, "currentGunID", GunID.Shotgun);
			EngineHost.RunFrames(23);
			Assert.Equal(0.5f, gun.ReloadProgress, 1);
			Assert.Equal(1, ended);
			EngineHost.RunFrames(23);
			Assert.Equal(10, gun.CurrentFire);
			Assert.Equal(1f, gun.ReloadProgress);
			Assert.Equal(2, ended);
			Assert.True(gun.CanFire);
		}
		finally
		{
			ReloadableGun.OnStartReload -= onStart;
			ReloadableGun.OnEndReload -= onEnd;
		}
	}

	[Fact]
	public void ShootWithoutReloading_FiresOnAnEmptyClipWithoutAReload()
	{
		ShotgunGun gun = NewShotgun();
		int started = 0;
		Action onStart = () => started++;
		ReloadableGun.OnStartReload += onStart;
		try
		{
			gun.ResetAmmo();
			gun.SetShootWithoutReloading(true);
			EmptyClip(gun);
			Assert.Equal(0, started);
			Assert.True(gun.CanFire);
			gun.SetShootWithoutReloading(false);
			Assert.False(gun.CanFire);
		}
		finally
		{
			ReloadableGun.OnStartReload -= onStart;
		}
	}

	[Fact]
	public void Perks_UnTakeRevertsWhatTakeAdded_AndTakingAgainDoesNotAddTwice()
	{
		ShotgunGun gun = NewShotgun();
		Profile.Instance.Coins = 14500;
		for (int i = 0; i < 3; i++)
		{
			Assert.True(gun.TryToUpgradeLevel());
		}
		Assert.Equal(2, gun.Level);

		gun.Take();
		Assert.Equal(1.3f, gun.ReloadDuration, 3);
		Assert.Equal(12, gun.Charger);
		gun.UnTake();
		Assert.Equal(1.5f, gun.ReloadDuration, 3);
		Assert.Equal(10, gun.Charger);
		gun.Take();
		gun.Take();
		Assert.Equal(1.3f, gun.ReloadDuration, 3);
		Assert.Equal(12, gun.Charger);
	}
}
