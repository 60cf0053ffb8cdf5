using UnityEngine;
using Xunit;

public class RedeemCodeTests
{
	[Fact]
	public void RedeemedGift_GivesItsCoinsGemsAndBoosters_UnknownCodeGivesNothing()
	{
		TestScene.New();
		BoosterShopItem headstart = TestScene.Booster(BoosterType.Headstart);
		BoosterShopItem multiplier = TestScene.Booster(BoosterType.BonusMultiplier);
		Profile.Instance.Coins = 100;

		RedeemCodeManager.Instance.RedeemSuccess(BundlePrefixResources.InAppPurchaseIDPrefix() + "20Gift");
		Assert.Equal(20100, Profile.Instance.Coins);
		Assert.Equal(5, Profile.Instance.Gems);
		Assert.Equal(3, headstart.AvailableCount);
		Assert.Equal(3, multiplier.AvailableCount);

		RedeemCodeManager.Instance.RedeemSuccess(BundlePrefixResources.InAppPurchaseIDPrefix() + "40Gift");
		Assert.Equal(20100, Profile.Instance.Coins);
		Assert.Equal(3, headstart.AvailableCount);
	}
}
