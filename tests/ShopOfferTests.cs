using UnityEngine;
using Xunit;

public class ShopOfferTests
{
	static void LoadBoosters()
	{
		TestScene.New();
		TestScene.BoosterData();
		TestScene.Booster(BoosterType.BaseMultiplier);
		UpgradableShopItem upgrade = new GameObject("BaseMultiplierUpgrade").AddComponent<UpgradableShopItem>();
		upgrade.transform.parent = ShopManager.Instance.transform;
		TestScene.Set(upgrade, "connectedBooster", BoosterType.BaseMultiplier);
	}

	[Fact]
	public void RankConverter_OldExpBecomesBaseMultiplierLevels_AndTheKeyIsDropped()
	{
		LoadBoosters();
		CustomPlayerPrefs.SetInt("EXPCount", 3000);
		EngineHost.Build(() => new GameObject("Converter").AddComponent<RankToBaseMultiplierConverter>());
		EngineHost.RunFrames(1);

		Assert.Equal(2, BoosterManager.Instance.GetBoosterByType(BoosterType.BaseMultiplier).BoosterLevel);
		Assert.False(CustomPlayerPrefs.HasKey("EXPCount"));
	}

	[Fact]
	public void RankConverter_NoExpChangesNothing_TopRankStopsAtTheMaxLevel()
	{
		LoadBoosters();
		EngineHost.Build(() => new GameObject("Converter").AddComponent<RankToBaseMultiplierConverter>());
		EngineHost.RunFrames(1);
		Assert.Equal(0, BoosterManager.Instance.GetBoosterByType(BoosterType.BaseMultiplier).BoosterLevel);

		CustomPlayerPrefs.SetInt("EXPCount", 50000);
		EngineHost.Build(() => new GameObject("Converter").AddComponent<RankToBaseMultiplierConverter>());
		EngineHost.RunFrames(1);
		Assert.True(BoosterManager.Instance.IsBoosterUpgradedToMax(BoosterType.BaseMultiplier));
	}

	[Fact]
	public void CoinValue_ThreeTimesTheType_DoubleCoinsBoughtRaisesTheRunType_ClampedAtX8()
	{
		TestScene.New();
		Assert.Equal(3, CoinTypeControl.ValueByType(CoinType.TypeX1));
		Assert.Equal(24, CoinTypeControl.ValueByType(CoinType.TypeX8));
		Assert.Equal(CoinType.TypeX1, CoinTypeControl.GlobalCoinType);

		DoubleCoinsShopItem.IsBought = true;
		Assert.Equal(CoinType.TypeX2, CoinTypeControl.GlobalCoinType);
		CoinTypeControl.ChangeGlobalCoinsTypeByValue(5);
		try
		{
			Assert.Equal(CoinType.TypeX8, CoinTypeControl.GlobalCoinType);
		}
		finally
		{
			CoinTypeControl.ChangeGlobalCoinsTypeByValue(-5);
		}
	}
}
