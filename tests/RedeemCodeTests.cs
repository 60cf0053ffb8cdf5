using UnityEngine;
using Xunit;

public class RedeemCodeTests
{
	[Fact]
	public void RedeemedGift_GivesItsCoinsGemsAndBoosters_UnknownCodeGivesNothing()
	{
		TestScene.New();
		BoosterShopItem headstart = new GameObject("Headstart").AddComponent<BoosterShopItem>();
		headstart.transform.parent = BoosterManager.Instance.transform;
		TestScene.Set(headstart, "boosterType", BoosterType.Headstart);
		BoosterShopItem multiplier = new GameObject("BonusMultiplier").AddComponent<BoosterShopItem>();
		multiplier.transform.parent = BoosterManager.Instance.transform;
		TestScene.Set(multiplier, "boosterType", BoosterType.BonusMultiplier);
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
