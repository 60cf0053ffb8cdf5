// The main scene's data: TextParserManager with its tables, as the scene file hands them over.
using UnityEngine;

public static partial class Program
{
	static void Data()
	{
		TextParserManager data = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		foreach (string[] table in new[] {
			new[] { "pricesData", "prices" }, new[] { "achievementsData", "achievements" },
			new[] { "coinsTextureWithTypeData", "coins_textures" }, new[] { "priceSignData", "price_signs" },
			new[] { "cnShopItemPrice", "cn_shop_prices" }, new[] { "gunsData", "guns_data" },
			new[] { "photoWallUpgradeData", "photo_wall_upgrades" }, new[] { "photoWallData", "photo_wall" },
			new[] { "heroesData", "heroes_data" }, new[] { "localizeData", "localize" }, new[] { "perksData", "perks_data" },
			new[] { "heroPerksData", "hero_perks" }, new[] { "missionLogicData", "missions_logic" },
			new[] { "nodeRewardsData", "node_rewards" }, new[] { "globalLeaderboardConfigData", "global_leaderboard_config" },
			new[] { "dailyRewardBonus", "daily_rewards" }, new[] { "htkData", "htk" }, new[] { "hitKillPointsData", "hit_kill_points" },
			new[] { "gunParamsData", "guns_params" }, new[] { "generalPurchasesData", "purchases_general" },
			new[] { "generalPurchasesDataCN", "purchases_general" }, new[] { "premiumPurchasesData", "purchases_premium" },
			new[] { "premiumPurchasesDataCN", "purchases_premium" }, new[] { "energyPurchasesData", "purchases_energy" },
			new[] { "bestValuePurchasesData", "purchases_best_value" }, new[] { "mostPopularPurchasesData", "purchases_most_popular" },
			new[] { "outfitPriceDatas", "outfits_prices" }, new[] { "gunPriceDatas", "guns_prices" }, new[] { "offersData", "offers" },
			new[] { "offerGiftTimerData", "offer_gift_timer" }, new[] { "gateData", "gates" }, new[] { "boosterData", "boosters" } })
			Set(data, table[0], Resources.Load<TextAsset>("Data/" + table[1]));
	}
}
