using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OfferGatesTests
{
	// an offer for the M16 (not bought), a weapon manager that knows it, the gun's in-app item in the shop
	static OfferOutfit NewOutfitOffer(OfferType type, params Type[] conditions)
	{
		TestScene.New();
		TextParserManager data = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		TestScene.Set(data, "gunsData", Resources.Load<TextAsset>("Data/guns_data"));
		TestScene.Set(data, "gunPriceDatas", Resources.Load<TextAsset>("Data/guns_prices"));
		TestScene.Set(data, "pricesData", Resources.Load<TextAsset>("Data/prices"));
		GameObject gunsObject = new GameObject("GunViewController");
		gunsObject.SetActive(false);
		GunViewController guns = gunsObject.AddComponent<GunViewController>();
		RifleGun gun = new GameObject("M16").AddComponent<RifleGun>();
		TestScene.Set(gun, "gunId", GunID.M16);
		TestScene.Set(gun, "gunParamsKey", "M16");
		TestScene.Set(guns, "shootingGuns", new ShootingGun[] { gun });
		TestScene.Set(guns, "instance", guns);
		GameObject actorObject = new GameObject("Actor");
		actorObject.SetActive(false);
		TestScene.Set(actorObject.AddComponent<Actor>(), "instance", actorObject.GetComponent<Actor>());
		GameObject item = new GameObject("gun.m16");
		item.transform.parent = ShopManager.Instance.transform;
		item.AddComponent<StoreKitShopItem>().shopItemID = "gun.m16";

		GameObject go = new GameObject(type + "Offer");
		OfferOutfit offer = go.AddComponent<OfferOutfit>();
		TestScene.Set(offer, "offerType", type);
		TestScene.Set(offer, "offeredGunId", GunID.M16);
		List<PreValidCondition> list = new List<PreValidCondition>();
		foreach (Type condition in conditions)
		{
			list.Add((PreValidCondition)go.AddComponent(condition));
		}
		TestScene.Set(offer, "preValidConditions", list);
		return offer;
	}

	[Fact]
	public void SuperSaleWindow_HalfADayEveryFortnightAfterTwoDays_NoneOnceBought()
	{
		OfferOutfit offer = NewOutfitOffer(OfferType.OutfitSupperBuy, typeof(PreValidConditionSuperSaleTimer));
		PreValidConditionSuperSaleTimer timer = offer.GetComponent<PreValidConditionSuperSaleTimer>();
		Assert.False(timer.IsSatisfied());
		string key = OfferOutfit.SuperOfferStringByGunId(GunID.M16);
		CustomPlayerPrefs.SetString(key, DateTime.Now.AddDays(-1).ToString(), true);
		Assert.False(timer.IsSatisfied());
		CustomPlayerPrefs.SetString(key, DateTime.Now.AddDays(-2).AddHours(-3).ToString(), true);
		Assert.True(timer.IsSatisfied());
		CustomPlayerPrefs.SetString(key, DateTime.Now.AddDays(-2).AddHours(-13).ToString(), true);
		Assert.False(timer.IsSatisfied());
		CustomPlayerPrefs.SetString(key, DateTime.Now.AddDays(-16).AddHours(-3).ToString(), true);
		Assert.True(timer.IsSatisfied());

		GunViewController.Instance.GetShootingGunByID(GunID.M16).GunPurchased();
		Assert.False(timer.IsSatisfied());
	}

	[Fact]
	public void BuyOutfitGate_NeedsTheGunsInAppItemAndAnUnboughtGun_CoinPricedGunHasNoSuperSale()
	{
		OfferOutfit offer = NewOutfitOffer(OfferType.OutfitBuy, typeof(PreValidConditionBuyOutfit));
		Assert.True(offer.IsValid);
		UnityEngine.Object.DestroyImmediate(ShopManager.Instance.GetComponentInChildren<StoreKitShopItem>().gameObject);
		Assert.False(offer.IsValid);

		OfferOutfit superSale = NewOutfitOffer(OfferType.OutfitSupperBuy, typeof(PreValidConditionBuyOutfit));
		Assert.False(superSale.IsValid);
		offer = NewOutfitOffer(OfferType.OutfitBuy, typeof(PreValidConditionBuyOutfit));
		GunViewController.Instance.GetShootingGunByID(GunID.M16).GunPurchased();
		Assert.False(offer.IsValid);
	}

	[Fact]
	public void DoubleCoinsGate_OnlyWhileTheShopItemIsOfferedAndNotBought()
	{
		TestScene.New();
		GameObject item = new GameObject("dblc.m");
		item.transform.parent = ShopManager.Instance.transform;
		item.AddComponent<DoubleCoinsShopItem>().shopItemID = DoubleCoinsShopItem.DEFAULT_SHOP_ITEM_ID;
		GameObject go = new GameObject("DoubleCoinsOffer");
		Offer offer = go.AddComponent<Offer>();
		TestScene.Set(offer, "offerType", OfferType.DoubleCoins);
		TestScene.Set(offer, "preValidConditions", new List<PreValidCondition> { go.AddComponent<PreValidConditionDoubleCoins>() });
		Assert.True(offer.IsValid);
		DoubleCoinsShopItem.IsBought = true;
		Assert.False(offer.IsValid);
		DoubleCoinsShopItem.IsBought = false;
		item.GetComponent<ShopItem>().availible = false;
		Assert.False(new GameObject("Other").AddComponent<PreValidConditionDoubleCoins>().IsSatisfied());
	}

	[Fact]
	public void OfferIcon_OutfitBuyShowsTheOfferedGunsIcon_ElseTheOffersOwn()
	{
		OfferOutfit offer = NewOutfitOffer(OfferType.OutfitBuy);
		TestScene.Set(offer, "offerIconProposal", "offer_outfit");
		OutfitOfferInfo.OutfitOfferInfoDictionary icons = new OutfitOfferInfo.OutfitOfferInfoDictionary();
		TestScene.Set(icons, "pairs", new List<OutfitOfferInfo.OutfirOfferInfoPair> { new OutfitOfferInfo.OutfirOfferInfoPair { outfitID = GunID.M16, outfitIconName = "offer_m16" } });
		Assert.Equal("offer_outfit", offer.OfferIcon);
		TestScene.Set(offer.gameObject.AddComponent<OutfitOfferInfo>(), "outfitOfferInfoDic", icons);
		Assert.Equal("offer_m16", offer.OfferIcon);
		CustomPlayerPrefs.SetString(OfferManager.LAST_OFFERED_GUN_ID, GunID.Rifle.ToString(), true);
		Assert.Equal("offer_outfit", offer.OfferIcon);
	}
}
