using System;
using System.Collections.Generic;
using UnityEngine;

// a reward as the store sends it: {"cu":{"<Coins, Gems, ability or booster type>":amount}}
public class SwrveReward
{
    private const string COINS = "Coins";
    private const string GEMS = "Gems";

    public Dictionary<string, int> cu = new Dictionary<string, int>();

    public void GetReward()
    {
        if (cu == null)
        {
            return;
        }
        foreach (KeyValuePair<string, int> item in cu)
        {
            if (item.Key == COINS)
            {
                Profile.Instance.Coins += item.Value;
            }
            else if (item.Key == GEMS)
            {
                Profile.Instance.Gems += item.Value;
            }
            else if (Enum.IsDefined(typeof(AbilityType), item.Key))
            {
                Ability ability = AbilityManager.Instance.GetAbilityOfType((AbilityType)Enum.Parse(typeof(AbilityType), item.Key));
                ability.Level = Mathf.Min(ability.Level + item.Value, ability.MaxLevel);
            }
            else if (Enum.IsDefined(typeof(BoosterType), item.Key))
            {
                BoosterType booster = (BoosterType)Enum.Parse(typeof(BoosterType), item.Key);
                for (int i = 0; i < item.Value; i++)
                {
                    ((UpgradableShopItem)ShopManager.Instance.GetShopItemForBooster(booster)).UpgradeConnectedItem();
                }
            }
            else
            {
                Debug.LogWarning("SwrveReward: unknown reward " + item.Key);
            }
        }
    }
}
