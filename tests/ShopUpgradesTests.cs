using System;
using UnityEngine;
using Xunit;

public class ShopUpgradesTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void BoosterUpgrade_PricedPerLevel_PurchaseRaisesTheLevelAndPays_ShortOfMoneyOrAtMaxBuysNothing()
	{
		RunObstaclesTests.Game();
		UpgradableShopItem upgrade = null;
		EngineHost.Build(() =>
		{
			upgrade = new GameObject("BaseMultiplierUpgrade").AddComponent<UpgradableShopItem>();
			upgrade.transform.parent = ShopManager.Instance.transform;
			TestScene.Set(upgrade, "connectedBooster", BoosterType.BaseMultiplier);
			TestScene.Set(upgrade, "prices", new[]
			{
				new UpgradePrice { price = 100, currency = InGameCurrencyType.Coins },
				new UpgradePrice { price = 5, currency = InGameCurrencyType.Gems },
				new UpgradePrice { price = 300, currency = InGameCurrencyType.Coins },
			});
		});
		BoosterShopItem booster = BoosterManager.Instance.GetBoosterByType(BoosterType.BaseMultiplier);
		Profile.Instance.Coins = 150;
		Profile.Instance.Gems = 0;
		Assert.Equal(100, upgrade.Price);

		Assert.True(upgrade.TryBuy());
		Assert.Equal(1, booster.BoosterLevel);
		Assert.Equal(50, Profile.Instance.Coins);
		Assert.Equal(5, upgrade.Price);
		Assert.Equal(InGameCurrencyType.Gems, upgrade.InGameCurrencyType);

		Assert.False(upgrade.TryBuy());
		Assert.Equal(1, booster.BoosterLevel);
		Profile.Instance.Gems = 5;
		Assert.True(upgrade.TryBuy());
		Profile.Instance.Coins = 1000;
		Assert.True(upgrade.TryBuy());
		Assert.Equal(3, booster.BoosterLevel);
		Assert.True(upgrade.IsMaxLevelReached);
		Assert.Equal(0, upgrade.Price);
		Assert.False(upgrade.TryBuy());
		Assert.Equal(700, Profile.Instance.Coins);
	}
}
