using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunStartTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void TapToStart_UnboughtGunDoesNothing_ShortOfEnergyShowsTheAlert_ElseSpendsItAndRestartsTheRun()
	{
		RunObstaclesTests.Game();
		tk2dUIItem tap = null;
		EnergyAlertPopup alert = null;
		EngineHost.Build(() =>
		{
			new GameObject("Scheduler").AddComponent<Scheduler>();
			new GameObject("FyberManager").AddComponent<FyberManager>();
			new GameObject("EnergyManager").AddComponent<EnergyManager>();
			new GameObject("MayhemMeterManager").AddComponent<MayhemMeterManager>();
			new GameObject("ResurrectionManager").AddComponent<ResurrectionManager>();
			new GameObject("ScreenShotManager").AddComponent<ScreenShotManager>();
			alert = new GameObject("EnergyAlertPopup").AddComponent<EnergyAlertPopup>();
			TestScene.Set(alert, "getButton", new GameObject("Get"));
			TestScene.Set(alert, "closeButton", new GameObject("Close"));
			TestScene.Set(alert, "timetText", new GameObject("Timer").AddComponent<Text>());
			alert.gameObject.SetActive(false);
			TestScene.Get<Dictionary<UIScreens, BaseUI>>(UIManager.Instance, "opendUIMap")[UIScreens.EnergyAlertPopup] = alert;
			GameObject go = new GameObject("TapToStart");
			tap = go.AddComponent<tk2dUIItem>();
			go.AddComponent<TapToStartControl>();
		});
		int resets = 0;
		Action reset = () => resets++;
		GameStateMachine.GameResetEvent += reset;
		GameStateMachine.Instance.CurrentState = GameState.Menu;
		EnergyManager.Instance.ChangeEnergyAmountToValue(3f);
		GunViewController.Instance.CurrentWeapon.InitData();
		tap.SimulateClick();
		EngineHost.RunFrames(2);
		Assert.Equal(3f, EnergyManager.Instance.EnergyAmount);
		Assert.Equal(GameState.Menu, GameStateMachine.Instance.CurrentState);
		GunViewController.Instance.CurrentWeapon.GunPurchased();

		EnergyManager.Instance.ChangeEnergyAmountToValue(0.5f);
		tap.SimulateClick();
		EngineHost.RunFrames(2);
		Assert.True(alert.IsShow);
		Assert.Equal(0.5f, EnergyManager.Instance.EnergyAmount);
		Assert.Equal(GameState.Menu, GameStateMachine.Instance.CurrentState);

		EnergyManager.Instance.ChangeEnergyAmountToValue(3f);
		tap.SimulateClick();
		Assert.Equal(3f - EnergyManager.Instance.EnergyAmountForPlay, EnergyManager.Instance.EnergyAmount);
		EngineHost.RunFrames(2);
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.Equal(1, resets);
		Assert.Equal(1f, Actor.Instance.SpeedController.AccelerationMultiplier);
		GameStateMachine.GameResetEvent -= reset;
	}

	static InGamePurchsePair Purchase(InGamePurchaseType type, string icon, float timeout)
	{
		InGamePurchsePair pair = new InGamePurchsePair();
		pair.PairKey = type;
		pair.PairValue = new InGamePurchaseInfo { IconName = icon, Timeout = timeout };
		return pair;
	}

	[Fact]
	public void QuickPurchase_GoldenRainOffersAMagnetFreeBeforeTheTutorialEnds_ItTimesOut_NoRushDuringRain_AShownOfferIsNotReplaced_ClickGetsItAndHides()
	{
		RunObstaclesTests.Game();
		InGamePurchaseButton button = null;
		GUIControl show = null;
		tk2dUIItem buy = null;
		tk2dSprite icon = null;
		tk2dTextMesh priceLabel = null;
		ShopItem goldenRush = null;
		Ability magnet = null, rain = null;
		EngineHost.Build(() =>
		{
			AbilityManager abilities = AbilityManager.Instance;
			List<Ability> all = TestScene.Get<List<Ability>>(abilities, "allPowerUps");
			magnet = new GameObject("Magnet").AddComponent<MagnetAbility>();
			Ability airStrike = new GameObject("AirStrike").AddComponent<AirStrikeAbility>();
			rain = new GameObject("GoldenRain").AddComponent<GoldenRain>();
			TestScene.Set(magnet, "type", AbilityType.Magnet);
			TestScene.Set(airStrike, "type", AbilityType.AirStrike);
			TestScene.Set(rain, "type", AbilityType.GoldenRain);
			TestScene.Set(rain, "duration", new[] { 1.5f });
			all.AddRange(new[] { magnet, airStrike, rain });
			magnet.transform.parent = airStrike.transform.parent = rain.transform.parent = abilities.transform;
			TestScene.Set(abilities, "abilities", null);
			TestScene.Set(ShopManager.Instance, "goldenRushShopItem", goldenRush = new GameObject("GoldenRushItem").AddComponent<ShopItem>());
			GameObject go = new GameObject("QuickPurchase");
			go.SetActive(false);
			button = go.AddComponent<InGamePurchaseButton>();
			InGamePurchasesDictionary purchases = new InGamePurchasesDictionary();
			TestScene.Get<List<InGamePurchsePair>>(purchases, "pairs").AddRange(new[] { Purchase(InGamePurchaseType.GoldenRush, "icon_rush", 1f), Purchase(InGamePurchaseType.Magnet, "icon_magnet", 1f) });
			TestScene.Set(button, "inGamePurchases", purchases);
			TestScene.Set(button, "icon", icon = new GameObject("Icon").AddComponent<tk2dSprite>());
			GUIPriceWithIcon price = new GameObject("Price").AddComponent<GUIPriceWithIcon>();
			TestScene.Set(price, "priceLabel", priceLabel = new GameObject("PriceLabel").AddComponent<tk2dTextMesh>());
			TestScene.Set(price, "priceIcon", new GameObject("PriceIcon").AddComponent<tk2dSprite>());
			TestScene.Set(button, "price", price);
			TestScene.Set(button, "showControl", show = new GameObject("Show").AddComponent<GUIControl>());
			TestScene.Set(button, "buyButton", buy = go.AddComponent<tk2dUIItem>());
			go.SetActive(true);
		});
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		int bought = 0;
		goldenRush.OnShopItemPurchased += item => bought++;

		rain.IsActived = true;
		Assert.True(show.IsShown);
		Assert.Equal("icon_magnet", icon.SpriteName);
		Assert.Equal("gui.shopitem.hints.free", priceLabel.text);
		EngineHost.RunFrames(35);
		Assert.False(show.IsShown);

		InGamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.GoldenRush);
		Assert.False(show.IsShown);
		EngineHost.RunFrames(20);
		Assert.False(rain.IsActived);
		InGamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.GoldenRush);
		Assert.True(show.IsShown);
		Assert.Equal("icon_rush", icon.SpriteName);
		InGamePurchaseButton.FireNeedShowPurchaseButtonEvent(InGamePurchaseType.Magnet);
		Assert.Equal("icon_rush", icon.SpriteName);
		buy.SimulateClick();
		Assert.Equal(1, bought);
		Assert.False(show.IsShown);
	}
}
