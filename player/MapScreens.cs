// The main scene's parts that the screens opened from the map read: the daily bonus words and reward days, and the
// camera of the hero model previews.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
	static void MapScreens()
	{
		GameObject dailyObject = new GameObject("DailyBonusManager");
		dailyObject.SetActive(false);
		DailyBonusManager daily = dailyObject.AddComponent<DailyBonusManager>();
		Set(daily, "words", new List<string> { "HERO", "GUNS", "COINS", "STARS", "BOOST", "POWER", "RAMBO" });
		List<string> days = new List<string>();
		for (int day = 1; day <= 7; day++)
			days.Add("daily.day." + day);
		Set(daily, "rewardKeys", days);
		List<DailyRewardConfig> configs = new List<DailyRewardConfig>();
		foreach (DailyRewardType type in new[] { DailyRewardType.Coins, DailyRewardType.Gems, DailyRewardType.AmmoBooster, DailyRewardType.MultiplierBooster, DailyRewardType.HeadstartBooster, DailyRewardType.EnergyBooster })
			configs.Add(new DailyRewardConfig { type = type });
		Set(daily, "rewardsConfig", configs);
		dailyObject.SetActive(true);
		GameObject heroModels = Object.FindObjectOfType<HeroModelManager>().gameObject;
		Set(heroModels.GetComponent<HeroModelManager>(), "CurrentCamera", Child(heroModels, "HeroModelCamera").AddComponent<Camera>());
	}
}
