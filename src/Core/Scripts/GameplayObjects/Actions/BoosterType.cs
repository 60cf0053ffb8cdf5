/*
 * Grants a reward bundle to the player. Get adds the coin and gem amounts to the profile and
 * raises each listed booster's available count. For each listed hero outfit or gun not yet bought,
 * it calls SaveServerLevelData(0, true). Null collections are skipped, so a bundle may carry only
 * currency.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatas
{
    public int coins;
    public int gems;
    public Dictionary<BoosterType, int> items;
    public List<OutfitID> heros;
    public List<GunID> guns;

    /// <summary>
    /// Amounts are added exactly as given, so a negative value subtracts from the player's total.
    /// </summary>
    public virtual void Get()
    {
        Profile.Instance.Coins += coins;
        Profile.Instance.Gems += gems;
        if (items != null)
        {
            foreach (var item in items)
            {
                SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(item.Key).AvailableCount +=item.Value;
            }
        }
        if (heros != null)
        {
            foreach (var item in heros)
            {
                var hero = OutfitViewController.Instance.GetHeroOutfitByID(item);
                if (!hero.IsBought)
                    hero.SaveServerLevelData(0, true);
            }
        }
        if (guns != null)
        {
            foreach (var item in guns)
            {
                var gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(item);
                if (!gun.IsBought)
                    gun.SaveServerLevelData(0, true);
            }
        }
    }
}
