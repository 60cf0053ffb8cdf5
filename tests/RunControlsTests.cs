using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunControlsTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static void Raise(string actorEvent)
	{
		((Action)typeof(Actor).GetField(actorEvent, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	// the scene's buddy gun gets its bullet table and burst points
	static RifleGun Arm(params Vector3[] burst)
	{
		RifleGun gun = (RifleGun)GunViewController.Instance.CurrentWeapon;
		EngineHost.Build(() =>
		{
			GameObject template = new GameObject("BuddyGunBullet");
			Bullet bullet = template.AddComponent<Bullet>();
			TestScene.Set(bullet, "gunId", gun.GunId);
			TestScene.Set(bullet, "distance", 40f);
			TestScene.Set(bullet, "accelerationCurve", new AnimationCurve());
			GunBulletControl.OutfitInfoDictionary table = new GunBulletControl.OutfitInfoDictionary();
			TestScene.Set(table, "pairs", new List<GunBulletControl.OutfirInfoPair> { new GunBulletControl.OutfirInfoPair { outfitID = gun.GunId, outfitBehaviour = template } });
			TestScene.Set(GunViewController.Instance.gameObject.AddComponent<GunBulletControl>(), "outfitBehInfoDic", table);
			Transform root = new GameObject("BulletsRoot").transform;
			List<Transform> points = new List<Transform>();
			foreach (Vector3 position in burst)
			{
				Transform point = new GameObject("Point").transform;
				point.SetParent(root, false);
				point.localPosition = position;
				points.Add(point);
			}
			TestScene.Set(gun, "bulletsRoot", root);
			TestScene.Set(gun, "bulletsPositions", points.ToArray());
			TestScene.Set(gun, "bursty", 1f);
		});
		return gun;
	}

	[Fact]
	public void SkillChunkScale_AfterEnoughLongRuns_ReducesChunksOnceTheRunIsLongEnough_ShortRunResets()
	{
		Actor actor = RunObstaclesTests.Game();
		ChunkScaleBySkill skill = null;
		EngineHost.Build(() =>
		{
			skill = new GameObject("Spawner").AddComponent<ChunkScaleBySkill>();
			TestScene.Set(skill, "timeForSuccess", 30f);
			TestScene.Set(skill, "scaleTable", new[]
			{
				new ChunkScaleBySkill.ScaleTable { successRuns = 0, scaleReductionPercent = 10f, enableRunTime = 5f },
				new ChunkScaleBySkill.ScaleTable { successRuns = 1, scaleReductionPercent = 20f, enableRunTime = 8f },
			});
		});
		EngineHost.RunFrames(1);
		Action<float> run = time =>
		{
			Raise("RunStartedEvent");
			TestScene.Set(actor, "<RunningTime>k__BackingField", time);
			Raise("FullHitEvent");
		};

		run(40f);
		Raise("FullHitEvent");
		Raise("RunStartedEvent");
		TestScene.Set(actor, "<RunningTime>k__BackingField", 4f);
		EngineHost.RunFrames(1);
		Assert.Equal(0f, skill.skillChunkScaleReduction);
		TestScene.Set(actor, "<RunningTime>k__BackingField", 6f);
		EngineHost.RunFrames(1);
		Assert.Equal(0.1f, skill.skillChunkScaleReduction, 4);
		TestScene.Set(actor, "<RunningTime>k__BackingField", 40f);
		Raise("FullHitEvent");
		Raise("RunStartedEvent");
		Assert.Equal(0f, skill.skillChunkScaleReduction);
		TestScene.Set(actor, "<RunningTime>k__BackingField", 9f);
		EngineHost.RunFrames(1);
		Assert.Equal(0.2f, skill.skillChunkScaleReduction, 4);

		run(10f);
		Raise("RunStartedEvent");
		TestScene.Set(actor, "<RunningTime>k__BackingField", 50f);
		EngineHost.RunFrames(1);
		Assert.Equal(0f, skill.skillChunkScaleReduction);
	}

	[Fact]
	public void RifleVolley_OneBulletPerBurstPoint_CostsOneShot_FirstExplosionStopsTheRest()
	{
		RunObstaclesTests.Game();
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		RifleGun gun = Arm(new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 1f), new Vector3(-1f, 0f, 1f));
		GunViewController.Instance.IsActive = true;
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		List<int> ammo = new List<int>();
		ShootingGun.OnAmmoChanged += ammo.Add;
		int before = gun.ShotsLeft;
		Bullet.AllBullets.Clear();

		gun.ShootBySingleMode();
		ShootingGun.OnAmmoChanged -= ammo.Add;
		List<Bullet> volley = new List<Bullet>(Bullet.AllBullets);
		Assert.Equal(3, volley.Count);
		Assert.All(volley, b => Assert.True(b.IsCanMove));
		Assert.Equal(before - 1, gun.ShotsLeft);

		TestScene.Set(volley[1], "distance", 0f);
		EngineHost.RunFrames(1);
		Assert.All(volley, b => Assert.False(b.IsCanMove));
	}
}
