/*
 * Loads game configuration tables from CSV text assets set on this component and answers typed
 * lookups by key. Each table has a private property that parses its asset on first read with
 * CSVReader.SplitCsvGrid, indexed [column, row], and caches the result in a backing field for
 * later calls. Rows whose first cell is empty are skipped. Most public getters pass the parsed CSV
 * value, with a section and entry name, to the static resource manager and return whatever it
 * gives back; the rest return the CSV value directly. SetGunPriceByOnLint is the one writer: it
 * forces the outfit price parse and then adds or replaces entries in that cache.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

using PriceTier = PriceTierManager.PriceTier;

/// <summary>
/// Each TextAsset field is assigned in the Unity inspector and read only when its table is first
/// needed, so a table nobody asks for is never parsed.
/// </summary>
public class TextParserManager : SingletonMonoBehaviour<TextParserManager>
{
    /// <summary>
    /// Currency code for Coins, matched in the third column of the prices and achievements tables.
    /// The prices parser compares the raw cell, so case and spaces matter there. The achievements
    /// parser trims the cell first.
    /// </summary>
    private const string COINS_CURRENCY_KEY = "s";
    /// <summary>
    /// Gems code, used only by the prices parser. The achievements parser never compares against
    /// it, because any code other than the coins code becomes Gems there.
    /// </summary>
    private const string GEMS_CURRENCY_KEY = "h";

    #region Price Data
    [SerializeField]
    private TextAsset pricesData;
    /// <summary>
    /// Stays null until AllPrices is first read; that getter fills it once and then returns the
    /// same list.
    /// </summary>
    private List<PriceInfo> allPrices;
    /// <summary>
    /// Turns each non-blank row of pricesData into a PriceInfo: column 0 is the key, column 1 the
    /// integer tier price, column 2 the currency code. Later columns are visited by the loop but
    /// match no case, so they are ignored.
    /// </summary>
    private List<PriceInfo> AllPrices
    {
        get
        {
            if (allPrices == null)
            {
                // The grid is addressed as grid[column, row]. Every parser in this class reads it
                // this way.
                string[,] grid = CSVReader.SplitCsvGrid(pricesData.text);
                allPrices = new List<PriceInfo>();

                // j walks the rows. The strict less-than stops before the index GetUpperBound(1),
                // so that last row index is not read. The same bound pattern is used on both
                // dimensions throughout this class.
                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    PriceInfo priceInfoObject = new PriceInfo();
                    // A blank key cell marks the row as empty, and it produces no entry.
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        for (int i = 0; i < grid.GetUpperBound(0); i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    priceInfoObject.key = grid[i, j];
                                    break;
                                case 1:
                                    // int.Parse throws FormatException on a non-numeric price.
                                    // allPrices is already non-null at that point, so later reads
                                    // return the rows added before the failure and never re-parse.
                                    priceInfoObject.tierPrice = int.Parse(grid[i, j]);
                                    break;
                                case 2:
                                    // Exact comparison on the untrimmed cell: "s" gives Coins, but
                                    // "s " with a trailing space falls to the error branch.
                                    if (grid[i, j].Equals(COINS_CURRENCY_KEY))
                                    {
                                        priceInfoObject.currencyType = InGameCurrencyType.Coins;
                                    }
                                    else if (grid[i, j].Equals(GEMS_CURRENCY_KEY))
                                    {
                                        priceInfoObject.currencyType = InGameCurrencyType.Gems;
                                    }
                                    else
                                    {
                                        // The row is still added after this log, with currencyType
                                        // left at whatever a new PriceInfo starts with.
                                        CustomDebug.LogError("STOP, YOU ARE TRYING USE REAL CURRENCY, THIE NOT AVAILABLE!!!");
                                    }
                                    break;
                            }
                        }

                        allPrices.Add(priceInfoObject);
                    }
                }
            }

            return allPrices;
        }
    }
    #endregion

    #region Achievement Reward Data
    [SerializeField]
    private TextAsset achievementsData;
    private List<AchievementInfo> achievementsInfo;
    /// <summary>
    /// Parses achievementsData into AchievementInfo structs: column 0 is the key, column 1 the
    /// integer reward, column 2 the currency code.
    /// </summary>
    private List<AchievementInfo> AchievementsInfo
    {
        get
        {
            if (achievementsInfo == null)
            {
                string[,] grid = CSVReader.SplitCsvGrid(achievementsData.text);
                achievementsInfo = new List<AchievementInfo>();

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    AchievementInfo infoObject = new AchievementInfo();
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        // Held outside the column loop so the currency is resolved once all
                        // columns are read. It stays empty if the loop never reaches column 2.
                        string currency = string.Empty;
                        for (int i = 0; i < grid.GetUpperBound(0); i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    infoObject.Key = grid[i, j];
                                    break;
                                case 1:
                                    infoObject.Reward = int.Parse(grid[i, j]);
                                    break;
                                case 2:
                                    // Trimmed, so " s " in the sheet still matches the coins code
                                    // below.
                                    currency = grid[i, j].Trim();
                                    break;
                            }
                        }

                        // Only the coins code yields Coins; "h", an empty cell or any other text
                        // yields Gems. For example, a cell " s " trims to "s" and becomes Coins,
                        // while "x" becomes Gems.
                        infoObject.CurrencyType = (currency.Equals(COINS_CURRENCY_KEY) ? InGameCurrencyType.Coins : InGameCurrencyType.Gems);
                        achievementsInfo.Add(infoObject);
                    }
                }
            }

            return achievementsInfo;
        }
    }
    #endregion

    #region Coins Texture Data
    [SerializeField]
    private TextAsset coinsTextureWithTypeData;
    private Dictionary<string, string> coinsTextureWithType;
    /// <summary>
    /// Two-column table mapping a coin-type string to a texture name. GetTextureNameByCoinType
    /// reads it through the enum's string value.
    /// </summary>
    private Dictionary<string, string> CoinsTextureWithType
    {
        get
        {
            if (coinsTextureWithType == null)
            {
                coinsTextureWithType = ParseToSimpleDictionary<string>(coinsTextureWithTypeData.text);
            }
            return coinsTextureWithType;
        }
    }
    #endregion

    #region Price Sign Data
    [SerializeField]
    private TextAsset priceSignData;
    private Dictionary<string, string> priceSign;
    /// <summary>
    /// Key-value table handed out whole by GetPriceSign.
    /// </summary>
    private Dictionary<string, string> PriceSignData
    {
        get
        {
            if (priceSign == null)
            {
                priceSign = ParseToSimpleDictionary<string>(priceSignData.text);
            }
            return priceSign;
        }
    }
    #endregion

    #region GO Logic
    /// <summary>
    /// Backing caches for the key-value tables defined further down. Each stays null until its
    /// property is first read, and after that it is never rebuilt.
    /// </summary>
    private Dictionary<string, string> guns;
    private Dictionary<string, string> heroes;
    private Dictionary<string, string> localize;
    private Dictionary<string, string> perks;
    private Dictionary<string, string> heroPerks;
    private Dictionary<string, string> missionsLogic;
    private Dictionary<string, string> nodeRewards;

    /// <summary>
    /// Returned by GetShopItemData when the item id has no row. A public field on a MonoBehaviour
    /// is serialized by Unity, so a value set in the inspector replaces -999.
    /// </summary>
    public int DefauleValue = -999;
    /// <summary>
    /// Returns one of the two numbers stored for an item in the CN shop table. dataType 0 picks the
    /// table's second column and 1 its third. For example, the row "item1,5,9.99" is stored as
    /// "5&amp;9.99"; dataType 1 splits it to ["5","9.99"] and returns 9.99. This float.Parse uses
    /// the current culture.
    /// </summary>
    public float GetShopItemData(string itemId, int dataType)
    {
        // The same separator joins the two columns in InitCNShopItem and splits them here, so
        // changing it in one place alone would break the split.
        char key = '&';
        InitCNShopItem(key);
        string itemData;
        if(cnShopItemPrices.TryGetValue(itemId,out itemData))
        {
            string[] strings = itemData.Split(key);
            return float.Parse(strings[dataType]);
        }
        return DefauleValue;
    }
    #region CN Shop Logic
    [SerializeField]
    private TextAsset cnShopItemPrice;
    private Dictionary<string, string> cnShopItemPrices;
    /// <summary>
    /// Builds the item-id to joined-price map on the first call only. Later calls return at once,
    /// so the separator passed on later calls has no effect on stored values.
    /// </summary>
    private void InitCNShopItem(char lb)
    {
        if (cnShopItemPrices == null)
        {
            string[,] grid = CSVReader.SplitCsvGrid(cnShopItemPrice.text);
            cnShopItemPrices = new Dictionary<string, string>();

            for (int yPos = 0; yPos < grid.GetUpperBound(1); yPos++)
            {
                string counryCode = grid[0, yPos];
                if (!string.IsNullOrEmpty(counryCode))
                {
                    // Columns 1 and 2 are joined into one string so one dictionary value holds
                    // both. For example, "5" and "9.99" become "5&9.99".
                    string price = grid[1, yPos] + lb + grid[2, yPos];
                    // Unlike the other tables here, a repeated id does not throw: the first row is
                    // kept and the repeat is logged with the current game time.
                    if (!cnShopItemPrices.ContainsKey(counryCode))
                    {
                        cnShopItemPrices.Add(counryCode, price);
                    }
                    else
                    {
                        Debug.LogError("error !! id repeat : " + counryCode + " - " + Time.time);
                    }
                }
            }
        }
    }
    #endregion
    #endregion

    #region Gun Data
    [SerializeField]
    private TextAsset gunsData;

    /// <summary>
    /// Gun id to raw data string, returned unchanged by GetGunDataByKey. It fills the guns cache
    /// declared above.
    /// </summary>
    private Dictionary<string, string> GunsData
    {
        get
        {
            if (guns == null)
            {
                guns = ParseToSimpleDictionary<string>(gunsData.text);
            }

            return guns;
        }
    }
    #endregion

    #region photo Wall Upgrade Data
    [SerializeField]
    private TextAsset photoWallUpgradeData;
    private Dictionary<string, string> pwUpgrades;
    /// <summary>
    /// Photo-wall upgrade key to raw string, parsed from the first two columns on first read.
    /// </summary>
    private Dictionary<string, string> PwUpgrades
    {
        get
        {
            if (pwUpgrades == null)
            {
                pwUpgrades = ParseToSimpleDictionary<string>(photoWallUpgradeData.text);
            }

            return pwUpgrades;
        }
    }
    #endregion

    #region photo wall data
    [SerializeField]
    private TextAsset photoWallData;
    private Dictionary<string, string> pwData;
    /// <summary>
    /// Photo-wall key to raw string, served by GetpwDataByKey with no further lookup.
    /// </summary>
    private Dictionary<string, string> PwData
    {
        get
        {
            if (pwData == null)
            {
                pwData = ParseToSimpleDictionary<string>(photoWallData.text);
            }

            return pwData;
        }
    }
    #endregion

    #region Hero Data
    [SerializeField]
    private TextAsset heroesData;

    /// <summary>
    /// Hero key to raw data string, returned as-is by GetHeroDataByKey.
    /// </summary>
    private Dictionary<string, string> HeroesData
    {
        get
        {
            if (heroes == null)
            {
                heroes = ParseToSimpleDictionary<string>(heroesData.text);
            }

            return heroes;
        }
    }
    #endregion

    #region Localize Data
    [SerializeField]
    private TextAsset localizeData;

    /// <summary>
    /// Localization key to text. GetLocalizeDataByKey substitutes "NoData" for keys missing here.
    /// </summary>
    private Dictionary<string, string> LocalizeData
    {
        get
        {
            if (localize == null)
            {
                localize = ParseToSimpleDictionary<string>(localizeData.text);
            }

            return localize;
        }
    }
    #endregion

    #region Perk Data
    [SerializeField]
    private TextAsset perksData;

    /// <summary>
    /// Perk key to string. GetPerkDataByKey passes it on as the local value for the resource
    /// manager.
    /// </summary>
    private Dictionary<string, string> PerksData
    {
        get
        {
            if (perks == null)
            {
                perks = ParseToSimpleDictionary<string>(perksData.text);
            }

            return perks;
        }
    }
    #endregion

    #region Hero Perk Data
    [SerializeField]
    private TextAsset heroPerksData;

    private Dictionary<string, string> HeroPerkData
    {
        get
        {
            if (heroPerks == null)
            {
                heroPerks = ParseToSimpleDictionary<string>(heroPerksData.text);
            }

            return heroPerks;
        }
    }
    #endregion

    #region Missions Logic
    [SerializeField]
    private TextAsset missionLogicData;

    /// <summary>
    /// Mission key to logic string. GetMissionLogicData checks membership here before consulting
    /// the resource manager.
    /// </summary>
    private Dictionary<string, string> MissionsLogicData
    {
        get
        {
            if (missionsLogic == null)
            {
                missionsLogic = ParseToSimpleDictionary<string>(missionLogicData.text);
            }

            return missionsLogic;
        }
    }
    #endregion

    #region NodeRewardsData
    [SerializeField]
    private TextAsset nodeRewardsData;

    private Dictionary<string, string> NodeRewards
    {
        get
        {
            if (nodeRewards == null)
            {
                nodeRewards = ParseToSimpleDictionary<string>(nodeRewardsData.text);
            }

            return nodeRewards;
        }
    }
    #endregion

    #region Global Leaderboard Config
    [SerializeField]
    private TextAsset globalLeaderboardConfigData;
    private Dictionary<string, int> globalLeaderboardConfig;

    /// <summary>
    /// Values go through Convert.ChangeType to int, so every second-column cell must be an integer
    /// or the first read throws.
    /// </summary>
    private Dictionary<string, int> GlobalLeaderboardConfig
    {
        get
        {
            if (globalLeaderboardConfig == null)
            {
                globalLeaderboardConfig = ParseToSimpleDictionary<int>(globalLeaderboardConfigData.text);
            }

            return globalLeaderboardConfig;
        }
    }
    #endregion

    #region DailyRewardBonus
    [SerializeField]
    private TextAsset dailyRewardBonus;

    private Dictionary<string, RewardInfo> dailyRewards;

    /// <summary>
    /// Columns: 0 key, 1 icon name, 2 a DailyRewardType name, 3 integer amount. The key is kept
    /// separately and not stored in RewardInfo.
    /// </summary>
    private Dictionary<string, RewardInfo> DailyRewards
    {
        get
        {
            if (dailyRewards == null)
            {
                string[,] grid = CSVReader.SplitCsvGrid(dailyRewardBonus.text);
                dailyRewards = new Dictionary<string, RewardInfo>();

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    RewardInfo infoObject = new RewardInfo();
                    string key = string.Empty;
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        for (int i = 0; i < grid.GetUpperBound(0); i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    key = grid[i, j];
                                    break;
                                case 1:
                                    infoObject.iconName = grid[i, j];
                                    break;
                                case 2:
                                    // Enum.Parse matches the cell against DailyRewardType names
                                    // and throws ArgumentException for a name the enum lacks.
                                    infoObject.type = (DailyRewardType)System.Enum.Parse(typeof(DailyRewardType), grid[i, j]);
                                    break;
                                case 3:
                                    infoObject.amount = int.Parse(grid[i, j]);
                                    break;
                            }
                        }

                        // Add throws on a repeated key, so each daily reward key may appear only
                        // once in the sheet.
                        dailyRewards.Add(key, infoObject);
                    }
                }
            }

            return dailyRewards;
        }
    }
    #endregion

    #region HTK
    [SerializeField]
    private TextAsset htkData;

    private Dictionary<string, List<DamageComponent>> htk;

    /// <summary>
    /// Maps a key to one DamageComponent per obstacle column. Column 0 is the key, and columns 1 to
    /// 15 hold hit counts for a fixed sequence of LevelComponentType values. The sheet's column
    /// order must match the case order below, or hits attach to the wrong obstacle.
    /// </summary>
    private Dictionary<string, List<DamageComponent>> Htk
    {
        get
        {
            if (htk == null)
            {
                string[,] grid = CSVReader.SplitCsvGrid(htkData.text);
                htk = new Dictionary<string, List<DamageComponent>>();

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                  // A new list is allocated for every row, but rows with an empty key discard it.
                  List<DamageComponent> obstacles = new List<DamageComponent>();
                    string key = string.Empty;
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        for (int i = 0; i < grid.GetUpperBound(0); i++)
                        {
                            if (i == 0)
                            {
                                key = grid[i, j];
                            }
                            else
                            {
                                // A column index past 15 matches no case, yet it still yields a
                                // component with obstacle left at its starting value and a parsed
                                // hits count.
                                DamageComponent obstacle = new DamageComponent();
                                switch (i)
                                {
                                    case 1:
                                        obstacle.obstacle = LevelComponentType.ExplosiveFuelTank;
                                        break;
                                    case 2:
                                        obstacle.obstacle = LevelComponentType.Cubes;
                                        break;
                                    case 3:
                                        obstacle.obstacle = LevelComponentType.BuzzSawUp;
                                        break;
                                    case 4:
                                        obstacle.obstacle = LevelComponentType.BuzzSawLow;
                                        break;
                                    case 5:
                                        obstacle.obstacle = LevelComponentType.Banner;
                                        break;
                                    case 6:
                                        obstacle.obstacle = LevelComponentType.MonsterTruck;
                                        break;
                                    case 7:
                                        obstacle.obstacle = LevelComponentType.Helicopter;
                                        break;
                                    case 8:
                                        obstacle.obstacle = LevelComponentType.PinkBear;
                                        break;
                                    case 9:
                                        obstacle.obstacle = LevelComponentType.Chest;
                                        break;
                                    case 10:
                                        obstacle.obstacle = LevelComponentType.ChestMagic;
                                        break;
                                    case 11:
                                        obstacle.obstacle = LevelComponentType.Train;
                                        break;
                                    case 12:
                                        obstacle.obstacle = LevelComponentType.Column;
                                        break;
                                    case 13:
                                        obstacle.obstacle = LevelComponentType.BarDoublee;
                                        break;
                                    case 14:
                                        obstacle.obstacle = LevelComponentType.BarSmall;
                                        break;
                                    case 15:
                                        obstacle.obstacle = LevelComponentType.Slope;
                                        break;
                                }
                                // Every non-key cell read must be an integer; an empty cell throws
                                // FormatException and stops the parse.
                                obstacle.hits = int.Parse(grid[i, j]);
                                obstacles.Add(obstacle);
                            }
                        }

                        htk.Add(key, obstacles);
                    }
                }
            }

            return htk;
        }
    }
    #endregion

    #region Hit Kill Points
    [SerializeField]
    private TextAsset hitKillPointsData;
    private List<HitKillInfo> hitKillPoints;

    /// <summary>
    /// Columns: 0 key, 1 hit points, 2 kill points, 3 mayhem points. The three point getters each
    /// read one of these through List.Find.
    /// </summary>
    private List<HitKillInfo> HitKillPoints
    {
        get
        {
            if (hitKillPoints == null)
            {
                string[,] grid = CSVReader.SplitCsvGrid(hitKillPointsData.text);
                hitKillPoints = new List<HitKillInfo>();

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    HitKillInfo infoObject = new HitKillInfo();
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        for (int i = 0; i < grid.GetUpperBound(0); i++)
                        {
                            if (i == 0)
                            {
                                infoObject.key = grid[i, j];
                            }
                            else if (i == 1)
                            {
                                infoObject.hitPoints = int.Parse(grid[i, j]);
                            }
                            else if (i == 2)
                            {
                                infoObject.killPoints = int.Parse(grid[i, j]);
                            }
                            else if (i == 3)
                            {
                                infoObject.mayhemPoints = int.Parse(grid[i, j]);
                            }
                        }
                    }

                    // This Add sits outside the empty-key check, so a blank row still appends a
                    // HitKillInfo with its fields unset.
                    hitKillPoints.Add(infoObject);
                }
            }

            return hitKillPoints;
        }
    }
    #endregion

    #region Gun's Params
    [SerializeField]
    private TextAsset gunParamsData;
    private Dictionary<string, GunsParams> gunsParams;

    /// <summary>
    /// Per-gun parameters keyed by column 0. Columns 1 to 7 are max ammo, reload time, clip size,
    /// shoot distance, HUD ammo buy count, pickup count and the booster upgrade list.
    /// </summary>
    private Dictionary<string, GunsParams> GunsParams
    {
        get
        {
            if (gunsParams == null)
            {
                string[,] grid = CSVReader.SplitCsvGrid(gunParamsData.text);
                gunsParams = new Dictionary<string, GunsParams>();

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    GunsParams infoObject = new GunsParams();
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        for (int i = 0; i < grid.GetUpperBound(0); i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    infoObject.key = grid[i, j];
                                    break;
                                case 1:
                                    infoObject.maxAmmoCount = int.Parse(grid[i, j]);
                                    break;
                                case 2:
                                    // InvariantCulture makes '.' the decimal separator on any
                                    // device locale, so "1.5" parses as 1.5 everywhere.
                                    infoObject.reloadDuration = float.Parse(grid[i, j], System.Globalization.CultureInfo.InvariantCulture);
                                    break;
                                case 3:
                                    infoObject.clipSize = int.Parse(grid[i, j]);
                                    break;
                                case 4:
                                    infoObject.shootDistance = float.Parse(grid[i, j], System.Globalization.CultureInfo.InvariantCulture);
                                    break;
                                case 5:
                                    infoObject.hudAmmoBuyCount = int.Parse(grid[i, j]);
                                    break;
                                case 6:
                                    infoObject.ammoPickUpCount = int.Parse(grid[i, j]);
                                    break;
                                case 7:
                                    // The cell holds JSON array text such as [1,2,3], deserialized
                                    // into the list that GetAmmoBoosterParams passes on.
                                    infoObject.boosterUpgradeCount = Json.Deserialize<List<int>>(grid[i, j]);
                                    break;
                            }
                        }

                        // Keyed by the column-0 value, so a repeated gun key throws from Add.
                        gunsParams.Add(infoObject.key, infoObject);
                    }
                }
            }

            return gunsParams;
        }
    }
    #endregion

    #region Stores
    #region Coins purchases
    [SerializeField]
    private TextAsset generalPurchasesData;
    [SerializeField]
    private TextAsset generalPurchasesDataCN;
    private List<string> generalPurchases;
    /// <summary>
    /// Each purchase list flattens every cell of each non-blank row in order, so a row of three ids
    /// adds three entries.
    /// </summary>
    private List<string> GeneralPurchases
    {
        get
        {
            if (generalPurchases == null)
            {
                generalPurchases = ParseToSimpleList<string>(generalPurchasesData.text);
            }

            return generalPurchases;
        }
    }
    #endregion

    #region Gems purchases
    [SerializeField]
    private TextAsset premiumPurchasesData;
    [SerializeField]
    private TextAsset premiumPurchasesDataCN;
    private List<string> premiumPurchases;
    /// <summary>
    /// Gems purchase ids, built the same way as the coins list from premiumPurchasesData.
    /// </summary>
    private List<string> PremiumPurchases
    {
        get
        {
            if (premiumPurchases == null)
            {
                premiumPurchases = ParseToSimpleList<string>(premiumPurchasesData.text);
            }

            return premiumPurchases;
        }
    }
    #endregion

    #region Energy purchases
    [SerializeField]
    private TextAsset energyPurchasesData;
    private List<string> energyPurchases;
    /// <summary>
    /// Energy purchase ids, flattened from energyPurchasesData on first read.
    /// </summary>
    private List<string> EnergyPurchases
    {
        get
        {
            if (energyPurchases == null)
            {
                energyPurchases = ParseToSimpleList<string>(energyPurchasesData.text);
            }

            return energyPurchases;
        }
    }

    #endregion

    #region Best value purchases
    [SerializeField]
    private TextAsset bestValuePurchasesData;
    private List<string> bestValuePurchases;
    private List<string> BestValuePurchases
    {
        get
        {
            if (bestValuePurchases == null)
            {
                bestValuePurchases = ParseToSimpleList<string>(bestValuePurchasesData.text);
            }

            return bestValuePurchases;
        }
    }
    #endregion

    #region Most popular purchases
    [SerializeField]
    private TextAsset mostPopularPurchasesData;
    private List<string> mostPopularPurchases;
    private List<string> MostPopularPurchases
    {
        get
        {
            if (mostPopularPurchases == null)
            {
                mostPopularPurchases = ParseToSimpleList<string>(mostPopularPurchasesData.text);
            }

            return mostPopularPurchases;
        }
    }
    #endregion
    #endregion

    #region Outfit Price Datas
    [SerializeField]
    private TextAsset outfitPriceDatas;
    private Dictionary<string, PriceData> outfitsPriceDatas;

    /// <summary>
    /// Outfit key to PriceData. PriceDataFromStrings is passed column 2 first and column 1 second,
    /// the same order the guns table uses. A null result logs an error and skips the row.
    /// </summary>
    private Dictionary<string, PriceData> OutfitsPriceDatas
    {
        get
        {
            if(outfitsPriceDatas == null)
            {
                // Created before parsing starts, so it exists once this getter has run even if
                // every row fails to parse.
                outfitsPriceDatas = new Dictionary<string, PriceData>();
                string[,] grid = CSVReader.SplitCsvGrid(outfitPriceDatas.text);

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        string key = grid[0, j];
                        PriceData priceData = SwrveCustomResourceManager.PriceDataFromStrings(grid[2, j], grid[1, j]);
                        if (priceData != null)
                        {
                            outfitsPriceDatas.Add(key, priceData);
                        }
                        else
                        {
                            Debug.LogError("OutfitsPriceData Parse Error");
                        }
                    }
                }
            }

            return outfitsPriceDatas;
        }
    }
    #endregion

    #region Guns Price Datas
    [SerializeField]
    private TextAsset gunPriceDatas;
    private Dictionary<string, PriceData> gunsPriceDatas;

    /// <summary>
    /// Gun key to PriceData, parsed with the same column order as the outfit table. A row whose
    /// conversion returns null is logged and left out.
    /// </summary>
    private Dictionary<string, PriceData> GunsPriceDatas
    {
        get
        {
            if (gunsPriceDatas == null)
            {
                gunsPriceDatas = new Dictionary<string, PriceData>();
                string[,] grid = CSVReader.SplitCsvGrid(gunPriceDatas.text);

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        string key = grid[0, j];
                        PriceData priceData = SwrveCustomResourceManager.PriceDataFromStrings(grid[2, j], grid[1, j]);
                        if (priceData != null)
                        {
                            gunsPriceDatas.Add(key, priceData);
                        }
                        else
                        {
                            Debug.LogError("GunsPriceDatas Parse Error");
                        }
                    }
                }
            }

            return gunsPriceDatas;
        }
    }
    #endregion
    /// <summary>
    /// Adds or replaces one entry in the outfit price cache from the given type and data strings;
    /// the gun price cache is not touched. Reading OutfitsPriceDatas first forces the CSV parse, so
    /// a value set here overrides the sheet's row for that id and is not discarded by a later lazy
    /// parse. The three arguments are also written to the error log.
    /// </summary>
    public void SetGunPriceByOnLint(string outfitId,string priceType,string priceData)
    {
        Debug.LogError("--------刷新角色定价:"+outfitId+" - "+priceType+" - "+ priceData);
        PriceData data = SwrveCustomResourceManager.PriceDataFromStrings(priceData, priceType);
            if (OutfitsPriceDatas == null)
            {
                outfitsPriceDatas = new Dictionary<string, PriceData>();
            outfitsPriceDatas.Add(outfitId, data);
            }
            else
            {
            // An existing id is overwritten in place; a new id is appended.
            if (outfitsPriceDatas.ContainsKey(outfitId))
            {
                outfitsPriceDatas[outfitId] = data;
                }
                else
                {
                outfitsPriceDatas.Add(outfitId, data);
                }
            }
        }

    #region Offers
    [SerializeField]
    private TextAsset offersData;
    private Dictionary<string, OfferData> offersDatas;
    /// <summary>
    /// Column 0 is the offer key, column 1 the weight, parsed with the invariant culture. Columns 2
    /// onward are reward cells handed to OfferRewardsFromString.
    /// </summary>
    private Dictionary<string, OfferData> OffersDatas
    {
        get
        {
            if (offersDatas == null)
            {
                offersDatas = new Dictionary<string, OfferData>();
                string[,] grid = CSVReader.SplitCsvGrid(offersData.text);

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        string key = grid[0, j];
                        float value = float.Parse(grid[1, j], System.Globalization.CultureInfo.InvariantCulture);
                        List<OfferReward> rewards = new List<OfferReward>();
                        // If the third column is empty, the offer has no rewards and keeps the
                        // empty list created above.
                        if (!string.IsNullOrEmpty(grid[2, j]))
                        {
                            // Copies columns 2 through count-1 into temp. For example, with
                            // GetUpperBound(0) of 6, temp gets 4 slots filled from columns 2, 3, 4
                            // and 5.
                            int count = grid.GetUpperBound(0);
                            string[] temp = new string[count - 2];
                            for (int i = 0; i < (count - 2); i++)
                            {
                                temp[i] = grid[i + 2, j];
                            }

                            rewards = SwrveCustomResourceManager.OfferRewardsFromString(temp);
                        }

                        OfferData offerData = new OfferData();
                        offerData.offerWeight = value;
                        offerData.offerRewards = rewards;
                        offersDatas.Add(key, offerData);
                    }
                }
            }

            return offersDatas;
        }
    }
    #endregion

    #region Offer Gift Timer
    [SerializeField]
    private TextAsset offerGiftTimerData;
    private Dictionary<string, List<float>> offerGiftTimerDatas;

    /// <summary>
    /// Column 0 is the key and every later non-empty cell is one time step, so rows may have
    /// different lengths.
    /// </summary>
    private Dictionary<string, List<float>> OfferGiftTimerDatas
    {
        get
        {
            if (offerGiftTimerDatas == null)
            {
                offerGiftTimerDatas = new Dictionary<string, List<float>>();
                string[,] grid = CSVReader.SplitCsvGrid(offerGiftTimerData.text);

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        string key = grid[0, j];
                        List<float> timings = new List<float>();
                        for (int i = 1; i < grid.GetUpperBound(0); i++)
                        {
                            if (!string.IsNullOrEmpty(grid[i, j]))
                            {
                                // Parsed with the current culture, unlike the invariant-culture
                                // parses used for gun params and offer weights.
                                timings.Add(float.Parse(grid[i, j]));
                            }
                        }
                        offerGiftTimerDatas.Add(key, timings);
                    }
                }
            }

            return offerGiftTimerDatas;
        }
    }
    #endregion

    #region Gate Data
    [SerializeField]
    private TextAsset gateData;
    private Dictionary<int, int> gatesData;

    /// <summary>
    /// Zone number to the star count needed to unlock it. Both cells are parsed as int, so a
    /// non-numeric zone cell throws on first read.
    /// </summary>
    private Dictionary<int, int> GatesData
    {
        get
        {
            if (gatesData == null)
            {
                gatesData = new Dictionary<int, int>();
                string[,] grid = CSVReader.SplitCsvGrid(gateData.text);

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        gatesData.Add(int.Parse(grid[0, j]), int.Parse(grid[1, j]));
                    }
                }
            }

            return gatesData;
        }
    }
    #endregion

    #region Boosters
    [SerializeField]
    private TextAsset boosterData;
    private Dictionary<string, List<int>> boostersData;

    /// <summary>
    /// Key to a list of integers taken from the non-empty cells after column 0. Blank cells are
    /// skipped, so values stay packed without gaps.
    /// </summary>
    private Dictionary<string, List<int>> BoostersData
    {
        get
        {
            if (boostersData == null)
            {
                boostersData = new Dictionary<string, List<int>>();
                string[,] grid = CSVReader.SplitCsvGrid(boosterData.text);

                for (int j = 0; j < grid.GetUpperBound(1); j++)
                {
                    if (!string.IsNullOrEmpty(grid[0, j]))
                    {
                        string key = grid[0, j];
                        List<int> values = new List<int>();
                        for (int i = 1; i < grid.GetUpperBound(0); i++)
                        {
                            if (!string.IsNullOrEmpty(grid[i, j]))
                            {
                                values.Add(int.Parse(grid[i, j]));
                            }
                        }
                        boostersData.Add(key, values);
                    }
                }
            }

            return boostersData;
        }
    }
    #endregion

    #region Get Functions
    /// <summary>
    /// DailyRewards[key] throws KeyNotFoundException for an unknown key before the resource manager
    /// is called.
    /// </summary>
    public RewardInfo GetDailyRewardInfoByKey(string key)
    {
        var result = SwrveCustomResourceManager.GetDailyRewardBykey(key, DailyRewards[key]);

        return result;
    }

    /// <summary>
    /// List.Find over a struct list returns default(AchievementInfo) when nothing matches, so an
    /// unknown key passes Reward 0 instead of failing.
    /// </summary>
    public int GetRewardForAchievementByKey(string key)
    {
        var result = SwrveCustomResourceManager.GetCurrencyValueByKey(SwrveCustomResourceManager.ACHIEVEMENTS_REWARDS, key, AchievementsInfo.Find(x => x.Key == key).Reward);

        return result;
    }

    /// <summary>
    /// For an unknown key, the zero-valued struct supplies the default InGameCurrencyType value to
    /// the resource manager.
    /// </summary>
    public InGameCurrencyType GetCurrencyTypeForAchievementByKey(string key)
    {
        var result = SwrveCustomResourceManager.GetCurrency(SwrveCustomResourceManager.ACHIEVEMENTS_REWARDS, key, AchievementsInfo.Find(x => x.Key == key).CurrencyType);

        return result;
    }

    /// <summary>
    /// Reads no CSV table and takes no key: it only forwards the caller's fallback with fixed
    /// section and entry constants.
    /// </summary>
    public float GetMissionEasierCoofByKey(float defaultValue)
    {
        var missionEasierCoof = SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.GAME_BALANCE_RES_KEY, SwrveCustomResourceManager.MISSION_EASIER_AFTER_FAILS, defaultValue);
        return missionEasierCoof;
    }

    #region Price tier mathods
    /// <summary>
    /// Builds a PriceTier from amount and currency. Each is looked up separately, so the price list
    /// is scanned twice per call.
    /// </summary>
    public PriceTier GetPriceTierByKey(string key)
    {
        return new PriceTier(GetPriceByKey(key), GetPriceCurrencyTypeByKey(key));
    }

    private InGameCurrencyType GetPriceCurrencyTypeByKey(string key)
    {
        // Find returns the first entry with a matching key, so if the sheet repeats a key its
        // earliest row is used.
        return SwrveCustomResourceManager.GetCurrency(SwrveCustomResourceManager.PRICES_DATA, key, AllPrices.Find(x => x.key == key).currencyType);
    }

    private int GetPriceByKey(string key)
    {
        // The sheet's tierPrice is passed under the PRICES_DATA section and this key, and the
        // call's result becomes the price.
        return SwrveCustomResourceManager.GetCurrencyValueByKey(SwrveCustomResourceManager.PRICES_DATA, key, AllPrices.Find(x => x.key == key).tierPrice);
    }
    #endregion

    #region HitKill methods
    public int GetHitPointsByKey(string key)
    {
        // The trailing 0, 1 and 2 in these three getters go with the matching field: 0 with hit
        // points, 1 with kill points, 2 with mayhem points.
        return SwrveCustomResourceManager.GetHitKillPointsByKey(key, HitKillPoints.Find(x => x.key == key).hitPoints, 0);
    }

    public int GetKillPointsByKey(string key)
    {
        return SwrveCustomResourceManager.GetHitKillPointsByKey(key, HitKillPoints.Find(x => x.key == key).killPoints, 1);
    }

    public int GetMayhemPointsByKey(string key)
    {
        return SwrveCustomResourceManager.GetHitKillPointsByKey(key, HitKillPoints.Find(x => x.key == key).mayhemPoints, 2);
    }

    /// <summary>
    /// The sheet's hit count replaces the caller's defaultHits only when the key's row has a
    /// component for lc; otherwise the caller's value goes through. An unknown key throws at
    /// Htk[key]. For example, if the row gives Banner 4, a call for Banner with defaultHits 2
    /// forwards 4, under the entry name lc.ToString().
    /// </summary>
    public int GetHTKHitsCount(string key, LevelComponentType lc, int defaultHits)
    {
        List<DamageComponent> components = Htk[key];
        DamageComponent component = components.Find(x => x.obstacle == lc);
        if (component != null)
        {
            defaultHits = component.hits;
        }
        return SwrveCustomResourceManager.GetValue<int>(key, lc.ToString(), defaultHits);
    }
    #endregion

    #region Gun Params
    /// <summary>
    /// Starts at 0 and takes the sheet value for the four listed params when the gun has a row. Any
    /// other param, or an unknown gun, forwards 0. The enum's cached string value names the entry
    /// looked up under the gun key.
    /// </summary>
    public float GetGunParamByKey(string gunKey, GunsParamsEnum param)
    {
        float defaultValue = 0f;

        GunsParams obj;
        if (GunsParams.TryGetValue(gunKey, out obj))
        {
            switch (param)
            {
                case GunsParamsEnum.ClipSize:
                    defaultValue = obj.clipSize;
                    break;
                case GunsParamsEnum.MaxAmmoCount:
                    defaultValue = obj.maxAmmoCount;
                    break;
                case GunsParamsEnum.ReloadDuration:
                    defaultValue = obj.reloadDuration;
                    break;
                case GunsParamsEnum.ShootDistance:
                    defaultValue = obj.shootDistance;
                    break;
            }
        }

        var result = SwrveCustomResourceManager.GetValue<float>(gunKey, StringValueCache<GunsParamsEnum>.GetStringValue(param), defaultValue);

        return result;
    }

    public int GetAmmoParams(string gunKey, GunsParamsEnum param)
    {
        // The fallback is ammoPickUpCount whatever param is given; param only supplies the entry
        // name. GunsParams[gunKey] throws for an unknown gun.
        return SwrveCustomResourceManager.GetValue<int>(gunKey + SwrveCustomResourceManager.AMMO_PARAMS, param.ToString(), GunsParams[gunKey].ammoPickUpCount);
    }

    public List<int> GetAmmoBoosterParams(string gunKey, GunsParamsEnum param)
    {
        // Forwards the booster list parsed from the JSON column, under the gun key with the
        // AMMO_PARAMS suffix. An unknown gun throws at the indexer.
        return SwrveCustomResourceManager.GetAmmoParams(gunKey + SwrveCustomResourceManager.AMMO_PARAMS, param.ToString(), GunsParams[gunKey].boosterUpgradeCount);
    }
    #endregion

    #region Store params
    /// <summary>
    /// Each store getter passes its flattened CSV list with STORE_DATA_KEY and a per-store entry
    /// name, and returns the resulting list.
    /// </summary>
    public List<string> GetCoinsPurchases()
    {
        return SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.PURCHASES_GENERAL, GeneralPurchases);
    }

    public List<string> GetGemsPurchases()
    {
        return SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.PURCHASES_PREMIUM, PremiumPurchases);
    }

    public List<string> GetEnergyPurchases()
    {
        return SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.PURCHASES_ENERGY, EnergyPurchases);
    }

    public List<string> GetBestValuePurchases()
    {
        return SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.BEST_VALUE_PURCHASES, BestValuePurchases);
    }

    public List<string> GetMostPopularPurchases()
    {
        return SwrveCustomResourceManager.GetTList<string>(SwrveCustomResourceManager.STORE_DATA_KEY, SwrveCustomResourceManager.MOST_POPULAR_PURCHASES, MostPopularPurchases);
    }
    #endregion

    public PriceData GetOutfitPriceData(string key)
    {
        // Outfit and gun price lookups both go through GunPriceDataByKey. An unknown key throws at
        // the dictionary index before that call is made.
        return SwrveCustomResourceManager.GunPriceDataByKey(key, OutfitsPriceDatas[key]);
    }

    public PriceData GetGunPriceData(string key)
    {
        return SwrveCustomResourceManager.GunPriceDataByKey(key, GunsPriceDatas[key]);
    }

    public List<OfferReward> GetOfferRewards(string key)
    {
        // OffersDatas[key] throws for an unknown offer. A known offer with no reward cells passes
        // an empty list.
        return SwrveCustomResourceManager.OfferRewardsByType(key, OffersDatas[key].offerRewards);
    }

    public float GetOfferWeight(string key)
    {
        // The sheet's weight is the local value, looked up under OFFER_DATA_WEIGHTS with the offer
        // key.
        return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.OFFER_DATA_WEIGHTS, key, OffersDatas[key].offerWeight);
    }

    public List<float> GetOfferGiftTimeSteps(string key)
    {
        // Passes the timer row's list as the local value for OFFER_RESOURCES and this key.
        return SwrveCustomResourceManager.GetTList<float>(SwrveCustomResourceManager.OFFER_RESOURCES, key, OfferGiftTimerDatas[key]);
    }

    public List<int> GetBoosterValues(string key)
    {
        var result = SwrveCustomResourceManager.GetTList<int>(SwrveCustomResourceManager.BOOSTER_RES_KEY, key, BoostersData[key]);
        return result;
    }

    public int GetStarsCountToUnlockGate(int zoneNumber)
    {
        // The entry name is the constant with the zone number appended; zone 3, for example,
        // appends "3". GatesData must contain that zone, or the indexer throws.
        return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.UNLOCK_ZONE_DATA_KEY, SwrveCustomResourceManager.GATE_STARS_COUNT_TO_UNLOCK_KEY + zoneNumber, GatesData[zoneNumber]);
    }

    public int GetLowAmmoPercent(int defaultPersent)
    {
        // Clamped to 0..100 after the lookup, so a returned 150 becomes 100 and -5 becomes 0. The
        // two sale-percent getters below clamp the same way.
        return Mathf.Clamp(SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUN_GENERAL_LOW_PERCENT_KEY, defaultPersent), 0, 100);
    }

    public int GetOutfitOfferSalePercent(int defaultPersent)
    {
        return Mathf.Clamp(SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUN_OFFER_SALE_PERCENT_KEY, defaultPersent), 0, 100);
    }

    public int GetOutfitOfferSuperSalePercent(int defaultPersent)
    {
        return Mathf.Clamp(SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.GUN_GENERAL_RES_KEY, SwrveCustomResourceManager.GUN_OFFER_SALE_SUPER_PERCENT_KEY, defaultPersent), 0, 100);
    }

    public string GetGunDataByKey(string key)
    {
        // Returned straight from the sheet with no resource-manager step. A missing key throws
        // KeyNotFoundException.
        return GunsData[key];
    }

    public string GetpwUpgradeByKey(string key)
    {
        return PwUpgrades[key];
    }
    public string GetpwDataByKey(string key)
    {
        return PwData[key];
    }

    public string GetHeroDataByKey(string key)
    {
        return HeroesData[key];
    }

    /// <summary>
    /// Missing keys yield the literal "NoData" rather than throwing.
    /// </summary>
    public string GetLocalizeDataByKey(string key)
    {
        if (LocalizeData.ContainsKey(key))
        {
            return LocalizeData[key];
        }
        else
        {
            return "NoData";
        }
    }

    public string GetPerkDataByKey(string key)
    {
        // Perk and hero-perk lookups share PERKS_KEY as their section. They differ only in which
        // sheet supplies the local value, and both throw for keys their sheet lacks.
        return SwrveCustomResourceManager.GetValue<string>(SwrveCustomResourceManager.PERKS_KEY, key, PerksData[key]);
    }

    public string GetHeroPerkDataByKey(string key)
    {
        return SwrveCustomResourceManager.GetValue<string>(SwrveCustomResourceManager.PERKS_KEY, key, HeroPerkData[key]);
    }

    public string GetMissionLogicData(string key)
    {
        // An unknown key returns null without consulting the resource manager, so callers must
        // handle null.
        if (!MissionsLogicData.ContainsKey(key))
        {
            return null;
        }
        else
        {
            return SwrveCustomResourceManager.GetValue<string>(SwrveCustomResourceManager.MISSIONS_KEY, key, MissionsLogicData[key]);
        }
    }

    public string GetNodeRewardsData(string key)
    {
        // NodeRewards[key] must exist; its string is the local value under NODE_REWADS_KEY.
        return SwrveCustomResourceManager.GetValue<string>(SwrveCustomResourceManager.NODE_REWADS_KEY, key, NodeRewards[key]);
    }
    #region Coin Type
    public string GetTextureNameByCoinType(CoinType type)
    {
        // The enum's cached string value is the key into the two-column texture table.
        return CoinsTextureWithType[StringValueCache<CoinType>.GetStringValue(type)];
    }

    public Dictionary<string, string> GetPriceSign()
    {
        // Hands out the cached dictionary itself, so changes a caller makes persist for every
        // later caller.
        return PriceSignData;
    }
    #endregion
    #endregion

    public int GetLeaderboardConfigParamByKey(string key)
    {
        // Direct int lookup in the leaderboard table, with no resource-manager step. Missing keys
        // throw.
        return GlobalLeaderboardConfig[key];
    }

    #region Parsers
    /// <summary>
    /// Flattens the grid row by row. For each row with a non-empty first cell, every column below
    /// GetUpperBound(0) is converted and appended, empty cells included. For example, with
    /// GetUpperBound(0) of 3, a row appends its cells from columns 0, 1 and 2 in that order.
    /// </summary>
    List<T> ParseToSimpleList<T>(string text)
    {
        string[,] grid = CSVReader.SplitCsvGrid(text);
        List<T> result = new List<T>();

        for (int j = 0; j < grid.GetUpperBound(1); j++)
        {
            if (!string.IsNullOrEmpty(grid[0, j]))
            {
                for (int i = 0; i < grid.GetUpperBound(0); i++)
                {
                    // Convert.ChangeType throws FormatException when a cell cannot become T. When
                    // T is string, cells pass through unchanged.
                    result.Add((T)System.Convert.ChangeType(grid[i, j], typeof(T)));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Reads only columns 0 and 1 of each non-blank row and ignores any further columns. A repeated
    /// key throws ArgumentException from Add, which aborts the first read of that table.
    /// </summary>
    Dictionary<string, T> ParseToSimpleDictionary<T>(string text)
    {
        string[,] grid = CSVReader.SplitCsvGrid(text);
        Dictionary<string, T> result = new Dictionary<string, T>();

        for (int j = 0; j < grid.GetUpperBound(1); j++)
        {
            if (!string.IsNullOrEmpty(grid[0, j]))
            {
                result.Add(grid[0, j], (T)System.Convert.ChangeType(grid[1, j], typeof(T)));
            }
        }

        return result;
    }
    #endregion

    /// <summary>
    /// Value type, so Find on AchievementsInfo returns a zeroed instance instead of null when no
    /// key matches.
    /// </summary>
    private struct AchievementInfo
    {
        public string Key { get; set; }

        public int Reward { get; set; }

        public InGameCurrencyType CurrencyType { get; set; }
    }
}
