using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PreGameBoostersTests
{
	[Fact]
	public void BoosterButton_UsesAnOwnedOneFirst_ThenBuys_NoMoneyIsToldAndLeavesItUp_NoAdNoFreeOne()
	{
		TestScene.NewUIManager();
		BuyPropsButton button = null;
		PreGameBooster booster = null;
		GameObject pressedIcon = null, adButton = null;
		EngineHost.Build(() =>
		{
			TestScene.BoosterData();
			BoosterShopItem headstart = TestScene.Booster(BoosterType.Headstart, "booster.headstart");
			new GameObject("coins.1").AddComponent<CoinShopItem>().transform.parent = ShopManager.Instance.transform;

			button = new GameObject("HeadstartButton").AddComponent<BuyPropsButton>();
			pressedIcon = new GameObject("Pressed");
			TestScene.Set(button, "topPanel", new GameObject("Top").AddComponent<Image>());
			TestScene.Set(button, "bottomPanel", new GameObject("Bottom").AddComponent<Image>());
			TestScene.Set(button, "labelText", new GameObject("Label").AddComponent<Text>());
			TestScene.Set(button, "buttonClick", new GameObject("Click").AddComponent<Button>());
			TestScene.Set(button, "pressedIcon", pressedIcon);
			booster = new GameObject("HeadstartBooster").AddComponent<PreGameBooster>();
			TestScene.Set(booster, "boosterType", BoosterType.Headstart);
			TestScene.Set(booster, "button", button);
			Transform panel = new GameObject("Boosters").transform;
			booster.transform.parent = panel;
			GameObject byAd = new GameObject("BoosterByAd");
			byAd.transform.parent = panel;
			adButton = new GameObject("Object");
			adButton.transform.parent = byAd.transform;
			byAd.AddComponent<PreGameBoosterByAd>();
		});
		EngineHost.RunFrames(1);
		int noMoney = 0;
		System.Action told = () => noMoney++;
		PreGameBooster.OnNoMoney += told;
		try
		{
			Profile.Instance.Coins = 100;
			UIHost.Click(adButton);
			Assert.False(button.IsPressed);
			Assert.NotEqual(GameState.IsPaused, GameStateMachine.Instance.CurrentState);

			UIHost.Click(button.button.gameObject);
			Assert.Equal(1, noMoney);
			Assert.False(button.IsPressed);
			Assert.False(booster.BoosterInfo.IsBoosterActivated);
			Assert.Equal(100, Profile.Instance.Coins);

			BoosterManager.Instance.AddCount(BoosterType.Headstart, 1);
			UIHost.Click(button.button.gameObject);
			Assert.True(button.IsPressed);
			Assert.True(pressedIcon.activeSelf);
			Assert.False(button.button.enabled);
			Assert.True(booster.BoosterInfo.IsBoosterActivated);
			Assert.Equal(0, booster.BoosterInfo.AvailableCount);
			UIHost.Click(button.button.gameObject);
			Assert.Equal(100, Profile.Instance.Coins);

			booster.ResetBoosterView();
			Assert.False(button.IsPressed);
			Assert.False(booster.BoosterInfo.IsBoosterActivated);

			Profile.Instance.Coins = 600;
			UIHost.Click(button.button.gameObject);
			Assert.True(button.IsPressed);
			Assert.True(booster.BoosterInfo.IsBoosterActivated);
			Assert.Equal(100, Profile.Instance.Coins);
			Assert.Equal(1, noMoney);
		}
		finally
		{
			PreGameBooster.OnNoMoney -= told;
		}
	}
}
