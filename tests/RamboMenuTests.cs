using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RamboMenuTests
{
	static SetRambo NewMenu(out Image image, out MainMenuWeaponSwitchControl carousel)
	{
		GameObject carouselObject = new GameObject("WeaponSwitch");
		carouselObject.SetActive(false);
		carousel = carouselObject.AddComponent<MainMenuWeaponSwitchControl>();
		carousel.scrollOrder = new List<GunID> { GunID.BuddyGun, GunID.Rambo, GunID.Rifle };
		image = new GameObject("Rambo").AddComponent<Image>();
		SetRambo gate = new GameObject("SetRambo").AddComponent<SetRambo>();
		gate.mainMenuWeaponSwitchControl = carousel;
		gate.ramboImage = image;
		return gate;
	}

	[Fact]
	public void RamboGate_RemoteFlagOffHidesRamboAndDropsItFromTheCarousel_OnceThenGone()
	{
		TestScene.New();
		Image image;
		MainMenuWeaponSwitchControl carousel;
		SetRambo gate = NewMenu(out image, out carousel);
		EngineHost.RunFrames(1);
		Assert.True(image.gameObject.activeSelf);
		Assert.Equal(3, carousel.scrollOrder.Count);
		Assert.True(gate == null);

		OnLineSetting.instance.IosSettingShow = false;
		try
		{
			gate = NewMenu(out image, out carousel);
			EngineHost.RunFrames(2);
			Assert.False(image.gameObject.activeSelf);
			Assert.Equal(new List<GunID> { GunID.BuddyGun, GunID.Rifle }, carousel.scrollOrder);
			Assert.True(gate == null);
		}
		finally
		{
			OnLineSetting.instance.IosSettingShow = true;
		}
	}
}
