using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopWeaponsTests
{
	static void LoadGameData()
	{
		TestScene.NewUIManager();
		new GameObject("coins.1").AddComponent<CoinShopItem>().transform.parent = ShopManager.Instance.transform;
		new GameObject("gems.1").AddComponent<GemShopItem>().transform.parent = ShopManager.Instance.transform;
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		TestScene.Set(parser, "gunsData", Resources.Load<TextAsset>("Data/guns_data"));
		TestScene.Set(parser, "gunParamsData", Resources.Load<TextAsset>("Data/guns_params"));
		TestScene.Set(parser, "perksData", Resources.Load<TextAsset>("Data/perks_data"));
		TestScene.Set(parser, "gunPriceDatas", Resources.Load<TextAsset>("Data/guns_prices"));
		TestScene.Set(parser, "pricesData", Resources.Load<TextAsset>("Data/prices"));
		TestScene.Set(parser, "boosterData", Resources.Load<TextAsset>("Data/boosters"));
		TestScene.Set(parser, "cnShopItemPrice", Resources.Load<TextAsset>("Data/cn_shop_prices"));
	}

	static ShotgunGun CreateShotgun()
	{
		ShotgunGun gun = new GameObject("Shotgun").AddComponent<ShotgunGun>();
		TestScene.Set(gun, "gunId", GunID.Shotgun);
		TestScene.Set(gun, "gunParamsKey", "Shotgun");
		return gun;
	}

	[Fact]
	public void Gun_BuyingAndUpgradingSpendCoins_RefusedWhenShort_BoughtPerkShortensReload()
	{
		LoadGameData();
		ShotgunGun gun = CreateShotgun();
		Profile.Instance.Coins = 8000;

		Assert.False(gun.IsBought);
		Assert.False(gun.TryToUpgradeLevel());
		Assert.Equal(8000, Profile.Instance.Coins);

		Profile.Instance.Coins = 10500;
		Assert.True(gun.TryToUpgradeLevel());
		Assert.True(gun.IsBought);
		Assert.Equal(0, gun.Level);
		Assert.Equal(1500, Profile.Instance.Coins);

		Assert.True(gun.TryToUpgradeLevel());
		Assert.Equal(1, gun.Level);
		Assert.Equal(500, Profile.Instance.Coins);
		Assert.Equal(3000, gun.NextUpgradePriceAmount.CurrencyAmoount);
		Assert.False(gun.TryToUpgradeLevel());
		Assert.Equal(1, gun.Level);

		Assert.Equal(1.5f, gun.ReloadDuration, 3);
		gun.Take();
		Assert.Equal(1.3f, gun.ReloadDuration, 3);
		Assert.Equal(10, gun.Charger);
	}

	[Fact]
	public void Vip_OffUntilABoughtGiftSwitchesIt_ThenRunAmmoIsMultiplied()
	{
		LoadGameData();
		ShotgunGun gun = CreateShotgun();
		Assert.Equal(1, VIPFunctionManager.Instance.DayBullet);
		Assert.False(VIPFunctionManager.Instance.HasInfiniteBullet);
		gun.UpdateAmmo();
		Assert.Equal(40 / 2, gun.ShotsLeft);

		GiftItemData gift = new GiftItemData();
		gift.gems = 5;
		gift.effects = new List<GiftEffect> { new GiftEffect(1, GiftEvent.DoubleBullet, 2), new GiftEffect(-1, GiftEvent.InfiniteBullet) };
		gift.Get();

		Assert.Equal(5, Profile.Instance.Gems);
		Assert.Equal(2, VIPFunctionManager.Instance.DayBullet);
		Assert.True(VIPFunctionManager.Instance.HasInfiniteBullet);
		Assert.False(VIPFunctionManager.Instance.DayResurrection);
		gun.UpdateAmmo();
		Assert.Equal(80 / 2, gun.ShotsLeft);
	}

	[Fact]
	public void ShopItem_InGamePriceSpendsGems_RefusedWhenShort_StorePurchaseAnswersUnpaid()
	{
		LoadGameData();
		ShopItem gate = new GameObject("UnlockGateShopItem").AddComponent<ShopItem>();
		gate.UpdatePriceTier(new PriceTierManager.PriceTier(50, InGameCurrencyType.Gems));
		int purchases = 0;
		gate.OnShopItemPurchased += item => purchases++;
		Profile.Instance.Gems = 40;
		Assert.False(gate.TryBuy());
		Assert.Equal(40, Profile.Instance.Gems);
		Profile.Instance.Gems = 60;
		Assert.True(gate.TryBuy());
		Assert.Equal(10, Profile.Instance.Gems);
		Assert.Equal(1, purchases);

		GameObject packObject = new GameObject("gems.pack");
		packObject.transform.parent = ShopManager.Instance.transform;
		StoreKitShopItem pack = packObject.AddComponent<StoreKitShopItem>();
		pack.shopItemID = "gems.m";
		Assert.Same(pack, ShopManager.Instance.AvailibleInApps.Find(x => x.ShopItemID == "gems.m"));
		int paid = 0, failed = 0;
		pack.OnItemPurchased += item => paid++;
		pack.OnItemPurchaseFailed += item => failed++;
		Assert.True(pack.TryBuy());
		Assert.Equal(0, paid);
		Assert.Equal(1, failed);

		IAPManager.AnswersPaid = true;
		try
		{
			pack.TryBuy();
		}
		finally
		{
			IAPManager.AnswersPaid = false;
		}
		Assert.Equal(1, paid);
		Assert.Equal(1, failed);
	}

	[Fact]
	public void Boosters_StockBuyAndUpgrade_BoughtBoosterIsOnForTheRunOnly()
	{
		LoadGameData();
		BoosterManager manager = BoosterManager.Instance;
		BoosterShopItem headstart = new GameObject("Headstart").AddComponent<BoosterShopItem>();
		headstart.transform.parent = manager.transform;
		TestScene.Set(headstart, "boosterType", BoosterType.Headstart);
		TestScene.Set(headstart, "priceKey", "booster.headstart");

		manager.AddCount(BoosterType.Headstart, 2);
		manager.MinusCount(BoosterType.Headstart, 1);
		Assert.Equal(1, manager.GetBoosterByType(BoosterType.Headstart).AvailableCount);

		Profile.Instance.Coins = 400;
		Assert.False(headstart.TryBuy());
		Assert.False(manager.IsBoosterActive(BoosterType.Headstart));
		Profile.Instance.Coins = 600;
		Assert.True(headstart.TryBuy());
		Assert.Equal(100, Profile.Instance.Coins);
		Assert.True(manager.IsBoosterActive(BoosterType.Headstart));
		manager.ResetActiveBoosters();
		Assert.False(manager.IsAnyBoosterActive());

		Assert.Equal(5, headstart.CurrentBoostValue);
		manager.UpgradeBooster(BoosterType.Headstart);
		manager.UpgradeBooster(BoosterType.Headstart);
		manager.UpgradeBooster(BoosterType.Headstart);
		manager.UpgradeBooster(BoosterType.Headstart);
		Assert.Equal(3, headstart.BoosterLevel);
		Assert.True(manager.IsBoosterUpgradedToMax(BoosterType.Headstart));
		Assert.Equal(11, headstart.CurrentBoostValue);
	}
}
