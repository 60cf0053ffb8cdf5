using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopPacksTests : IDisposable
{
	public void Dispose()
	{
		IAPManager.AnswersPaid = false;
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void CurrencyPacks_UnpaidPurchaseFailsAndGivesNothing_PaidOneGivesTierTimesPerBuxCoins_GemsGoToTheNativeStoreWithTheirQuantity()
	{
		RunObstaclesTests.Game();
		CoinShopItem coins = null;
		GemShopItem gems = null;
		EngineHost.Build(() =>
		{
			coins = new GameObject("Coins2").AddComponent<CoinShopItem>();
			coins.transform.parent = ShopManager.Instance.transform;
			coins.shopItemID = "coins.pack2";
			coins.tier = 2;
			gems = new GameObject("Gems3").AddComponent<GemShopItem>();
			gems.transform.parent = ShopManager.Instance.transform;
			gems.shopItemID = "gems.pack3";
			gems.tier = 3;
			TestScene.Set(gems, "quantity", 50);
		});
		Assert.Contains(coins, ShopManager.Instance.CoinsPurchases);
		Assert.Contains(gems, ShopManager.Instance.GemsPurchases);
		List<StoreKitShopItem> failed = new List<StoreKitShopItem>(), bought = new List<StoreKitShopItem>();
		coins.OnItemPurchaseFailed += failed.Add;
		coins.OnItemPurchased += bought.Add;
		Profile.Instance.Coins = 10;
		Profile.Instance.Gems = 1;

		Assert.True(coins.TryBuy());
		Assert.Equal(new List<StoreKitShopItem> { coins }, failed);
		Assert.Empty(bought);
		Assert.Equal(10, Profile.Instance.Coins);

		IAPManager.AnswersPaid = true;
		Assert.True(coins.TryBuy());
		Assert.Equal(new List<StoreKitShopItem> { coins }, bought);
		Assert.Equal(10 + 2 * ShopManager.Instance.CoinsPerBux, Profile.Instance.Coins);
		Assert.True(gems.TryBuy());
		Assert.Equal("{\"cu\":{\"Gems\":50}}", SwrveActionManager.Instance.DefaultRewards["gems.pack3"]);
		Assert.Equal(1, Profile.Instance.Gems);
	}
}
