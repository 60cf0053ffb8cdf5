// MainNew's shop: the ShopManager with the shop items the scene holds, the heroes and guns the data names, the offers,
// and the pay-type panel of the navigation bar that the store's screens look up.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	static void Shop()
	{
		GameObject shop = new GameObject("ShopManager");
		shop.AddComponent<ShopManager>();
		for (int i = 1; i <= 6; i++)
		{
			Pack<GemShopItem>(shop, "gems." + i, i, new[] { 60, 130, 350, 800, 1600, 4300 }[i - 1]);
			Set(Pack<CoinShopItem>(shop, "coins." + i, i, new[] { 1000, 2200, 6000, 14000, 28000, 75000 }[i - 1]), "priceKey", "coins." + i);
		}
		Pack<GemShopItem>(shop, "gems.ad", 0, 1);
		for (int i = 1; i <= 3; i++)
			Pack<EnergyShopItem>(shop, "energy." + i, i, new[] { 5, 12, 35 }[i - 1]);
		Pack<DoubleCoinsShopItem>(shop, DoubleCoinsShopItem.DEFAULT_SHOP_ITEM_ID, 2, 0);
		foreach (GunID gun in Enum.GetValues(typeof(GunID)))
			if (gun != GunID.BuddyGun && gun != GunID.SuperGun)
				Set(Pack<OutfitShopItem>(shop, "gun." + gun.ToString().ToLower(), (int)gun, 0), "gunID", gun);

		// the boosters' upgrades: a price a level, from the price table's upgrade rows
		TextParserManager data = TextParserManager.Instance;
		UpgradePrice[] prices = new UpgradePrice[3];
		for (int i = 0; i < prices.Length; i++)
		{
			PriceTierManager.PriceTier tier = data.GetPriceTierByKey("perk.price." + i);
			prices[i] = new UpgradePrice { price = tier.CurrencyAmoount, currency = tier.Currency };
		}
		foreach (BoosterType booster in new[] { BoosterType.Headstart, BoosterType.BonusMultiplier, BoosterType.AmmoBonus, BoosterType.BaseMultiplier })
			Upgrade(shop, booster.ToString(), prices, AbilityType.None, booster);

		// bought in a run at the price its button gives
		foreach (string item in new[] { "saveMeShopItem", "ammoShopItem", "airStrikeShopItem", "goldenRushShopItem", "magnetShopItem" })
		{
			ShopItem shopItem = Child(shop, item).AddComponent<ShopItem>();
			shopItem.shopItemID = item;
			Set(shop.GetComponent<ShopManager>(), item, shopItem);
		}

		// the heroes and guns the data names
		OutfitViewController outfits = OutfitViewController.Instance;
		List<HeroOutfit> heroes = new List<HeroOutfit>(outfits.HeroOutfits);
		foreach (OutfitID id in Enum.GetValues(typeof(OutfitID)))
		{
			HeroOutfit hero = heroes.Find(x => x.outfitId == id);
			if (hero == null)
			{
				hero = Child(outfits.gameObject, id.ToString()).AddComponent<HeroOutfit>();
				hero.outfitId = id;
				heroes.Add(hero);
			}
			Set(hero, "heroParamsKey", id.ToString());
		}
		Set(outfits, "heroOutfits", heroes.ToArray());
		GunViewController guns = GunViewController.Instance;
		List<ShootingGun> shootingGuns = new List<ShootingGun>(guns.ShootingGuns);
		foreach (GunID id in Enum.GetValues(typeof(GunID)))
		{
			if (shootingGuns.Exists(x => x.GunId == id)) continue;
			RifleGun gun = Child(guns.gameObject, id.ToString()).AddComponent<RifleGun>();
			Set(gun, "gunId", id);
			Set(gun, "gunParamsKey", id.ToString());
			shootingGuns.Add(gun);
		}
		Set(guns, "shootingGuns", shootingGuns.ToArray());

		// the map's Store button opens the bar's first function screen
		NavigationBarManager navigation = UIManager.Instance.navigationBar;
		if (Get<UIScreens[]>(navigation, "functionScreens").Length == 0)
			Set(navigation, "functionScreens", new[] { UIScreens.StoreUI });

		// the store's pay-type choice sits in the navigation bar, where GemsUI_new and GiftUI look for it
		GameObject bar = navigation.gameObject;
		GameObject panel = Child(bar, "PayTypeButtonPanel");
		panel.AddComponent<RectTransform>();
		GameObject[] payButtons = new GameObject[3];
		for (int i = 0; i < payButtons.Length; i++)
		{
			payButtons[i] = Child(panel, ((PayTypeItem.PayType)i).ToString() + "Button");
			payButtons[i].AddComponent<Image>();
		}
		PayTypeItem payType = panel.AddComponent<PayTypeItem>();
		Set(payType, "m_payTypeButton", payButtons);
		Set(payType, "m_selectColor", Color.green);
		Set(payType, "m_normalColor", Color.white);
	}

	static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
	}

	static T Pack<T>(GameObject shop, string id, int tier, int quantity) where T : StoreKitShopItem
	{
		T item = Child(shop, id).AddComponent<T>();
		item.shopItemID = id;
		item.tier = tier;
		item.shopTitle = "gui.store." + id;
		item.iconName = id;
		Set(item, "quantity", quantity);
		return item;
	}

	static void Upgrade(GameObject shop, string name, UpgradePrice[] prices, AbilityType ability, BoosterType booster)
	{
		UpgradableShopItem item = Child(shop, name + "Upgrade").AddComponent<UpgradableShopItem>();
		item.shopItemID = name.ToLower() + ".upgrade";
		item.iconName = name;
		Set(item, "prices", prices);
		Set(item, "connectedAbility", ability);
		Set(item, "connectedBooster", booster);
	}
}
