using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Remote resources (Swrve user resources): resource id -> attribute -> value.
// They are read from the data file that ships in Resources; what it lacks gives the caller's default.
public static class SwrveCustomResourceManager
{
    public const string RESOURCES_FILE = "SwrveResources";

    public const string STORE_DATA_KEY = "store.data";
    public const string SAVE_ME_RES_KEY = "save.me";
    public const string OFFER_RESOURCES = "offer.resources";
    public const string OFFER_DATA_WEIGHTS = "offer.weights";
    public const string OFFER_REWARDS_KEY = "offer.rewards";
    public const string POWERUP_WEIGHT = "powerup.weight";
    public const string GUN_GENERAL_RES_KEY = "gun.general";
    public const string GAME_CONFIG_RES_KEY = "game.config";
    public const string GAME_BALANCE_RES_KEY = "game.balance";
    public const string TUTORIAL_REWARD_KEY = "tutorial.reward";
    public const string START_MONEY_KEY = "start.money";
    public const string PRICES_DATA = "prices.data";
    public const string PERKS_KEY = "perks";
    public const string ACHIEVEMENTS_REWARDS = "achievements.rewards";
    public const string UNLOCK_ZONE_DATA_KEY = "unlock.zone.data";
    public const string RANK_XP = "rank.xp";
    public const string NODE_REWADS_KEY = "node.rewards";
    public const string MISSIONS_KEY = "missions";
    public const string BOTS_SCORE_DATA_KEY = "bots.score";
    public const string BOOSTER_RES_KEY = "boosters";
    public const string DAILY_REWARDS_KEY = "daily.rewards";
    public const string HIT_KILL_POINTS_KEY = "hit.kill.points";
    public const string GUN_PRICES_KEY = "gun.prices";
    public const string FIRST_FLOW_KEY = "first.flow";

    public const string AMMO_PARAMS = ".ammo";
    public const string GEMS_PER_BUX = "gems.per.bux";
    public const string COINS_PER_BUX = "coins.per.bux";
    public const string ENERGY_PER_BUX = "energy.per.bux";
    public const string SECOND_GEMS_ITEM = "second.gems.item";
    public const string SECOND_COINS_ITEM = "second.coins.item";
    public const string SECOND_ENERGY_ITEM = "second.energy.item";
    public const string DOUBLE_COINS = "double.coins";
    public const string PURCHASES_GENERAL = "purchases.general";
    public const string PURCHASES_PREMIUM = "purchases.premium";
    public const string PURCHASES_ENERGY = "purchases.energy";
    public const string BEST_VALUE_PURCHASES = "purchases.best.value";
    public const string MOST_POPULAR_PURCHASES = "purchases.most.popular";
    public const string GUNS_ORDER_KEY = "guns.order";
    public const string GUN_GENERAL_LOW_PERCENT_KEY = "low.ammo.percent";
    public const string GUN_OFFER_SALE_PERCENT_KEY = "offer.sale.percent";
    public const string GUN_OFFER_SALE_SUPER_PERCENT_KEY = "offer.super.sale.percent";
    public const string GATE_STARS_COUNT_TO_UNLOCK_KEY = "gate.stars.";
    public const string MISSION_EASIER_AFTER_FAILS = "mission.easier.after.fails";

    private const string CURRENCY_SUFFIX = ".currency";
    private const string PRICE_SUFFIX = ".price";
    private const string TYPE_SUFFIX = ".type";
    private const string AMOUNT_SUFFIX = ".amount";
    private const string SAVE_ME_SPAWNER_INTERVAL = "save.me.spawner.interval";
    private const string FIRST_FLOW_CHUNKS = "chunks";
    private const string AFTER_FIRST_FLOW_CHUNKS = "chunks.after";
    private const char LIST_SEPARATOR = ',';
    private const char REWARD_SEPARATOR = ':';

    private static Dictionary<string, object> resources;

    private static Dictionary<string, object> ResourceData
    {
        get
        {
            if (resources == null)
            {
                TextAsset data = Resources.Load<TextAsset>(RESOURCES_FILE);
                resources = (data != null ? MiniJSON.Json.Deserialize(data.text) as Dictionary<string, object> : null) ?? new Dictionary<string, object>();
            }
            return resources;
        }
    }

    private static bool TryGetAttribute(string resourceId, string attribute, out object value)
    {
        value = null;
        object resource;
        Dictionary<string, object> attributes;
        if (resourceId == null || attribute == null || !ResourceData.TryGetValue(resourceId, out resource) || (attributes = resource as Dictionary<string, object>) == null)
        {
            return false;
        }
        return attributes.TryGetValue(attribute, out value) && value != null;
    }

    private static T ConvertValue<T>(object value)
    {
        if (typeof(T).IsEnum)
        {
            return (T)Enum.Parse(typeof(T), value.ToString());
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public static T GetValue<T>(string resourceId, string attribute, T defaultValue)
    {
        object value;
        return TryGetAttribute(resourceId, attribute, out value) ? ConvertValue<T>(value) : defaultValue;
    }

    public static List<T> GetTList<T>(string resourceId, string attribute, List<T> defaultValue)
    {
        object value;
        if (!TryGetAttribute(resourceId, attribute, out value))
        {
            return defaultValue;
        }
        List<object> items = value as List<object>;
        if (items == null)
        {
            items = new List<object>(value.ToString().Split(new[] { LIST_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries));
        }
        List<T> result = new List<T>();
        foreach (object item in items)
        {
            result.Add(ConvertValue<T>(item is string ? ((string)item).Trim() : item));
        }
        return result;
    }

    public static InGameCurrencyType GetInGameCurrency(string resourceId, string attribute, InGameCurrencyType defaultValue)
    {
        return GetValue(resourceId, attribute, defaultValue);
    }

    public static int GetCurrencyValueByKey(string resourceId, string key, int defaultValue)
    {
        return GetValue(resourceId, key, defaultValue);
    }

    public static InGameCurrencyType GetCurrency(string resourceId, string key, InGameCurrencyType defaultValue)
    {
        return GetInGameCurrency(resourceId, key + CURRENCY_SUFFIX, defaultValue);
    }

    public static List<int> GetAmmoParams(string resourceId, string attribute, List<int> defaultValue)
    {
        return GetTList(resourceId, attribute, defaultValue);
    }

    // index: 0 - hit points, 1 - kill points, 2 - mayhem points
    public static int GetHitKillPointsByKey(string key, int defaultValue, int index)
    {
        List<int> points = GetTList<int>(HIT_KILL_POINTS_KEY, key, null);
        return (points != null && index < points.Count) ? points[index] : defaultValue;
    }

    public static RewardInfo GetDailyRewardBykey(string key, RewardInfo defaultValue)
    {
        RewardInfo result = new RewardInfo();
        result.iconName = defaultValue.iconName;
        result.type = GetValue(DAILY_REWARDS_KEY, key + TYPE_SUFFIX, defaultValue.type);
        result.amount = GetValue(DAILY_REWARDS_KEY, key + AMOUNT_SUFFIX, defaultValue.amount);
        return result;
    }

    public static float GetTimeIntervalForSaveMeSpawner(float defaultValue)
    {
        return GetValue(SAVE_ME_RES_KEY, SAVE_ME_SPAWNER_INTERVAL, defaultValue);
    }

    public static bool TryToGetFirstFlowChunkNames(out string[] chunkNames)
    {
        return TryToGetChunkNames(FIRST_FLOW_CHUNKS, out chunkNames);
    }

    public static bool TryToGetChunkNamesAfterFirstFlow(out string[] chunkNames)
    {
        return TryToGetChunkNames(AFTER_FIRST_FLOW_CHUNKS, out chunkNames);
    }

    private static bool TryToGetChunkNames(string attribute, out string[] chunkNames)
    {
        List<string> names = GetTList<string>(FIRST_FLOW_KEY, attribute, null);
        chunkNames = names != null ? names.ToArray() : new string[0];
        return chunkNames.Length > 0;
    }

    // priceType: an in-game currency name (price is its amount) or anything else for a real-money product (price is its id)
    public static PriceData PriceDataFromStrings(string price, string priceType)
    {
        if (string.IsNullOrEmpty(price) || string.IsNullOrEmpty(priceType))
        {
            return null;
        }
        if (Enum.IsDefined(typeof(InGameCurrencyType), priceType.Trim()))
        {
            InGameCurrencyType currency = (InGameCurrencyType)Enum.Parse(typeof(InGameCurrencyType), priceType.Trim());
            int amount;
            if (currency == InGameCurrencyType.Coins || currency == InGameCurrencyType.Gems)
            {
                return int.TryParse(price.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out amount) ? new PriceDataInGame(new PriceTierManager.PriceTier(amount, currency)) : null;
            }
        }
        return new PriceDataReal(price.Trim());
    }

    public static PriceData GunPriceDataByKey(string key, PriceData defaultValue)
    {
        string price = GetValue<string>(GUN_PRICES_KEY, key + PRICE_SUFFIX, null);
        string priceType = GetValue<string>(GUN_PRICES_KEY, key + CURRENCY_SUFFIX, null);
        PriceData result = (price != null && priceType != null) ? PriceDataFromStrings(price, priceType) : null;
        return result ?? defaultValue;
    }

    // each entry: "<currency or booster type>:<amount>:<weight>"
    public static List<OfferReward> OfferRewardsFromString(string[] rewards)
    {
        List<OfferReward> result = new List<OfferReward>();
        foreach (string reward in rewards)
        {
            if (string.IsNullOrEmpty(reward))
            {
                continue;
            }
            string[] parts = reward.Split(REWARD_SEPARATOR);
            string type = parts[0].Trim();
            int amount = int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            float weight = parts.Length > 2 ? float.Parse(parts[2].Trim(), CultureInfo.InvariantCulture) : 1f;
            if (type == InGameCurrencyType.Coins.ToString() || type == InGameCurrencyType.Gems.ToString())
            {
                result.Add(new OfferRewardCurrency(weight, (InGameCurrencyType)Enum.Parse(typeof(InGameCurrencyType), type), amount));
            }
            else
            {
                result.Add(new OfferRewardBooster(weight, (BoosterType)Enum.Parse(typeof(BoosterType), type), amount));
            }
        }
        return result;
    }

    public static List<OfferReward> OfferRewardsByType(string key, List<OfferReward> defaultValue)
    {
        List<string> rewards = GetTList<string>(OFFER_REWARDS_KEY, key, null);
        return rewards != null ? OfferRewardsFromString(rewards.ToArray()) : defaultValue;
    }
}
