using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class ShopFromStartTests
{
	// on the map with the first-game guide finished and the currencies a player earned before
	static void OnMapWith(int coins, int gems)
	{
		StartOnMap(() =>
		{
			PlayerPrefs.SetInt("Coins", coins);
			PlayerPrefs.SetInt("Gems", gems);
		});
		Play("frames 1");
	}

	static string Label(string path)
	{
		return Program.Find(path).GetComponent<Text>().text;
	}

	static UIScreens Current { get { return UIManager.Instance.CurrentScreen.ID; } }

	[Fact]
	public void Store_OpensFromTheMap_EachTabListsItsItemsWithPrices_ARealMoneyPackAnswersUnpaid()
	{
		OnMapWith(0, 0);
		Play("tap UIManager/MapUI/StoreButton");
		Assert.Equal(UIScreens.StoreUI, Current);
		Play("key Escape");
		Assert.False(EngineHost.HasQuit);

		Play("tap UIManager/StoreUI/BoostersButton");
		Assert.Equal(UIScreens.BonusesUI, Current);
		Assert.Equal("1000", Label("UIManager/BonusesUI/Items/Item0/BuyNode/Price/Label"));
		Assert.True(Program.Find("UIManager/BonusesUI/Gifts/SVIP").activeSelf);
		Play("tap UIManager/NavigationBar/BackButton");

		Play("tap UIManager/StoreUI/GemsButton");
		Transform gems = Program.Find("UIManager/GemsUI_new/ViewPort/Content").transform;
		Assert.Equal(7, gems.childCount);
		Assert.Equal("gems.1", gems.GetChild(0).GetComponent<GUIShopItem>().ShopItemInfo.ShopItemID);
		Play("tap UIManager/GemsUI_new/ViewPort/Content/ShopItem/BuyButton");
		Assert.Equal(0, Profile.Instance.Gems);
		Play("tap UIManager/NavigationBar/BackButton");

		Play("tap UIManager/StoreUI/CoinsButton");
		Assert.Equal(6, Program.Find("UIManager/CoinsUI_new/ViewPort/Content").transform.childCount);
		Play("tap UIManager/NavigationBar/BackButton");

		Play("tap UIManager/StoreUI/BatteriesButton");
		Assert.Equal(6, Program.Find("UIManager/GiftUI/ViewPort/Gifts").transform.childCount);
		Play("tap UIManager/GiftUI/ViewPort/Gifts/GiftItem/BuyButton");
		Assert.Empty(GiftManager.Instance.GD.FindAll(x => x.BuyNum > 0));
		Play("tap UIManager/NavigationBar/BackButton");
		Play("tap UIManager/NavigationBar/BackButton");
		Assert.Equal(UIScreens.MapUI, Current);
		Assert.False(EngineHost.HasQuit);
		EngineHost.Quit();
	}

	[Fact]
	public void Store_TheBoosterAndPackRowsShowTheirDescriptionsOnOpening()
	{
		OnMapWith(0, 0);
		Play("tap UIManager/MapUI/StoreButton");
		Play("tap UIManager/StoreUI/BoostersButton");
		Assert.Equal("Dash ahead for 5 seconds at the start", Label("UIManager/BonusesUI/Items/Item0/Description"));
		Assert.Equal("Score multiplier x2 for the run", Label("UIManager/BonusesUI/Items/Item1/Description"));
		Play("tap UIManager/NavigationBar/BackButton");
		Play("tap UIManager/StoreUI/GemsButton");
		Assert.Equal("Gem pouch: 60", Label("UIManager/GemsUI_new/ViewPort/Content/ShopItem/Description"));
		Play("tap UIManager/NavigationBar/BackButton");
		Play("tap UIManager/StoreUI/CoinsButton");
		Assert.Equal("Coin pouch: 1000", Label("UIManager/CoinsUI_new/ViewPort/Content/ShopItem/Description"));
		EngineHost.Quit();
	}

	[Fact]
	public void AnUpgradeOverTheCoinsHeld_OpensTheMiniBankWithACoinsPack_WhichAnswersUnpaid()
	{
		OnMapWith(300, 0);
		Play("tap UIManager/MapUI/StoreButton");
		Play("tap UIManager/StoreUI/BoostersButton");
		Play("tap UIManager/BonusesUI/Items/Item0/BuyNode/BuyButton");
		Assert.Equal(UIScreens.MiniBankPopup, Current);
		Assert.Equal("coins.1", Program.Find("UIManager/MiniBankPopup/MainPanel/Item").GetComponent<GUIShopItem>().ShopItemInfo.ShopItemID);
		Assert.Equal("Spend 6 to buy Coin pouch?", Label("UIManager/MiniBankPopup/MainPanel/Tips"));

		Play("tap UIManager/MiniBankPopup/MainPanel/Item/BuyButton");
		Assert.Equal(UIScreens.BonusesUI, Current);
		Assert.Equal(300, Profile.Instance.Coins);
		Assert.Equal(0, BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart).BoosterLevel);
		EngineHost.Quit();
	}

	[Fact]
	public void ABoosterUpgrade_RaisesItsLevel_ItsCellShowsTheNextPrice()
	{
		OnMapWith(5000, 0);
		Play("tap UIManager/MapUI/StoreButton");
		Play("tap UIManager/StoreUI/BoostersButton");
		Play("tap UIManager/BonusesUI/Items/Item0/BuyNode/BuyButton");
		Assert.Equal(1, BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart).BoosterLevel);
		Assert.Equal(4000, Profile.Instance.Coins);
		Assert.Equal(TextParserManager.Instance.GetPriceTierByKey("perk.price.1").CurrencyAmoount.ToString(), Label("UIManager/BonusesUI/Items/Item0/BuyNode/Price/Label"));
		EngineHost.Quit();
	}

	[Fact]
	public void TheDoubleMiniBank_OpensWhenTheStoreDataAsksForIt_WithTwoPacksCoveringTheNeed()
	{
		OnMapWith(0, 0);
		System.Reflection.FieldInfo remote = typeof(SwrveCustomResourceManager).GetField("resources", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		remote.SetValue(null, new Dictionary<string, object> { { "store.data", new Dictionary<string, object> { { "mini.bank.level", 2 } } } });
		try
		{
			Play("tap UIManager/MapUI/StoreButton");
			Play("tap UIManager/StoreUI/BoostersButton");
			Play("tap UIManager/BonusesUI/Items/Item0/BuyNode/BuyButton");
			Assert.Equal(UIScreens.MiniBankDoublePopup, Current);
			Assert.Equal("75000", Label("UIManager/MiniBankDoublePopup/LeftItem/Amount"));
			Assert.Equal("28000", Label("UIManager/MiniBankDoublePopup/RightItem/AmountSmall"));
			Play("tap UIManager/MiniBankDoublePopup/CloseButton");
			Assert.Equal(UIScreens.BonusesUI, Current);
		}
		finally
		{
			remote.SetValue(null, null);
			EngineHost.Quit();
		}
	}

	[Fact]
	public void Heroes_TheCarouselScrolls_BuyingAHeroTakesItsPriceOwnsAndSelectsIt_AnUpgradeRaisesItsLevel()
	{
		OnMapWith(20000, 0);
		Play("tap UIManager/MapUI/HeroesButton");
		Play("tap UIManager/HeroesUI/ScrollRight");
		Assert.Equal(OutfitID.M16, OutfitViewController.Instance.CurrentOutfitID);
		Assert.Equal(1.2f, Program.Find("UIManager/HeroesUI/Carousel/Content/M16").transform.localScale.x, 2);
		Assert.Equal(0.75f, Program.Find("UIManager/HeroesUI/Carousel/Content/BuddyGun").transform.localScale.x, 2);
		Assert.Equal("10000", Label("UIManager/HeroesUI/ShopButtons/BuyButton/Get/Price/Label"));

		Play("tap UIManager/HeroesUI/ShopButtons/BuyButton");
		Assert.Equal(UIScreens.BuyHeroPopup, Current);
		Play("tap UIManager/BuyHeroPopup/BuyButton");
		HeroOutfit m16 = OutfitViewController.Instance.GetHeroOutfitByID(OutfitID.M16);
		Assert.Equal(UIScreens.HeroesUI, Current);
		Assert.Equal(10000, Profile.Instance.Coins);
		Assert.Equal(0, m16.Level);
		Assert.Equal(OutfitID.M16, Profile.Instance.GetCurrentOutfitID());
		Assert.Equal("1000", Label("UIManager/HeroesUI/ShopButtons/UpgradeButton/Price/Label"));

		Play("tap UIManager/HeroesUI/ShopButtons/UpgradeButton");
		Assert.Equal(1, m16.Level);
		Assert.Equal(9000, Profile.Instance.Coins);
		EngineHost.Quit();
	}

	[Fact]
	public void Guns_BuyingAGunTakesItsPriceOwnsAndSelectsIt_TheUpgradePopupRaisesItsLevelAndPerks()
	{
		OnMapWith(10000, 0);
		Play("tap UIManager/MapUI/HeroesButton");
		Play("tap UIManager/HeroesUI/Tabs/GunButton");
		Play("tap UIManager/GunsUI/ScrollRight");
		Assert.Equal(GunID.M16, GunViewController.Instance.CurrentGunID);
		Assert.Equal(1.1f, Program.Find("UIManager/GunsUI/Carousel/Content/M16").transform.localScale.x, 2);
		Assert.Equal(0.7f, Program.Find("UIManager/GunsUI/Carousel/Content/BuddyGun").transform.localScale.x, 2);

		Play("tap UIManager/GunsUI/ShopButtons/BuyButton");
		Assert.Equal("6000", Label("UIManager/BuyGunPopup/BuyButton/Price/Label"));
		Play("tap UIManager/BuyGunPopup/BuyButton");
		Gun m16 = GunViewController.Instance.GetGunByID(GunID.M16);
		Assert.Equal(4000, Profile.Instance.Coins);
		Assert.Equal(0, m16.Level);
		Assert.Equal(GunID.M16, Profile.Instance.GetCurrentGunID());

		Play("tap UIManager/GunsUI/ShopButtons/UpgradeButton");
		Assert.Equal(UIScreens.UpgradeRolePopup, Current);
		Play("tap UIManager/UpgradeRolePopup/UpgradeButton");
		Assert.Equal(1, m16.Level);
		Assert.Equal(3000, Profile.Instance.Coins);
		Assert.True(m16.GetPerkByGunLevel(0).IsActive);
		Assert.Equal("3000", Label("UIManager/UpgradeRolePopup/UpgradeButton/Price/Label"));
		Assert.True(Program.Find("Intro/GunBuyEffect/Root").activeSelf);
		Play("frames 60");
		Assert.Null(Program.Find("Intro/GunBuyEffect/Root"));
		EngineHost.Quit();
	}

	[Fact]
	public void TheMapGiftButton_ShowsItsPackInTheGiftPopup_WhosePurchaseAnswersUnpaid()
	{
		OnMapWith(0, 0);
		Play("tap UIManager/MapUI/GiftButtons/HotGift");
		Assert.Equal(UIScreens.GiftPopup, Current);
		Play("frames 60");
		Assert.True(Program.Find("UIManager/GiftPopup/GiftView/Gift-HotGift/BuyButton").GetComponent<UITweenPosition>().enabled);
		Play("tap UIManager/GiftPopup/GiftView/Gift-HotGift/BuyButton");
		Assert.Equal(0, GiftManager.Instance.GetGiftDataByType(GiftName.HotGift).BuyNum);
		Assert.Equal(0, Profile.Instance.Coins);
		Play("tap UIManager/GiftPopup/GiftView/Gift-HotGift/CloseButton");
		Assert.Equal(UIScreens.MapUI, Current);
		EngineHost.Quit();
	}

	[Fact]
	public void TheMapGiftPacks_PutTheFirstHomeIconGiftInTheFirstSlot_ItsButtonOpensThatPack()
	{
		OnMapWith(0, 0);
		GiftDatas exclusive = GiftManager.Instance.GetGiftDataByType(GiftName.ExclusivePackage);
		Play("frames 30");
		Assert.NotNull(Program.Find("UIManager/MapUI/GiftPacks/Slot1/" + exclusive.id));
		Play("tap UIManager/MapUI/GiftPacks/Slot1");
		Assert.Equal(UIScreens.GiftPopup, Current);
		Assert.NotNull(Program.Find("UIManager/GiftPopup/GiftView/Gift-ExclusivePackage"));
		EngineHost.Quit();
	}

	[Fact]
	public void TheMapOfferButton_GivesTheGiftOffer_TheRewardScreenGrantsIt_ThenTheButtonShowsItsTimer()
	{
		OnMapWith(0, 0);
		OfferReward reward = OfferManager.Instance.GiftOffer.CurrentReward;
		Play("tap UIManager/MapUI/OfferButton");
		Assert.Equal(UIScreens.GiftRewardScreenUI, Current);
		Play("frames 500");
		Assert.Equal(UIScreens.MapUI, Current);
		Assert.Equal(OfferState.Timer, OfferManager.Instance.GiftOffer.CurrentState);
		Assert.True(Profile.Instance.Gems + Profile.Instance.Coins + BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart).AvailableCount > 0);
		Assert.Matches(@"^\d\d:\d\d:\d\d$", Label("UIManager/MapUI/OfferButton/Label"));
		EngineHost.Quit();
	}

	[Fact]
	public void Heroes_ADragOnTheCarousel_SnapsItToTheHeroItStopsNearest_AndSwitchesToThatHero()
	{
		OnMapWith(0, 0);
		Play("tap UIManager/MapUI/HeroesButton");
		Transform strip = Program.Find("UIManager/HeroesUI/Carousel/Content").transform;
		Assert.Equal(570f, strip.localPosition.x, 1);
		Play("drag UIManager/HeroesUI/Carousel/Content/BuddyGun left");
		Assert.Equal(OutfitID.Teach, OutfitViewController.Instance.CurrentOutfitID);
		Assert.Equal(570f - 2 * 115f, strip.localPosition.x, 1);
		EngineHost.Quit();
	}
}
