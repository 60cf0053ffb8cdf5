// MainNew's shop: the ShopManager with the shop items the scene holds, the heroes and guns the data names, and the
// offers.
using System;
using System.Collections.Generic;
using UnityEngine;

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
		// each gun's class in GunID order, as its mission key, sounds and perks name it; the chicken shoots as a rifle
		Type[] gunClasses = { typeof(RifleGun), typeof(RifleGun), typeof(SoldierGun), typeof(ShotgunGun), typeof(WizardGun), typeof(RifleGun), typeof(PirateGun), typeof(AstronautGun), typeof(SpriteGun), typeof(TeachGun), typeof(RamboGun), typeof(SuperGun) };
		foreach (GunID id in Enum.GetValues(typeof(GunID)))
		{
			if (shootingGuns.Exists(x => x.GunId == id)) continue;
			ShootingGun gun = (ShootingGun)Child(guns.gameObject, id.ToString()).AddComponent(gunClasses[(int)id]);
			Set(gun, "gunId", id);
			Set(gun, "gunParamsKey", id.ToString());
			shootingGuns.Add(gun);
		}
		Set(guns, "shootingGuns", shootingGuns.ToArray());

		// the offers DefineCurrentOffer chooses from, each with the conditions that make it valid
		GameObject offersRoot = new GameObject("OfferManager");
		OfferManager offerManager = offersRoot.AddComponent<OfferManager>();
		Offer gift = Offer<Offer>(offersRoot, "Gift", OfferType.Gift, OfferEventType.Gift);
		Set(gift.gameObject.AddComponent<OfferTimer>(), "linkedOffer", gift);
		List<Offer> offers = new List<Offer> { gift,
			Offer<Offer>(offersRoot, "Advertisement", OfferType.Advertisement, OfferEventType.Video, typeof(PreValidConditionVideo)),
			Offer<Offer>(offersRoot, "LikeApp", OfferType.LikeApp, OfferEventType.RateApp, typeof(PreValidConditionRate)),
			Offer<Offer>(offersRoot, "FacebookInvite", OfferType.FacebookInvite, OfferEventType.Invite, typeof(PreValidConditionInvite)),
			Offer<Offer>(offersRoot, "FacebookLogin", OfferType.FacebookLogin, OfferEventType.Login, typeof(PreValidConditionFacebookLogin), typeof(PreValidConditionFacebookTimer)),
			Offer<Offer>(offersRoot, "DoubleCoins", OfferType.DoubleCoins, OfferEventType.Video, typeof(PreValidConditionDoubleCoins)) };
		OfferOutfit outfitBuy = Offer<OfferOutfit>(offersRoot, "OutfitBuy", OfferType.OutfitBuy, OfferEventType.Video, typeof(PreValidConditionBuyOutfit), typeof(PreValidConditionPayment));
		OutfitOfferInfo icons = outfitBuy.gameObject.AddComponent<OutfitOfferInfo>();
		OutfitOfferInfo.OutfitOfferInfoDictionary iconNames = new OutfitOfferInfo.OutfitOfferInfoDictionary();
		Set(icons, "outfitOfferInfoDic", iconNames);
		offers.Add(outfitBuy);
		List<OfferOutfit> superOffers = new List<OfferOutfit>();
		foreach (GunID id in Enum.GetValues(typeof(GunID)))
		{
			Get<List<OutfitOfferInfo.OutfirOfferInfoPair>>(iconNames, "pairs").Add(new OutfitOfferInfo.OutfirOfferInfoPair { outfitID = id, outfitIconName = "proposal_" + id.ToString().ToLower() });
			OfferOutfit test = Offer<OfferOutfit>(offersRoot, "OutfitTest" + id, OfferType.OutfitTest, OfferEventType.Video, typeof(PreValidConditionNode));
			Set(test, "offeredGunId", id);
			test.gameObject.AddComponent<TapToReplayControl>();
			offers.Add(test);
			OfferOutfit sale = Offer<OfferOutfit>(offersRoot, "OutfitSupperBuy" + id, OfferType.OutfitSupperBuy, OfferEventType.Video, typeof(PreValidConditionBuyOutfit), typeof(PreValidConditionSuperSaleTimer));
			Set(sale, "offeredGunId", id);
			superOffers.Add(sale);
		}
		Set(offerManager, "offers", offers);
		Set(offerManager, "superOutfitOffers", superOffers);

		// the map's offer button fades the black overlay
		if (UIManager.Instance.excessiveBlack == null)
			UIManager.Instance.excessiveBlack = Child(UIManager.Instance.gameObject, "ExcessiveBlack").AddComponent<ExcessiveBlack>();
	}

	static T Offer<T>(GameObject root, string name, OfferType type, OfferEventType eventType, params Type[] conditions) where T : Offer
	{
		GameObject go = Child(root, name);
		T offer = go.AddComponent<T>();
		string text = type == OfferType.Gift ? "prize" : type == OfferType.OutfitTest ? "outfit.try" : type == OfferType.OutfitBuy || type == OfferType.OutfitSupperBuy ? "outfit.buy" : type.ToString().ToLower();
		Set(offer, "offerType", type);
		Set(offer, "offerEventType", eventType);
		Set(offer, "offerTextProposal", "offer.text.proposal." + text);
		Set(offer, "offerTextWin", "offer.text.win." + text);
		Set(offer, "offerIconProposal", "proposal_" + type.ToString().ToLower());
		List<PreValidCondition> preValid = new List<PreValidCondition>();
		foreach (Type condition in conditions)
			preValid.Add((PreValidCondition)go.AddComponent(condition));
		Set(offer, "preValidConditions", preValid);
		return offer;
	}

	static T Pack<T>(GameObject shop, string id, int tier, int quantity) where T : StoreKitShopItem
	{
		T item = Child(shop, id).AddComponent<T>();
		item.shopItemID = id;
		item.tier = tier;
		item.shopTitle = "gui.store." + id;
		item.ShopDescription = LocalisationManager.Instance.GetTextByKey(item.shopTitle) + ": " + quantity;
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
