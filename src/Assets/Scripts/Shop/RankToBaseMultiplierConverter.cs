/*
 * Converts a stored experience total into upgrades of the base multiplier booster, once. On Start
 * it maps the experience to a rank using a threshold table whose entries can be overridden
 * remotely. It divides the rank by three, applies that many upgrades minus one to the upgradable
 * shop item, then deletes the stored total.
 */
using UnityEngine;

public class RankToBaseMultiplierConverter : MonoBehaviour 
{
    const string EXP_KEY = "EXPCount";
    const int MAX_RANK = 20;
    const int RANK_TO_BOOSTER_DECREASE_COEF = 3;
    const int DEFAULT_BOOSTER_VALUE = 1; 

    readonly string[] rankExpKeys = new string[]
    {
        "rank.xp.0" ,"rank.xp.1", "rank.xp.2", "rank.xp.3", "rank.xp.4", "rank.xp.5", "rank.xp.6", "rank.xp.7", "rank.xp.8", "rank.xp.9", "rank.xp.10",
        "rank.xp.11", "rank.xp.12", "rank.xp.13", "rank.xp.14", "rank.xp.15", "rank.xp.16", "rank.xp.17", "rank.xp.18", "rank.xp.19", "rank.xp.20",
    };

    readonly int[] rankExpValues = new int[]
    {
        0, 150, 342, 576, 853, 1171,1532, 1934, 2379, 2866, 3395, 3966, 4579, 5234, 5932, 6671, 7453, 8276, 9142, 10050, 11000 
    };

// -------------------------------------------------------	
    void Start() 
    {
        int exp = CustomPlayerPrefs.GetInt(EXP_KEY);
        if(exp > 0)
        {
            // With the default thresholds, 3000 is first below 3395 at index 10, giving rank 9 and
            // boosterRank 3, so the loop runs for i = 1 and 2 and applies two upgrades.
            int rank = GetRankByExp(exp);
            int boosterRank = rank / RANK_TO_BOOSTER_DECREASE_COEF;
            var shopItem = ShopManager.Instance.GetShopItemForBooster(BoosterType.BaseMultiplier) as UpgradableShopItem;

            if(shopItem != null)
            {
                for (int i = DEFAULT_BOOSTER_VALUE; i < boosterRank;i++)
                {
                    shopItem.UpgradeConnectedItem();
                }
            }
                
            // The key is removed even when no upgradable item was found, so this stored total is
            // converted only once.
            CustomPlayerPrefs.DeleteKey(EXP_KEY);
        }
    }

    int GetRankByExp(int exp)
    {
        for(int i = 0; i < rankExpKeys.Length; i++)
        {
            int expKeyValue = SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.RANK_XP, rankExpKeys[i], rankExpValues[i]);
            if(exp < expKeyValue)
                return i - 1;
        }

        return MAX_RANK;
    }
}
