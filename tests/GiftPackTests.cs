using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GiftPackTests
{
	const string HotGiftId = "c9ef924d637b4bc68c44691f97c720fa";

	static GiftManager NewGiftManager()
	{
		typeof(GiftManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		return GiftManager.Instance;
	}

	static void Parse(GiftManager gifts, string json)
	{
		typeof(GiftManager).GetMethod("GiftDataParsing", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(object[]), typeof(bool) }, null)
			.Invoke(gifts, new object[] { ((List<object>)MiniJSON.Json.Deserialize(json)).ToArray(), false });
	}

	static GiftDatas Gift(GiftManager gifts, string id)
	{
		return gifts.GD.Find(g => g.id == id);
	}

	[Fact]
	public void Catalogue_ServerGiftsMergeSortByWeight_AndComeBackFromTheLocalCache()
	{
		TestScene.New();
		GiftManager gifts = NewGiftManager();
		Assert.Equal(7, gifts.GD.Count);

		Parse(gifts, "[{\"id\":\"starter\",\"giftName\":\"Starter\",\"giftType\":5,\"giftWeight\":9,\"limitNum\":2,\"heros\":[3]}," +
			"{\"id\":\"ff2222b1fa08470e96714c66bfdf3f91\",\"giftName\":\"Coins x2\",\"giftWeight\":5}]");

		Assert.Equal(8, gifts.GD.Count);
		Assert.Equal("ff2222b1fa08470e96714c66bfdf3f91", gifts.GD[6].id);
		Assert.Equal("Coins x2", gifts.GD[6].giftName);
		Assert.Equal("starter", gifts.GD[7].id);
		Assert.Equal(GiftName.HotGift, gifts.GD[7].GiftType);

		GiftManager reloaded = NewGiftManager();
		Assert.Null(Gift(reloaded, "starter"));
		reloaded.LoadLocalConfigData();
		GiftDatas starter = Gift(reloaded, "starter");
		Assert.Equal("Starter", starter.giftName);
		Assert.Equal(2, starter.limitNum);
		Assert.Equal(new List<OutfitID> { (OutfitID)3 }, starter.heros);
		Assert.Equal("Coins x2", Gift(reloaded, "ff2222b1fa08470e96714c66bfdf3f91").giftName);
	}

	[Fact]
	public void PopupScheduler_AfterTheGuide_DailyOncePerDay_SessionOnce_AlwaysEveryTime_NeverWhenSoldOut()
	{
		TestScene.New();
		new GameObject("UIManager").AddComponent<UIManager>();
		GiftManager gifts = NewGiftManager();
		Parse(gifts, "[{\"id\":\"daily\",\"giftType\":5,\"giftArea\":0,\"popType\":1,\"limitNum\":1}," +
			"{\"id\":\"session\",\"giftType\":5,\"giftArea\":1,\"popType\":2,\"limitNum\":1}," +
			"{\"id\":\"always\",\"giftType\":1,\"giftArea\":4,\"popType\":3,\"limitNum\":1}]");

		Assert.False(gifts.CheckNeedOpenGiftPopup(UIScreens.MapUI));
		GuideManager.Instance.SetFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID);
		GuideManager.Instance.SetFinish(GuideManager.Instance.HERO_UPGRADE_GUIDE_ID);

		Assert.True(gifts.CheckNeedOpenGiftPopup(UIScreens.MapUI));
		Assert.False(gifts.CheckNeedOpenGiftPopup(UIScreens.MapUI));
		Assert.True(gifts.CheckNeedOpenGiftPopup(UIScreens.GameOverUI));
		Assert.False(gifts.CheckNeedOpenGiftPopup(UIScreens.GameOverUI));
		Assert.False(gifts.CheckNeedOpenGiftPopup(UIScreens.GiftUI));
		Assert.True(gifts.CheckNeedOpenGiftPopup(UIScreens.SecondChancePopup));
		Assert.True(gifts.CheckNeedOpenGiftPopup(UIScreens.SecondChancePopup));

		Gift(gifts, "always").BuyNum = 1;
		Assert.False(gifts.CheckNeedOpenGiftPopup(UIScreens.SecondChancePopup));
		Assert.Equal("Prefabs/UI/Popups/Gift/Gift-Revive", gifts.GiftUIPrefabs(Gift(gifts, "always")));
	}

	[Fact]
	public void PaidGift_GrantsItsItems_CountsTheBuy_AndIsSoldOut_UnknownProductGrantsNothing()
	{
		UIManager manager = TestScene.NewUIManager();
		TestScene.BoosterData();
		BoosterManager boosters = BoosterManager.Instance;
		foreach (BoosterType type in new[] { BoosterType.Headstart, BoosterType.BonusMultiplier })
		{
			GameObject booster = new GameObject(type.ToString());
			booster.transform.parent = boosters.transform;
			TestScene.Set(booster.AddComponent<BoosterShopItem>(), "boosterType", type);
		}
		GiftManager gifts = NewGiftManager();
		string removed = null;
		gifts.RemoveGiftItem = id => removed = id;
		MethodInfo pay = typeof(GiftManager).GetMethod("PayGiftSusses", BindingFlags.Instance | BindingFlags.NonPublic);

		pay.Invoke(gifts, new object[] { BundlePrefixResources.InAppPurchaseIDPrefix() + "no.such.gift" });
		Assert.Equal(0, Profile.Instance.Coins);
		Assert.Null(removed);

		pay.Invoke(gifts, new object[] { BundlePrefixResources.InAppPurchaseIDPrefix() + HotGiftId });
		Assert.Equal(10000, Profile.Instance.Coins);
		Assert.Equal(10, Profile.Instance.Gems);
		Assert.Equal(5, boosters.GetBoosterByType(BoosterType.Headstart).AvailableCount);
		Assert.Equal(5, boosters.GetBoosterByType(BoosterType.BonusMultiplier).AvailableCount);
		Assert.Equal(HotGiftId, removed);
		Assert.Equal(1, Gift(gifts, HotGiftId).BuyNum);
		Assert.False(Gift(gifts, HotGiftId).CanBuy);
		DialogPopup dialog = (DialogPopup)UIManager.GetByOpen(UIScreens.DialogPopup);
		Assert.Same(dialog, manager.CurrentScreen);
		Assert.Equal("SUPER VALUE BAG Purchase Successfully", dialog.content.text);
	}
}
