using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuWidgetsTests
{
	static void Boosters()
	{
		TestScene.BoosterData();
		foreach (BoosterType type in new[] { BoosterType.BaseMultiplier, BoosterType.Energy })
		{
			BoosterShopItem booster = new GameObject(type.ToString()).AddComponent<BoosterShopItem>();
			booster.transform.parent = BoosterManager.Instance.transform;
			TestScene.Set(booster, "boosterType", type);
			TestScene.Set(booster, "priceKey", "booster." + type.ToString().ToLower());
		}
	}

	[Fact]
	public void OnScreenCheck_FollowsTheMapCameraScreenRect()
	{
		TestScene.New();
		BecameManager marker = null;
		EngineHost.Build(() =>
		{
			GUIMapLevelsControllerNew map = new GameObject("Map").AddComponent<GUIMapLevelsControllerNew>();
			TestScene.Set(map, "nodesInfoRoot", new GameObject("NodesInfo").transform);
			MapCameraRootController rig = new GameObject("CameraRoot").AddComponent<MapCameraRootController>();
			Camera camera = new GameObject("MapCamera").AddComponent<Camera>();
			camera.transform.position = new Vector3(0f, 0f, -10f);
			TestScene.Set(rig, "mainMapCamera", camera);
			TestScene.Set(map, "mapCameraControl", rig);
			marker = new GameObject("Node").AddComponent<BecameManager>();
		});
		EngineHost.RunFrames(1);
		Assert.True(marker.isRendering);

		marker.transform.position = new Vector3(100f, 0f, 0f);
		EngineHost.RunFrames(1);
		Assert.False(marker.isRendering);

		marker.transform.position = new Vector3(0f, -100f, 0f);
		EngineHost.RunFrames(1);
		Assert.False(marker.isRendering);

		marker.transform.position = new Vector3(1f, 1f, 0f);
		EngineHost.RunFrames(1);
		Assert.True(marker.isRendering);
	}

	[Fact]
	public void BoosterPrice_NoFreeOneShowsTheCentredGemsPrice_FreeOnesShowTheCountAndUse_PressHidesAll()
	{
		TestScene.New();
		PreGameBoosterPriceView view = null;
		GameObject freeUse = null, useText = null;
		tk2dTextMesh title = null, price = null, count = null;
		tk2dSprite icon = null;
		GUICustomizablePanelButton button = null;
		EngineHost.Build(() =>
		{
			Boosters();
			button = new GameObject("Button").AddComponent<GUICustomizablePanelButton>();
			freeUse = new GameObject("FreeUse");
			TestScene.Set(button, "normalState", new GameObject("Normal"));
			TestScene.Set(button, "pressedState", new GameObject("Pressed"));
			TestScene.Set(button, "freeUseState", freeUse);
			view = new GameObject("PriceView").AddComponent<PreGameBoosterPriceView>();
			TestScene.Set(view, "boosterType", BoosterType.BaseMultiplier);
			TestScene.Set(view, "targetButton", button);
			TestScene.Set(view, "title", title = new GameObject("Title").AddComponent<tk2dTextMesh>());
			TestScene.Set(view, "price", price = new GameObject("Price").AddComponent<tk2dTextMesh>());
			TestScene.Set(view, "availableCount", count = new GameObject("Count").AddComponent<tk2dTextMesh>());
			TestScene.Set(view, "useText", useText = new GameObject("Use"));
			TestScene.Set(view, "icon", icon = new GameObject("Icon").AddComponent<tk2dSprite>());
		});

		view.UpdateContent();
		Assert.Equal("gems_store", icon.SpriteName);
		Assert.Equal("5", price.text);
		Assert.Equal(-1f, icon.transform.localPosition.x);
		Assert.Equal(0.5f, price.transform.localPosition.x);
		Assert.True(icon.gameObject.activeSelf && price.gameObject.activeSelf);
		Assert.False(useText.activeSelf || count.gameObject.activeSelf || freeUse.activeSelf);
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("gui.boosters.multiplierBooster"), title.text);

		BoosterManager.Instance.AddCount(BoosterType.BaseMultiplier, 2);
		view.UpdateContent();
		Assert.Equal("x2", count.text);
		Assert.True(useText.activeSelf && count.gameObject.activeSelf && freeUse.activeSelf);
		Assert.False(icon.gameObject.activeSelf || price.gameObject.activeSelf);

		button.IsPressed = true;
		Assert.False(useText.activeSelf || count.gameObject.activeSelf || icon.gameObject.activeSelf || price.gameObject.activeSelf);
	}

	[Fact]
	public void EnergyAlert_OpensWithTheTimer_TicksFollowIt_GetOpensTheEnergyShop_FullEnergyClosesIt()
	{
		TestScene.NewUIManager();
		EnergyAlertPopup alert = null;
		GameObject get = null;
		Text timer = null;
		HelpPopup shop = null;
		Image battery = null;
		EngineHost.Build(() =>
		{
			Boosters();
			new GameObject("EnergyManager").AddComponent<EnergyManager>();
			alert = new GameObject("EnergyAlertPopup").AddComponent<EnergyAlertPopup>();
			TestScene.Set(alert, "getButton", get = new GameObject("Get"));
			TestScene.Set(alert, "closeButton", new GameObject("Close"));
			TestScene.Set(alert, "timetText", timer = new GameObject("Timer").AddComponent<Text>());
			TestScene.Set(alert, "hasCloseAnimation", false);
			battery = new GameObject("Battery").AddComponent<Image>();
			battery.transform.parent = alert.transform;
			TestScene.Set(alert, "energyToClone", battery);
			TestScene.Set(alert, "iconScale", alert.gameObject.AddComponent<UITweenScale>());
			new GameObject("BuyAnimation").AddComponent<GUIShopItemBuyAnimationControl>();
			NavigationBarManager bar = new GameObject("NavigationBar").AddComponent<NavigationBarManager>();
			TestScene.Set(bar, "energyTransform", new GameObject("EnergyIcon").transform);
			TestScene.Set(bar, "energyTween", bar.gameObject.AddComponent<UITweenScale>());
			UIManager.Instance.navigationBar = bar;
			shop = new GameObject("EnergyUI").AddComponent<HelpPopup>();
			TestScene.Set(shop, "buttonClose", new GameObject("ShopClose"));
			shop.gameObject.SetActive(false);
			TestScene.Get<Dictionary<UIScreens, BaseUI>>(UIManager.Instance, "opendUIMap")[UIScreens.EnergyUI] = shop;
		});
		EngineHost.RunFrames(1);
		EnergyManager.Instance.ChangeEnergyAmountToValue(EnergyManager.Instance.EnergyFullAmount - 1f);

		alert.Open();
		Assert.True(alert.IsShow);
		Assert.Equal(EnergyManager.Instance.TimerString, timer.text);
		Assert.Matches(@"^(10:00|09:5\d)$", timer.text);
		EnergyTimerTick("04:20");
		Assert.Equal("04:20", timer.text);

		UIHost.Click(get);
		Assert.False(alert.IsShow);
		Assert.False(alert.gameObject.activeSelf);
		Assert.True(shop.IsShow);
		Assert.Same(shop, UIManager.Instance.CurrentScreen);

		alert.Open();
		CustomPlayerPrefs.SetString("energy.timer.start", System.DateTime.UtcNow.AddSeconds(-601).Ticks.ToString(), true);
		EngineHost.RunFrames(1);
		Assert.Equal(EnergyManager.Instance.EnergyFullAmount, EnergyManager.Instance.EnergyAmount);
		Assert.False(alert.IsShow);
		Assert.Equal(2, battery.transform.parent.childCount);
	}

	[Fact]
	public void ForceUpgradeThreshold_StartsAt2_EachClosedPopupAddsOneUpTo6_ABuyDropsItBackTo2()
	{
		TestScene.New();
		Assert.Equal(2, GUIResultScreenControl.GameOverOpenedTimes);
		for (int i = 0; i < 3; i++) GUIResultScreenControl.UpdateOpenedResultScreensCount(true);
		Assert.Equal(5, GUIResultScreenControl.GameOverOpenedTimes);
		for (int i = 0; i < 5; i++) GUIResultScreenControl.UpdateOpenedResultScreensCount(true);
		Assert.Equal(6, GUIResultScreenControl.GameOverOpenedTimes);
		GUIResultScreenControl.UpdateOpenedResultScreensCount(false);
		Assert.Equal(2, GUIResultScreenControl.GameOverOpenedTimes);
	}

	static void EnergyTimerTick(string text)
	{
		((System.Action<string>)typeof(EnergyTimer).GetField("OnTimerCallDownEvent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null))(text);
	}
}
