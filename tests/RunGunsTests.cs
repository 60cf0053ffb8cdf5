using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunGunsTests : System.IDisposable
{
	public void Dispose()
	{
		TestScene.Set(new TaskManager(), "instance", null);
		Bullet.AllBullets.Clear();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// a running world: actor, mission log, weapon manager with the buddy gun and its bullet, pools
	static GunViewController NewRun(GunID current, params GunID[] extraGuns)
	{
		TestScene.New();
		TestScene.NoTaskMissions();
		Profile.Instance.SetCurrentGunID(current);
		CustomPlayerPrefs.SetInt("gun.level." + GunID.BuddyGun, 0, true);
		GunViewController guns = null;
		EngineHost.Build(() =>
		{
			TextParserManager data = new GameObject("TextParserManager").AddComponent<TextParserManager>();
			TestScene.Set(data, "gunsData", Resources.Load<TextAsset>("Data/guns_data"));
			TestScene.Set(data, "gunParamsData", Resources.Load<TextAsset>("Data/guns_params"));
			TestScene.Set(data, "perksData", Resources.Load<TextAsset>("Data/perks_data"));
			TestScene.Set(data, "gunPriceDatas", Resources.Load<TextAsset>("Data/guns_prices"));
			TestScene.Set(data, "pricesData", Resources.Load<TextAsset>("Data/prices"));
			MissionManager missions = new GameObject("MissionManager").AddComponent<MissionManager>();
			missions.achievements = new Achievement[0];
			missions.taskMission = new TaskMission[0];
			GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
			guns = new GameObject("GunViewController").AddComponent<GunViewController>();
			List<ShootingGun> shooting = new List<ShootingGun>();
			var bullets = new List<GunBulletControl.OutfirInfoPair>();
			foreach (GunID id in new List<GunID>(extraGuns) { GunID.BuddyGun })
			{
				RifleGun gun = Child(guns.gameObject, id.ToString()).AddComponent<RifleGun>();
				TestScene.Set(gun, "gunId", id);
				TestScene.Set(gun, "gunParamsKey", id.ToString());
				shooting.Add(gun);
				GameObject bulletTemplate = new GameObject(id + "Bullet");
				Bullet bullet = bulletTemplate.AddComponent<Bullet>();
				TestScene.Set(bullet, "gunId", id);
				TestScene.Set(bullet, "distance", 40f);
				TestScene.Set(bullet, "accelerationCurve", new AnimationCurve());
				bullets.Add(new GunBulletControl.OutfirInfoPair { outfitID = id, outfitBehaviour = bulletTemplate });
			}
			TestScene.Set(guns, "shootingGuns", shooting.ToArray());
			GameObject targetLock = Child(guns.gameObject, "TargetLock");
			TestScene.Set(guns, "targetLock", targetLock.transform);
			TestScene.Set(guns, "targetLockAnimator", targetLock.AddComponent<Animator>());
			TestScene.Set(guns, "shootingController", guns.gameObject.AddComponent<ShootingController>());
			TestScene.Set(guns, "obstaclesForTargetLock", new List<ObstacleHitType> { ObstacleHitType.FuelTank });
			GunBulletControl.OutfitInfoDictionary table = new GunBulletControl.OutfitInfoDictionary();
			TestScene.Set(table, "pairs", bullets);
			TestScene.Set(guns.gameObject.AddComponent<GunBulletControl>(), "outfitBehInfoDic", table);
			GameObject outfits = new GameObject("OutfitViewController");
			TestScene.Set(outfits.AddComponent<OutfitViewController>(), "heroOutfits", new[] { Child(outfits, "BuddyGun").AddComponent<HeroOutfit>() });
			new GameObject("HeroModelManager").AddComponent<HeroModelManager>();
			GameObject actorObject = new GameObject("Actor");
			actorObject.SetActive(false);
			Actor actor = actorObject.AddComponent<Actor>();
			TestScene.Set(actor, "speedController", actorObject.AddComponent<ActorSpeedController>());
			CharacterRigController rigs = Child(actorObject, "Rig").AddComponent<CharacterRigController>();
			TestScene.Set(rigs, "outfitCreator", Resources.Load<BuddyOutfitCreator>("Prefabs/Buddies/BuddyOutfits"));
			TestScene.Set(rigs, "rigRoot", rigs.transform);
			TestScene.Set(actor, "rigController", rigs);
			TestScene.Set(actor, "gunsCreator", Resources.Load<BuddyGunCreator>("Prefabs/Buddies/BuddyGuns"));
			TestScene.Set(actor, "slowMotion", actorObject.AddComponent<SlowMotion>());
			TestScene.Set(actor, "marketCart", Child(actorObject, "MarketCart").AddComponent<MarketCart>());
			GameObject layers = new GameObject("GameLayerController");
			layers.SetActive(false);
			GameLayerController layerControl = layers.AddComponent<GameLayerController>();
			layerControl.floorChunkSpawner = Child(layers, "FloorChunkSpawner").AddComponent<ChunkSpawner>();
			TestScene.Set(layerControl.floorChunkSpawner, "chunksBlocks", new ChunksBlock[0]);
			TestScene.Set(layerControl, "globalGroundCollider", Child(layers, "GlobalGround").AddComponent<BoxCollider>());
			layers.SetActive(true);
			actor.shadow = Child(actorObject, "Shadow").AddComponent<Shadow>();
			actor.downAnimation = actorObject.AddComponent<Animation>();
			GameObject abilities = new GameObject("AbilityManager");
			abilities.AddComponent<AbilityManager>();
			TestScene.Set(Child(abilities, "Dash").AddComponent<DashAbility>(), "type", AbilityType.Dash);
			TestScene.Set(Child(abilities, "SuperGun").AddComponent<SuperGunAbility>(), "type", AbilityType.SuperGun);
			actorObject.SetActive(true);
		});
		EngineHost.RunFrames(1);
		return guns;
	}

	static LevelComponentObstacle NewObstacle(Vector3 position)
	{
		LevelComponentObstacle template = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Cubes");
			go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
			Mesh mesh = new Mesh { vertices = new[] { new Vector3(-1f, 0f, -0.5f), new Vector3(1f, 2f, 0.5f) } };
			mesh.RecalculateBounds();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			template = go.AddComponent<LevelComponentObstacle>();
			TestScene.Set(template, "componentType", LevelComponentType.Cubes);
			TestScene.Set(template, "hitType", ObstacleHitType.FuelTank);
			go.SetActive(false);
		});
		LevelComponentObstacle obstacle = ObjectPoolHelper.Clone(template.gameObject).GetComponent<LevelComponentObstacle>();
		obstacle.transform.position = position;
		return obstacle;
	}

	static Bullet Shoot(GunID gunId, Vector3 muzzle)
	{
		GameObject template = GunViewController.Instance.BulletsControl.GetObjectForType(gunId);
		Bullet bullet = ObjectPoolHelper.Clone(template).GetComponent<Bullet>();
		bullet.CachedTransform.position = muzzle;
		bullet.Fire();
		return bullet;
	}

	[Fact]
	public void WeaponManager_StartsWithTheProfilesGun_SwitchesAndLendsAnOfferedGunForARun()
	{
		GunViewController guns = NewRun(GunID.Rifle, GunID.Rifle, GunID.M16);
		Assert.Equal(GunID.Rifle, guns.CurrentGunID);
		Assert.Equal(GunID.Rifle, guns.CurrentWeapon.GunId);
		Assert.Equal(GunID.Rifle, guns.LastSelectedGun);
		Assert.True(guns.CurrentWeapon.IsActive);

		ShootingGun rifle = guns.CurrentWeapon;
		List<ShootingGun> changed = new List<ShootingGun>();
		System.Action<ShootingGun> onChanged = g => changed.Add(g);
		GunViewController.OnWeaponChanged += onChanged;
		try
		{
			guns.ChooseGunID(GunID.BuddyGun);
			Assert.Equal(GunID.BuddyGun, guns.CurrentWeapon.GunId);
			Assert.False(rifle.IsActive);
			Assert.True(guns.CurrentWeapon.IsActive);
			Assert.Equal(new[] { rifle }, changed);

			guns.ApplayOfferedWeapon(true, GunID.M16);
			Assert.Equal(GunID.M16, guns.CurrentWeapon.GunId);
			Assert.True(guns.CurrentWeapon.IsOfferMode);
			Assert.Equal("M16", CustomPlayerPrefs.GetString("last.offered.gun.id"));
			ShootingGun m16 = guns.CurrentWeapon;
			guns.ApplayOfferedWeapon(false, GunID.M16);
			Assert.False(m16.IsOfferMode);
			Assert.Same(rifle, guns.CurrentWeapon);
		}
		finally
		{
			GunViewController.OnWeaponChanged -= onChanged;
		}
	}

	[Fact]
	public void WeaponManager_LocksOnlyLockableObstaclesAhead_ResetSendsFlyingBulletsBackToThePool()
	{
		GunViewController guns = NewRun(GunID.BuddyGun);
		Transform targetLock = TestScene.Get<Transform>(guns, "targetLock");
		LevelComponentObstacle tank = NewObstacle(new Vector3(0f, 0f, 15f));
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(1);
		Assert.Same(tank.transform, targetLock.parent);
		Assert.Equal(Vector3.zero, targetLock.localPosition);

		TestScene.Set(tank, "hitType", ObstacleHitType.Wall);
		EngineHost.RunFrames(1);
		Assert.Same(guns.transform, targetLock.parent);
		Assert.Equal(Vector3.back * 1000, targetLock.localPosition);

		Bullet bullet = Shoot(GunID.BuddyGun, new Vector3(2f, 1f, 0f));
		GameStateMachine.Instance.CurrentState = GameState.IsPaused;
		Actor.Instance.ResetToStart();
		Assert.False(bullet.IsCanMove);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Empty(Bullet.AllBullets);
	}
}
