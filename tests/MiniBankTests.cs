using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniBankTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static T Add<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static MiniBankShopItemInfo Info(Component parent, string name)
	{
		MiniBankShopItemInfo info = new MiniBankShopItemInfo();
		info.icon = Add<Image>(parent, name + "Icon");
		info.itemName = Add<Text>(parent, name + "Name");
		info.amountLabel = Add<Text>(parent, name + "Amount");
		info.amountLabelSmall = Add<Text>(parent, name + "AmountSmall");
		info.PresentLabel = Add<Text>(parent, name + "Present");
		info.currencyIcon = Add<Image>(parent, name + "Currency");
		info.freeAmount = Add<Text>(parent, name + "Free");
		info.freeNumberAmount = Add<Text>(parent, name + "FreeNumber");
		info.price = Add<PriceWithIcon>(parent, name + "Price");
		TestScene.Set(info.price, "priceLabel", Add<Text>(info.price, "Label"));
		TestScene.Set(info.price, "priceIcon", Add<Image>(info.price, "Icon"));
		TestScene.Set(info, "buttonContentRoot", Add<RectTransform>(parent, name + "Content"));
		TestScene.Set(info, "buttonBadge", Add<RectTransform>(parent, name + "Badge"));
		TestScene.Set(info, "badgeTween", Add<UITweenRotation>(parent, name + "BadgeTween"));
		Button button = Add<Button>(parent, name + "Button");
		button.image = button.gameObject.AddComponent<Image>();
		TestScene.Set(info, "button", button);
		return info;
	}

	static GemShopItem Pack(string id, int tier, int quantity)
	{
		GemShopItem pack = new GameObject(id).AddComponent<GemShopItem>();
		pack.transform.parent = ShopManager.Instance.transform;
		pack.shopItemID = id;
		pack.tier = tier;
		TestScene.Set(pack, "quantity", quantity);
		return pack;
	}

	[Fact]
	public void MiniBank_ShowsTwoPacksSmallerOneCompact_StoreBuyStaysOpenUnpaid_CloseTellsNotCompleted()
	{
		RunObstaclesTests.Game();
		MiniBankDoublePopup popup = null;
		GemShopItem small = null, big = null;
		GameObject left = null, close = null;
		EngineHost.Build(() =>
		{
			GameObject heroes = new GameObject("HeroesUI");
			heroes.SetActive(false);
			TestScene.Get<Dictionary<UIScreens, BaseUI>>(UIManager.Instance, "opendUIMap")[UIScreens.HeroesUI] = heroes.AddComponent<HeroesUI>();
			GameObject go = new GameObject("MiniBankDoublePopup");
			go.AddComponent<RectTransform>();
			go.SetActive(false);
			popup = go.AddComponent<MiniBankDoublePopup>();
			popup.ID = UIScreens.MiniBankDoublePopup;
			left = new GameObject("LeftBuy");
			close = new GameObject("Close");
			TestScene.Set(popup, "buttonClose", close);
			TestScene.Set(popup, "leftBuyButton", left);
			TestScene.Set(popup, "rightBuyButton", new GameObject("RightBuy"));
			TestScene.Set(popup, "headerText", Add<Text>(popup, "Header"));
			TestScene.Set(popup, "leftItem", Info(popup, "Left"));
			TestScene.Set(popup, "rightItem", Info(popup, "Right"));
			TestScene.Set(popup, "rightItemCell", new GameObject("RightCell"));
			small = Pack("gems.small", 1, 10);
			big = Pack("gems.big", 5, 60);
		});
		BoosterShopItem headstart = BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart);
		Profile.Instance.Gems = 0;
		List<bool> closed = new List<bool>();
		MiniBankDoublePopup.OnMiniBankClose += closed.Add;

		popup.Open(false);
		popup.SetUpMiniBank(new List<StoreKitShopItem> { small, big }, headstart);
		EngineHost.RunFrames(1);
		MiniBankShopItemInfo leftInfo = TestScene.Get<MiniBankShopItemInfo>(popup, "leftItem");
		MiniBankShopItemInfo rightInfo = TestScene.Get<MiniBankShopItemInfo>(popup, "rightItem");
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("gui.minibank.double.header.gems"), TestScene.Get<Text>(popup, "headerText").text);
		Assert.Same(small, leftInfo.connectedShopItem);
		Assert.Same(big, rightInfo.connectedShopItem);
		Assert.Equal("10", leftInfo.amountLabelSmall.text);
		Assert.Equal("60", rightInfo.amountLabel.text);
		Assert.True(TestScene.Get<GameObject>(popup, "rightItemCell").activeSelf);

		UIHost.Click(left);
		Assert.True(popup.IsShow);
		Assert.Empty(closed);
		Assert.Equal(0, Profile.Instance.Gems);
		Assert.Equal(0, headstart.AvailableCount);

		UIHost.Click(close);
		MiniBankDoublePopup.OnMiniBankClose -= closed.Add;
		Assert.Equal(new List<bool> { false }, closed);
		Assert.False(popup.IsShow);
	}
}
