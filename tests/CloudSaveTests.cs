using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
	[Fact]
	public void ServerMapData_SetsNodeScoresAndStars_ThreeStarNodesCountAsCollected_SerializerWritesThemBack()
	{
		TestScene.New();
		OursParseData.FirstListReward.Clear();
		GUIMapLevelsControllerNew map = new GameObject("Map").AddComponent<GUIMapLevelsControllerNew>();
		TestScene.Set(map, "collectedRewards", new List<bool> { false, false, false });
		try
		{
			Dictionary<string, object> server = new Dictionary<string, object>();
			server.Add("1", new object[] { 26784, 3 });
			server.Add("2", new object[] { 54545, 2 });
			OursParseData.Instance.ParseMapData(server);

			Assert.Equal(5, Profile.Instance.MapData.TotalNodeStarsCount);
			Assert.Equal(54545, Profile.Instance.MapData.GetScoreForNode(2));
			Assert.Equal(new List<bool> { true, false }, OursParseData.FirstListReward);
			Assert.Equal(new List<bool> { true, false, false }, Profile.Instance.MapData.LoadRewardCollectedInfo(3));

			Profile.Instance.AvailableNode = 3;
			Dictionary<string, object> saved = (Dictionary<string, object>)MiniJSON.Json.Deserialize(OursParseData.Instance.GetMapData());
			Assert.Equal(3, saved.Count);
			Assert.Equal(new List<object> { "26784", "3" }, saved["1"]);
			Assert.Equal(new List<object> { "0", "0" }, saved["3"]);
		}
		finally
		{
			OursParseData.FirstListReward.Clear();
			Object.DestroyImmediate(map.gameObject);
		}
	}

	[Fact]
	public void Upgrades_SavedWithDoubleCoinsUnder99_ResetClearsThem_ParsingBringsThemBack_MissingMeansNone()
	{
		TestScene.New();
		TestScene.BoosterData();
		BoosterShopItem booster = TestScene.Booster(BoosterType.BaseMultiplier);
		UpgradableShopItem upgrade = new GameObject("BaseMultiplierUpgrade").AddComponent<UpgradableShopItem>();
		upgrade.transform.parent = ShopManager.Instance.transform;
		TestScene.Set(upgrade, "connectedBooster", BoosterType.BaseMultiplier);
		BoosterManager.Instance.UpgradeBooster(BoosterType.BaseMultiplier);
		BoosterManager.Instance.UpgradeBooster(BoosterType.BaseMultiplier);
		DoubleCoinsShopItem.IsBought = true;

		string json = OursParseData.Instance.GetShopItemData();
		Assert.Equal(new Dictionary<string, object> { { "0", "2" }, { "99", "1" } }, MiniJSON.Json.Deserialize(json));

		OursParseData.Instance.InitShopItemData();
		Assert.Equal(0, booster.BoosterLevel);
		Assert.False(DoubleCoinsShopItem.IsBought);

		OursParseData.Instance.ParseShopItemData((Dictionary<string, object>)MiniJSON.Json.Deserialize(json));
		Assert.Equal(2, booster.BoosterLevel);
		Assert.True(DoubleCoinsShopItem.IsBought);

		OursParseData.Instance.ParseShopItemData(new Dictionary<string, object>());
		Assert.Equal(0, booster.BoosterLevel);
		Assert.False(DoubleCoinsShopItem.IsBought);
	}
}
