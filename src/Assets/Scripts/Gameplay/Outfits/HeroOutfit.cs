using System;
using System.Collections.Generic;
using MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

public class HeroOutfit : MonoBehaviour
{
    private const string LEVEL_KEY = "hero.level.";
    private const string SEE_KEY = "hero.see.";
    private const int MAX_LEVEL = 3;

    public OutfitID outfitId;
    [SerializeField]
    private string heroParamsKey;

    private OutfitConfigImplementation implementation;
    private List<PerkImplementation> heroPercs;

    public TextParserManager Parser { get { return SingletonMonoBehaviour<TextParserManager>.Instance; } }

    public OutfitConfigImplementation Implementation
    {
        get
        {
            if (implementation == null)
            {
                implementation = Json.Deserialize<OutfitConfigImplementation>(Parser.GetHeroDataByKey(heroParamsKey));
                implementation.OutfitKey = heroParamsKey;
            }
            return implementation;
        }
    }

    public List<PerkImplementation> HeroPercs
    {
        get
        {
            if (heroPercs == null)
            {
                heroPercs = new List<PerkImplementation>();
                for (int i = 0; i < MAX_LEVEL; i++)
                {
                    string data = Parser.GetHeroPerkDataByKey(heroParamsKey + PerkManager.PERK_KEY + i);
                    Type perkType = Type.GetType(JsonConvert.DeserializeObject<PerkImplementation>(data).type);
                    heroPercs.Add((PerkImplementation)JsonConvert.DeserializeObject(data, perkType));
                }
            }
            return heroPercs;
        }
    }

    public string GunName { get { return Implementation.gunNameKey; } }

    public string GunDescription { get { return Implementation.gunDescriptionKey; } }

    public bool AvailibleForBuy { get { return !Implementation.isComingSoonGun && !IsBought; } }

    public int Level
    {
        get { return CustomPlayerPrefs.GetInt(LEVEL_KEY + outfitId, -1); }
        set { CustomPlayerPrefs.SetInt(LEVEL_KEY + outfitId, value, true); }
    }

    public bool IsBought { get { return Level >= 0; } }

    public bool IsSee
    {
        get { return CustomPlayerPrefs.GetBool(SEE_KEY + outfitId); }
        set { CustomPlayerPrefs.SetBool(SEE_KEY + outfitId, value, true); }
    }

    public int ResurrectionsAmount { get; set; }

    public float TreasureChestCoinsMultiplier { get; set; }

    public bool IsTreasureChestCoinsMultiplierEnabled { get; set; }

    public PriceData OutfitPriceData { get { return Parser.GetOutfitPriceData(heroParamsKey); } }

    public void Initialize()
    {
        implementation = null;
        heroPercs = null;
    }

    public void Take()
    {
        for (int i = 0; i < Level; i++)
        {
            if (!HeroPercs[i].IsActive)
            {
                HeroPercs[i].ActivatePerk(this);
            }
        }
    }

    public void UnTake()
    {
        for (int i = 0; i < Level; i++)
        {
            if (HeroPercs[i].IsActive)
            {
                HeroPercs[i].DeactivatePerk(this);
            }
        }
    }

    public PerkImplementation GetPerkByGunLevel(int level)
    {
        return HeroPercs[level];
    }

    public void HeroPurchased(StoreKitShopItem item = null)
    {
        if (item != null)
        {
            item.OnItemPurchased -= HeroPurchased;
        }
        if (!IsBought)
        {
            Level = 0;
        }
    }

    public bool TryToUpgradeLevel()
    {
        if (!IsBought)
        {
            if (!OutfitPriceData.BuyProduct())
            {
                return false;
            }
            HeroPurchased();
        }
        else
        {
            if (Level >= MAX_LEVEL)
            {
                return false;
            }
            PerkImplementation perk = GetPerkByGunLevel(Level);
            if (!new PriceDataInGame(new PriceTierManager.PriceTier(perk.Price, perk.Currency)).BuyProduct())
            {
                return false;
            }
            Level++;
            if (this == OutfitViewController.Instance.CurrentOutfit && !perk.IsActive)
            {
                perk.ActivatePerk(this);
            }
        }
        return true;
    }

    public void SaveServerLevelData(int level, bool isChange)
    {
        if (isChange || level > Level)
        {
            Level = level;
        }
    }
}
