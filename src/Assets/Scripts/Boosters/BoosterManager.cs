using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the boosters (its BoosterShopItem children): their levels, stocks and the ones switched on for the run.
/// </summary>
public class BoosterManager : SingletonMonoBehaviour<BoosterManager>
{
	private const string DESCRIPTION_KEY = "booster.{0}.desc";
	private const string MAXED_KEY = "upgrade.booster.maxed";
	private const string VALUE_TAG = "%tag_target%";

	private BoosterShopItem[] Boosters { get { return GetComponentsInChildren<BoosterShopItem>(true); } }

	public BoosterShopItem GetBoosterByType(BoosterType type)
	{
		return System.Array.Find(Boosters, x => x.BoosterType == type);
	}

	public bool IsBoosterActive(BoosterType type)
	{
		BoosterShopItem booster = GetBoosterByType(type);
		return booster != null && booster.IsBoosterActivated;
	}

	public bool IsAnyBoosterActive()
	{
		return System.Array.Exists(Boosters, x => x.IsBoosterActivated);
	}

	public void ResetActiveBoosters()
	{
		foreach (BoosterShopItem booster in Boosters)
		{
			booster.IsBoosterActivated = false;
		}
	}

	public bool IsBoosterUpgradedToMax(BoosterType type)
	{
		return GetBoosterByType(type).IsBoosterUpgradedToMax;
	}

	public void UpgradeBooster(BoosterType type)
	{
		BoosterShopItem booster = GetBoosterByType(type);
		if (!booster.IsBoosterUpgradedToMax)
		{
			booster.BoosterLevel++;
		}
	}

	public void AddCount(BoosterType type, int count)
	{
		// an energy reward is energy to play with (as EnergysReward gives it)
		if (type == BoosterType.Energy)
		{
			EnergyManager.Instance.AddEnergyAmount(count);
			return;
		}
		GetBoosterByType(type).AvailableCount += count;
	}

	public void MinusCount(BoosterType type, int count)
	{
		GetBoosterByType(type).AvailableCount -= count;
	}

	public void SaveBooster(BoosterShopItem booster)
	{
		CustomPlayerPrefs.SetInt(booster.LevelPrefsKey, booster.BoosterLevel, true);
		CustomPlayerPrefs.SetInt(booster.CountPrefsKey, booster.AvailableCount, true);
	}

	public string GetDescriptionByType(BoosterType type, BoosterDescriptionType descriptionType)
	{
		BoosterShopItem booster = GetBoosterByType(type);
		int level = descriptionType == BoosterDescriptionType.NextLevel ? booster.BoosterLevel + 1 : booster.BoosterLevel;
		if (level >= booster.BoostValues.Count)
		{
			return LocalisationManager.Instance.GetTextByKey(MAXED_KEY);
		}
		return LocalisationManager.Instance.GetTextByKey(string.Format(DESCRIPTION_KEY, type)).Replace(VALUE_TAG, booster.BoostValues[level].ToString());
	}

	public List<Dictionary<string, int>> Serialize()
	{
		List<Dictionary<string, int>> serializedData = new List<Dictionary<string, int>>();
		foreach (BoosterShopItem booster in Boosters)
		{
			serializedData.Add(new Dictionary<string, int> { { booster.LevelPrefsKey, booster.BoosterLevel }, { booster.CountPrefsKey, booster.AvailableCount } });
		}
		return serializedData;
	}

	public void Deserialize(List<Dictionary<string, int>> serializedBoosters)
	{
		foreach (Dictionary<string, int> booster in serializedBoosters)
		{
			foreach (KeyValuePair<string, int> value in booster)
			{
				CustomPlayerPrefs.SetInt(value.Key, value.Value, false);
			}
		}
		CustomPlayerPrefs.Save();
	}

	/// <summary>
	/// The full energy that serialized boosters give: the Energy booster's value at its saved level
	/// </summary>
	public static int GetFullEnergyAmountFromDictionary(List<Dictionary<string, int>> serializedBoosters)
	{
		BoosterShopItem energy = Instance.GetBoosterByType(BoosterType.Energy);
		int level = energy.BoosterLevel;
		foreach (Dictionary<string, int> booster in serializedBoosters)
		{
			int savedLevel;
			if (booster.TryGetValue(energy.LevelPrefsKey, out savedLevel))
			{
				level = savedLevel;
			}
		}
		return energy.BoostValues[level];
	}
}
