using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PreGameQuickBuyTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static PreGameBoosterPrice PriceView(BoosterType type)
	{
		PreGameBoosterPrice view = new GameObject(type + "Price").AddComponent<PreGameBoosterPrice>();
		BuyPropsButton button = Child(view, "Button").AddComponent<BuyPropsButton>();
		TestScene.Set(button, "topPanel", Child(button, "Top").AddComponent<Image>());
		TestScene.Set(button, "bottomPanel", Child(button, "Bottom").AddComponent<Image>());
		TestScene.Set(button, "labelText", Child(button, "Label").AddComponent<Text>());
		TestScene.Set(button, "buttonClick", Child(button, "Click").AddComponent<Button>());
		TestScene.Set(button, "pressedIcon", Child(button, "Pressed"));
		TestScene.Set(view, "boosterType", type);
		TestScene.Set(view, "targetButton", button);
		foreach (string text in new[] { "title", "price", "availableCount" }) TestScene.Set(view, text, Child(view, text).AddComponent<Text>());
		TestScene.Set(view, "useText", Child(view, "Use"));
		TestScene.Set(view, "icon", Child(view, "Icon").AddComponent<Image>());
		return view;
	}

	[Fact]
	public void PreGameOpen_ResetsBoosters_OwnedShowsCountAndUse_OtherShowsPriceAndTitle()
	{
		RunObstaclesTests.Game();
		PreGameBoosterPrice headstart = null, multiplier = null;
		TestScreen preGame = null;
		EngineHost.Build(() =>
		{
			preGame = new GameObject("PreGameUI").AddComponent<TestScreen>();
			preGame.ID = UIScreens.PreGameUI;
			headstart = PriceView(BoosterType.Headstart);
			multiplier = PriceView(BoosterType.BonusMultiplier);
			QuickPurchasesController quick = new GameObject("QuickPurchases").AddComponent<QuickPurchasesController>();
			TestScene.Set(quick, "preGameUI", preGame);
			TestScene.Set(quick, "boosterPriceViews", new[] { headstart, multiplier });
			TestScene.Set(ThirdPersonCameraControl.Instance, "cameraBoundsController", ThirdPersonCameraControl.Instance.gameObject.AddComponent<CameraBoundsController>());
		});
		ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentBottomOffset = 50;
		BoosterManager.Instance.AddCount(BoosterType.Headstart, 2);
		BoosterShopItem bonus = BoosterManager.Instance.GetBoosterByType(BoosterType.BonusMultiplier);
		TestScene.Set(bonus, "priceKey", "booster.bonusmultiplier");
		bonus.IsBoosterActivated = true;

		preGame.Open(false);
		Assert.False(bonus.IsBoosterActivated);
		Assert.Equal(0, ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentBottomOffset);
		Assert.Equal("x2", TestScene.Get<Text>(headstart, "availableCount").text);
		Assert.True(TestScene.Get<GameObject>(headstart, "useText").activeSelf);
		Assert.False(TestScene.Get<Text>(headstart, "price").gameObject.activeSelf);
		Assert.Equal("Headstart", TestScene.Get<Text>(headstart, "title").text);
		Assert.True(TestScene.Get<BuyPropsButton>(headstart, "targetButton").IsFreeUseAvailable);

		Assert.Equal(bonus.Price.ToString(), TestScene.Get<Text>(multiplier, "price").text);
		Assert.True(TestScene.Get<Image>(multiplier, "icon").gameObject.activeSelf);
		Assert.False(TestScene.Get<Text>(multiplier, "availableCount").gameObject.activeSelf);
		Assert.False(TestScene.Get<GameObject>(multiplier, "useText").activeSelf);
		Assert.Equal("Score multiplier", TestScene.Get<Text>(multiplier, "title").text);
		Assert.False(TestScene.Get<BuyPropsButton>(multiplier, "targetButton").IsFreeUseAvailable);

		TestScene.Get<BuyPropsButton>(headstart, "targetButton").IsPressed = true;
		Assert.False(TestScene.Get<GameObject>(headstart, "useText").activeSelf);
		Assert.False(TestScene.Get<Text>(headstart, "availableCount").gameObject.activeSelf);
	}
}
