using System;
using UnityEngine;
using Xunit;
using static TestScene;

// The guns' own classes, played from the start: a gun bought in the guns screen shoots in a run as its class does.
public class GunsFromStartTests : IDisposable
{
	public void Dispose()
	{
		AbilityManager.Instance.StopAbilities();
		EngineHost.Quit();
	}

	[Fact]
	public void ThePirateCannon_BoughtWithGems_ShootsInARun_ItsBulletDestroysTheTrapThroughThePiratesExtraDamage()
	{
		StartOnMap(() => PlayerPrefs.SetInt("Gems", 80));
		Play("frames 5");
		Play("tap UIManager/MapUI/HeroesButton");
		Play("tap UIManager/HeroesUI/Tabs/GunButton");
		for (int i = 0; i < 3; i++) Play("tap UIManager/GunsUI/ScrollRight");
		Play("tap UIManager/GunsUI/ShopButtons/BuyButton");
		Play("tap UIManager/BuyGunPopup/BuyButton");
		Assert.Equal(0, Profile.Instance.Gems);
		Play("tap UIManager/NavigationBar/BackButton");
		Play("tap UIManager/NavigationBar/BackButton");
		Play("tap UIManager/MapUI/ChallengeButton");
		Play("frames 130");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);

		// taken for the run, the pirate's cannon turns its extra damage on; its bullet's damage goes through it
		PirateGun gun = Assert.IsType<PirateGun>(GunViewController.Instance.CurrentWeapon);
		Assert.True(gun.IsExtraDamageEnabled);
		int shots = gun.ShotsLeft;
		for (int i = 0; i < 300 && !LevelComponentObstacle.AllObstacles.Exists(o => o is Trap && o.ActualPosition.z < 20f); i += 5) Play("frames 5");
		Play("tap UIManager/TouchButton");
		Assert.Equal(shots - 1, gun.ShotsLeft);
		Assert.Contains(LevelComponentObstacle.AllObstacles, o => o is Trap && o.IsDestroyed);
	}
}
