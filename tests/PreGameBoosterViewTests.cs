using UnityEngine;
using Xunit;

public class PreGameBoosterViewTests
{
	[Fact]
	public void BoosterPanelClick_UsesAnOwnedOne_ElseBuysWithCoins_NoMoneyIsTold_PressedPanelIgnoresClicks()
	{
		TestScene.NewUIManager();
		GUICustomizablePanelButton button = null;
		PreGameBoosterView view = null;
		GameObject normal = null, pressed = null;
		EngineHost.Build(() =>
		{
			TestScene.BoosterData();
			BoosterShopItem headstart = TestScene.Booster(BoosterType.Headstart, "booster.headstart");
			new GameObject("coins.1").AddComponent<CoinShopItem>().transform.parent = ShopManager.Instance.transform;
			button = new GameObject("Panel").AddComponent<GUICustomizablePanelButton>();
			normal = new GameObject("Normal");
			pressed = new GameObject("Pressed");
			TestScene.Set(button, "button", button.gameObject.AddComponent<tk2dUIItem>());
			TestScene.Set(button, "normalState", normal);
			TestScene.Set(button, "pressedState", pressed);
			GameObject go = new GameObject("HeadstartView");
			go.SetActive(false);
			view = go.AddComponent<PreGameBoosterView>();
			TestScene.Set(view, "boosterType", BoosterType.Headstart);
			TestScene.Set(view, "button", button);
			go.SetActive(true);
		});
		EngineHost.RunFrames(1);
		BoosterShopItem info = BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart);
		int noMoney = 0;
		System.Action told = () => noMoney++;
		PreGameBoosterView.OnNoMoney += told;
		try
		{
			Profile.Instance.Coins = 100;
			button.Button.SimulateClick();
			Assert.Equal(1, noMoney);
			Assert.False(button.IsPressed);
			Assert.False(info.IsBoosterActivated);

			BoosterManager.Instance.AddCount(BoosterType.Headstart, 1);
			button.Button.SimulateClick();
			Assert.True(button.IsPressed);
			Assert.True(pressed.activeSelf);
			Assert.False(normal.activeSelf);
			Assert.True(info.IsBoosterActivated);
			Assert.Equal(0, info.AvailableCount);
			button.Button.SimulateClick();
			Assert.Equal(1, noMoney);

			view.ResetBoosterView();
			Assert.False(button.IsPressed);
			Assert.False(info.IsBoosterActivated);

			Profile.Instance.Coins = 600;
			button.Button.SimulateClick();
			Assert.True(button.IsPressed);
			Assert.True(info.IsBoosterActivated);
			Assert.Equal(100, Profile.Instance.Coins);
		}
		finally
		{
			PreGameBoosterView.OnNoMoney -= told;
		}
	}
}
