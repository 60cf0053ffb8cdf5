using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MenuCarouselsTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static void Swipe(float dx)
	{
		TouchInfo touch = new TouchInfo(new Vector2(300f, 300f));
		touch.position = touch.startPosition + new Vector2(dx, 0f);
		((Action<TouchInfo>)typeof(TouchManager).GetField("TouchMoveEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))(touch);
	}

	static T Lobby<T>() where T : BaseUI
	{
		RunObstaclesTests.Game();
		T screen = Screen<T>();
		EngineHost.Build(() =>
		{
			Actor.Instance.switchCharactersRoot = new GameObject("SwitchCharactersRoot");
			TestScene.Set(Intro.Instance, "root", new GameObject("IntroRoot"));
			screen.gameObject.SetActive(false);
			screen.ID = UIScreens.HeroesUI;
			TestScene.Set(UIManager.Instance, "currentScreen", screen);
		});
		return screen;
	}

	static T Screen<T>() where T : BaseUI
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static HeroNavigationButton HeroIcon(OutfitID id, int num, HerosHorizontalScrollSnap snap, HeroesUI heroes)
	{
		HeroNavigationButton icon = new GameObject("Hero" + id).AddComponent<HeroNavigationButton>();
		icon.gunid = id;
		TestScene.Set(icon, "num", num);
		TestScene.Set(icon, "selectButton", icon.gameObject.AddComponent<Button>());
		TestScene.Set(icon, "horizontalScrollSnap", snap);
		TestScene.Set(icon, "MParnt", heroes);
		TestScene.Set(icon, "tickObj", new GameObject("Tick").AddComponent<Image>());
		return icon;
	}

	[Fact]
	public void HeroCarousel_ArrowsStepTheHeroes_TapAnotherIconSnapsToIt_TapTheCurrentBoughtOneChoosesItAndLocks()
	{
		HeroesUI heroes = Lobby<HeroesUI>();
		MainMenuOutfitSwitchControl carousel = null;
		HerosHorizontalScrollSnap snap = null;
		HeroNavigationButton buddy = null, m16 = null;
		HeroOutfit m16Outfit = null;
		GameObject left = null, right = null;
		HelpPopup lobby = null;
		EngineHost.Build(() =>
		{
			m16Outfit = new GameObject("M16").AddComponent<HeroOutfit>();
			m16Outfit.outfitId = OutfitID.M16;
			OutfitViewController outfits = OutfitViewController.Instance;
			TestScene.Set(outfits, "heroOutfits", new[] { outfits.HeroOutfits[0], m16Outfit });
			lobby = Screen<HelpPopup>();
			TestScene.Set(lobby, "buttonClose", new GameObject("LobbyClose"));
			TestScene.Get<Dictionary<UIScreens, BaseUI>>(UIManager.Instance, "opendUIMap")[UIScreens.GameStarUI] = lobby;
			GameObject go = new GameObject("OutfitSwitch");
			go.SetActive(false);
			carousel = go.AddComponent<MainMenuOutfitSwitchControl>();
			carousel.scrollOrder = new List<OutfitID> { OutfitID.BuddyGun };
			TestScene.Set(carousel, "heroesUI", heroes);
			TestScene.Set(carousel, "MParnt", heroes);
			TestScene.Set(carousel, "scrollLeftButton", (left = new GameObject("Left")).AddComponent<Button>());
			TestScene.Set(carousel, "scrollRightButton", (right = new GameObject("Right")).AddComponent<Button>());
			go.SetActive(true);
			GameObject strip = new GameObject("HeroStrip");
			strip.SetActive(false);
			ScrollRect scroll = strip.AddComponent<ScrollRect>();
			scroll.content = new GameObject("Content").AddComponent<RectTransform>();
			snap = strip.AddComponent<HerosHorizontalScrollSnap>();
			CenterImage center = new GameObject("Center").AddComponent<CenterImage>();
			center.selectObj = new GameObject("Select");
			TestScene.Set(snap, "switchControl", carousel);
			TestScene.Set(snap, "centerImage", center);
			buddy = HeroIcon(OutfitID.BuddyGun, 0, snap, heroes);
			m16 = HeroIcon(OutfitID.M16, 1, snap, heroes);
			center.childList = new List<HeroNavigationButton> { buddy, m16 };
			buddy.transform.SetParent(scroll.content);
			m16.transform.SetParent(scroll.content);
			new GameObject("Teach").transform.SetParent(scroll.content);
			strip.SetActive(true);
		});
		EngineHost.RunFrames(1);
		OutfitViewController outfit = OutfitViewController.Instance;
		Assert.Equal(new List<OutfitID> { OutfitID.BuddyGun, OutfitID.M16, OutfitID.Teach }, carousel.scrollOrder.GetRange(0, 3));
		Assert.Equal(OutfitID.BuddyGun, outfit.CurrentOutfitID);

		UIHost.Click(left);
		EngineHost.RunFrames(30);
		Assert.Equal(OutfitID.BuddyGun, outfit.CurrentOutfitID);
		UIHost.Click(right);
		EngineHost.RunFrames(30);
		Assert.Equal(OutfitID.M16, outfit.CurrentOutfitID);
		UIHost.Click(right);
		EngineHost.RunFrames(30);
		Assert.Equal(OutfitID.Teach, outfit.CurrentOutfitID);

		UIHost.Click(m16);
		EngineHost.RunFrames(60);
		Assert.Equal(OutfitID.M16, outfit.CurrentOutfitID);
		Assert.Equal(570f - 115f, snap.GetComponent<ScrollRect>().content.localPosition.x, 1);

		UIHost.Click(m16);
		Assert.Equal(OutfitID.BuddyGun, Profile.Instance.GetCurrentOutfitID());
		Assert.False(lobby.IsShow);
		m16Outfit.Level = 0;
		UIHost.Click(m16);
		Assert.Equal(OutfitID.M16, Profile.Instance.GetCurrentOutfitID());
		Assert.True(lobby.IsShow);
		Assert.True(heroes.LockSceneOperation);
		UIHost.Click(left);
		EngineHost.RunFrames(30);
		Assert.Equal(OutfitID.M16, outfit.CurrentOutfitID);
	}

	[Fact]
	public void GunCarousel_ArrowsStepThroughTheServerOrder_StopAtTheEnds_SwipeMovesTheRowTo415Minus115n()
	{
		GunsUI gunsUI = Lobby<GunsUI>();
		MainMenuWeaponSwitchControl carousel = null;
		NavigationManager row = null;
		RectTransform guns = null;
		GameObject left = null, right = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("WeaponSwitch");
			go.SetActive(false);
			carousel = go.AddComponent<MainMenuWeaponSwitchControl>();
			carousel.scrollOrder = new List<GunID> { GunID.BuddyGun, GunID.SuperGun };
			TestScene.Set(carousel, "gunsUI", gunsUI);
			TestScene.Set(carousel, "scrollLeftButton", (left = new GameObject("Left")).AddComponent<Button>());
			TestScene.Set(carousel, "scrollRightButton", (right = new GameObject("Right")).AddComponent<Button>());
			go.SetActive(true);
			GameObject rowObject = new GameObject("GunRow");
			rowObject.SetActive(false);
			row = rowObject.AddComponent<NavigationManager>();
			TestScene.Set(row, "characterParent", guns = new GameObject("Guns").AddComponent<RectTransform>());
			TestScene.Set(row, "switchControl", carousel);
		});
		EngineHost.RunFrames(1);
		Assert.Equal(new List<GunID> { GunID.BuddyGun, GunID.M16, GunID.Teach, GunID.PirateCannon, GunID.Railgun, GunID.Chicken, GunID.Rifle, GunID.Stick, GunID.Shotgun, GunID.Rambo, GunID.SuperGun }, carousel.scrollOrder);
		GunViewController gunView = GunViewController.Instance;
		Assert.Equal(GunID.BuddyGun, gunView.CurrentGunID);

		UIHost.Click(left);
		EngineHost.RunFrames(30);
		Assert.Equal(GunID.BuddyGun, gunView.CurrentGunID);
		UIHost.Click(right);
		EngineHost.RunFrames(30);
		Assert.Equal(GunID.M16, gunView.CurrentGunID);
		Assert.Equal(0f, Intro.Instance.Root.transform.localPosition.z, 3);
		UIHost.Click(right);
		EngineHost.RunFrames(30);
		Assert.Equal(GunID.Teach, gunView.CurrentGunID);
		UIHost.Click(left);
		EngineHost.RunFrames(30);
		Assert.Equal(GunID.M16, gunView.CurrentGunID);

		row.gameObject.SetActive(true);
		EngineHost.RunFrames(70);
		Assert.Equal(415f, guns.localPosition.x, 3);
		Swipe(-150f);
		EngineHost.RunFrames(70);
		Assert.Equal(415f - 115f, guns.localPosition.x, 3);
		Assert.Equal(GunID.M16, gunView.CurrentGunID);
		Swipe(-150f);
		EngineHost.RunFrames(70);
		Assert.Equal(415f - 2 * 115f, guns.localPosition.x, 3);
		Assert.Equal(GunID.Teach, gunView.CurrentGunID);
		Swipe(60f);
		EngineHost.RunFrames(70);
		Assert.Equal(GunID.Teach, gunView.CurrentGunID);
		for (int i = 0; i < 3; i++)
		{
			Swipe(150f);
			EngineHost.RunFrames(70);
		}
		Assert.Equal(415f, guns.localPosition.x, 3);
		Assert.Equal(GunID.BuddyGun, gunView.CurrentGunID);
	}
}
