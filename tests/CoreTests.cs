using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreTests
{
	static void NewWorld()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void Splash_GoesToIntroOnFirstLaunch_ThenToTheNextScene()
	{
		NewWorld();
		EngineHost.RegisterScene("CoreTests.Splash", () =>
		{
			SceneLoadingManager scenes = new GameObject("SceneLoadingManager").AddComponent<SceneLoadingManager>();
			TestScene.Set(scenes, "introSceneId", "CoreTests.Intro");
			TestScene.Set(scenes, "bufferSceneId", "CoreTests.Next");
			TestScene.Set(new GameObject("Splash").AddComponent<NewSplashLoader>(), "needshowNextScene", true);
		});
		EngineHost.RegisterScene("CoreTests.Intro", () => { });
		EngineHost.RegisterScene("CoreTests.Next", () => { });

		EngineHost.LoadScene("CoreTests.Splash");
		Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "CoreTests.Intro", 10));
		Assert.True(GameLoader.SceneDidLoaded);

		CustomPlayerPrefs.SetInt("IntroScenePlayed", 1, true);
		EngineHost.LoadScene("CoreTests.Splash");
		Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "CoreTests.Next", 10));
		Assert.True(GameLoader.SceneDidLoaded);
	}

	[Fact]
	public void AchievementData_IsSavedOnChange_AndReadBackByItsId()
	{
		NewWorld();
		AchievementData data = new AchievementData("achievement-run");
		data.TotalSessions = 3;
		data.TotalRunningTime = 12.5f;
		data.AvailableNode = 7;

		EngineHost.Reset();
		AchievementData loaded = new AchievementData("achievement-run");
		Assert.Equal(3, loaded.TotalSessions);
		Assert.Equal(12.5f, loaded.TotalRunningTime);
		Assert.Equal(7, loaded.AvailableNode);
		Assert.Equal(0, new AchievementData("achievement-other").TotalSessions);
	}

	[Fact]
	public void GunBulletControl_GivesEachGunItsBullet_NoneForAnUnlistedGun()
	{
		NewWorld();
		GunBulletControl control = new GameObject("GunBulletControl").AddComponent<GunBulletControl>();
		GameObject rifleBullet = new GameObject("RifleBullet");
		GameObject shotgunBullet = new GameObject("ShotgunBullet");
		GunBulletControl.OutfitInfoDictionary bullets = new GunBulletControl.OutfitInfoDictionary();
		TestScene.Set(bullets, "pairs", new List<GunBulletControl.OutfirInfoPair>
		{
			new GunBulletControl.OutfirInfoPair { outfitID = GunID.Rifle, outfitBehaviour = rifleBullet },
			new GunBulletControl.OutfirInfoPair { outfitID = GunID.Shotgun, outfitBehaviour = shotgunBullet }
		});
		TestScene.Set(control, "outfitBehInfoDic", bullets);

		Assert.Same(rifleBullet, control.GetObjectForType(GunID.Rifle));
		Assert.Same(shotgunBullet, control.GetObjectForType(GunID.Shotgun));
		Assert.Null(control.GetObjectForType(GunID.M16));
	}
}
