using System;
using UnityEngine;
using Xunit;

public class MenuPopupsTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		T component = new GameObject(name).AddComponent<T>();
		component.transform.parent = parent.transform;
		return component;
	}

	[Fact]
	public void SkipMission_ShowsProgressIconAndZonePrice_SkipWithoutTheGemsKeepsItOpen_PaidSkipMeetsTheFirstTargetAndHides()
	{
		RunObstaclesTests.Game();
		Mission mission = RunHudPopupsTests.NewMission("Collect");
		TestScene.Set(MissionManager.Instance, "currentMission", mission);
		TestScene.Set(MissionManager.Instance, "zoneSkipPriceTierKeys", new[] { "perk.price.0", "perk.price.2" });
		GUILevelEntryNew entry = new GameObject("Entry").AddComponent<GUILevelEntryNew>();
		entry.ZoneNumber = 2;
		TestScene.Set(GUIMapLevelsControllerNew.Instance, "currentSelectedEntry", entry);
		GUISkipMissionPopup popup = null;
		tk2dUIItem skip = null;
		tk2dSprite icon = null;
		tk2dTextMesh current = null, target = null, price = null, description = null;
		EngineHost.Build(() =>
		{
			new GameObject("SRPopupTouchBlocker").AddComponent<SRPopupTouchBlocker>();
			GameObject go = new GameObject("SkipMissionPopup");
			go.SetActive(false);
			popup = go.AddComponent<GUISkipMissionPopup>();
			skip = Child<tk2dUIItem>(go, "Skip");
			icon = Child<tk2dSprite>(go, "Icon");
			description = Child<tk2dTextMesh>(go, "Description");
			SaveMeProgressBar bar = Child<SaveMeProgressBar>(go, "Progress");
			TestScene.Set(bar, "progressBar", Child<tk2dSlicedSprite>(bar.gameObject, "Bar"));
			TestScene.Set(bar, "background", Child<tk2dSlicedSprite>(bar.gameObject, "Back"));
			TestScene.Set(bar, "dot", new GameObject("Dot").transform);
			TestScene.Set(bar, "dotValue", Child<tk2dTextMesh>(bar.gameObject, "DotValue"));
			TestScene.Set(bar, "highScoreValue", Child<tk2dTextMesh>(bar.gameObject, "HighScore"));
			TestScene.Set(bar, "currentValue", current = Child<tk2dTextMesh>(bar.gameObject, "Current"));
			TestScene.Set(bar, "targetValue", target = Child<tk2dTextMesh>(bar.gameObject, "Target"));
			GUIPriceWithIcon priceWithIcon = Child<GUIPriceWithIcon>(go, "Price");
			TestScene.Set(priceWithIcon, "priceLabel", price = Child<tk2dTextMesh>(priceWithIcon.gameObject, "PriceLabel"));
			TestScene.Set(priceWithIcon, "priceIcon", Child<tk2dSprite>(priceWithIcon.gameObject, "PriceIcon"));
			TestScene.Set(popup, "skipButton", skip);
			TestScene.Set(popup, "missionIcon", icon);
			TestScene.Set(popup, "missionDescription", description);
			TestScene.Set(popup, "progress", bar);
			TestScene.Set(popup, "price", priceWithIcon);
		});
		mission.CurrentValue = 4;
		Profile.Instance.Gems = 19;

		popup.Show();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("4", current.text);
		Assert.Equal("30", target.text);
		Assert.Equal("mission_trap", icon.SpriteName);
		Assert.Equal("20", price.text);
		Assert.StartsWith("<color=\"#666666FF\">", description.text);

		skip.SimulateClick();
		EngineHost.RunFrames(15);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(4f, mission.CurrentValue);
		Assert.Equal(19, Profile.Instance.Gems);

		Profile.Instance.Gems = 25;
		skip.SimulateClick();
		EngineHost.RunFrames(15);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(10f, mission.CurrentValue);
		Assert.Equal(5, Profile.Instance.Gems);
	}

	static GUICustomizableButton CustomButton(GameObject parent, string name)
	{
		GUICustomizableButton button = Child<GUICustomizableButton>(parent, name);
		TestScene.Set(button, "button", button.gameObject.AddComponent<tk2dUIItem>());
		TestScene.Set(button, "background", Child<tk2dSprite>(button.gameObject, "Background"));
		return button;
	}

	static GUIPriceWithIcon Price(GameObject parent, string name, tk2dTextMesh label)
	{
		GUIPriceWithIcon price = Child<GUIPriceWithIcon>(parent, name);
		TestScene.Set(price, "priceLabel", label);
		TestScene.Set(price, "priceIcon", Child<tk2dSprite>(price.gameObject, "Icon"));
		return price;
	}

	[Fact]
	public void GunShopButtons_BuyShowsThePriceWithItsCurrency_UpgradeShowsOkAndTheUpgradePrice_RateMeHidesTheUpgrade()
	{
		TestScene.New();
		GUIGunShopButtonsControl buttons = null;
		GUIPriceWithIcon center = null, upgrade = null;
		tk2dTextMesh small = null, big = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("GunShopButtons");
			go.SetActive(false);
			buttons = go.AddComponent<GUIGunShopButtonsControl>();
			small = Child<tk2dTextMesh>(go, "SmallBuyLabel");
			big = Child<tk2dTextMesh>(go, "BigBuyLabel");
			TestScene.Set(buttons, "leftButton", CustomButton(go, "Left"));
			TestScene.Set(buttons, "centerButton", CustomButton(go, "Center"));
			TestScene.Set(buttons, "rightButton", CustomButton(go, "Right"));
			TestScene.Set(buttons, "centerButtonPrice", center = Price(go, "CenterPrice", small));
			TestScene.Set(buttons, "upgradePrice", upgrade = Price(go, "UpgradePrice", Child<tk2dTextMesh>(go, "UpgradeLabel")));
			TestScene.Set(buttons, "smallBuyLabel", small);
			TestScene.Set(buttons, "bigBuyLabel", big);
			go.SetActive(true);
		});
		Color green = new Color(120f / 255f, 197f / 255f, 33f / 255f), blue = new Color(14f / 255f, 176f / 255f, 234f / 255f);

		buttons.SetBuyState(new PriceDataInGame(new PriceTierManager.PriceTier(1000, InGameCurrencyType.Coins)));
		Assert.Equal(GUIGunShopButtonsControl.GunShopButtonState.Buy, buttons.CurrentState);
		Assert.True(small.gameObject.activeSelf);
		Assert.False(big.gameObject.activeSelf);
		Assert.Equal("1000", small.text);
		Assert.Equal("coins_store", center.PriceIcon.SpriteName);
		Assert.True(center.PriceIcon.gameObject.activeSelf);
		Assert.Equal(green, buttons.CenterButton.BackgroundColor);
		Assert.False(buttons.RightButton.gameObject.activeSelf);

		buttons.SetBuyState(new PriceDataInGame(new PriceTierManager.PriceTier(20, InGameCurrencyType.Gems)));
		Assert.True(big.gameObject.activeSelf);
		Assert.Equal("20", big.text);
		Assert.Equal("gems_store", center.PriceIcon.SpriteName);

		buttons.SetUpgradeState(InGameCurrencyType.Coins, 3000f);
		Assert.Equal(GUIGunShopButtonsControl.GunShopButtonState.ChooseUpgrade, buttons.CurrentState);
		Assert.True(buttons.RightButton.gameObject.activeSelf);
		Assert.Equal("3000", upgrade.PriceLabel.text);
		Assert.Equal("coins_store", upgrade.PriceIcon.SpriteName);
		Assert.Equal("gui.button.ok", big.text);
		Assert.False(center.PriceIcon.gameObject.activeSelf);
		Assert.Equal(blue, buttons.CenterButton.BackgroundColor);
		buttons.SetUpgradeState(InGameCurrencyType.Coins, 0f);
		Assert.False(buttons.RightButton.gameObject.activeSelf);

		buttons.SetUpgradeState(InGameCurrencyType.Gems, 15f);
		buttons.SetRateMeState();
		Assert.Equal(GUIGunShopButtonsControl.GunShopButtonState.RateMe, buttons.CurrentState);
		Assert.False(buttons.RightButton.gameObject.activeSelf);
		Assert.True(small.gameObject.activeSelf);
		Assert.Equal("gui.writeReview.button", small.text);
		Assert.Equal(green, buttons.CenterButton.BackgroundColor);
	}
}
