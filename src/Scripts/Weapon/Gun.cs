using System;
using System.Collections.Generic;
using MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

public abstract class Gun : MonoBehaviour
{
    public const string PLAY_TIMES_WITH_GUN = "PlayTimesWithGun";
    private const string LEVEL_KEY = "gun.level.";
    private const string SEE_KEY = "gun.see.";
    private const int MAX_LEVEL = 3;

    public static event Action<Gun> OnLevelUpgraded;

    [SerializeField]
    private GunID gunId;
    [SerializeField]
    private string gunParamsKey;

    private OutfitConfigImplementation implementation;
    private List<PerkImplementation> gunPercs;

    #region Properties
    public GunID GunId { get { return gunId; } }

    public string GunParamsKey { get { return gunParamsKey; } }

    public TextParserManager Parser { get { return SingletonMonoBehaviour<TextParserManager>.Instance; } }

    public OutfitConfigImplementation Implementation
    {
        get
        {
            if (implementation == null)
            {
                implementation = Json.Deserialize<OutfitConfigImplementation>(Parser.GetGunDataByKey(gunParamsKey));
                implementation.OutfitKey = gunParamsKey;
            }
            return implementation;
        }
    }

    public List<PerkImplementation> GunPercs
    {
        get
        {
            if (gunPercs == null)
            {
                gunPercs = new List<PerkImplementation>();
                for (int i = 0; i < MAX_LEVEL; i++)
                {
                    string data = Parser.GetPerkDataByKey(gunParamsKey + PerkManager.PERK_KEY + i);
                    Type perkType = Type.GetType(JsonConvert.DeserializeObject<PerkImplementation>(data).type);
                    gunPercs.Add((PerkImplementation)JsonConvert.DeserializeObject(data, perkType));
                }
            }
            return gunPercs;
        }
    }

    public virtual MissionEventKey MissionEventId { get { return MissionEventKey.Undefined; } }

    public string GunName { get { return Implementation.gunNameKey; } }

    public string GunDescription { get { return Implementation.gunDescriptionKey; } }

    public string PopupIconName { get { return Implementation.popupIcon; } }

    public string ShopIconName { get { return Implementation.shopIcon; } }

    public bool IsComingSoonGun { get { return Implementation.isComingSoonGun; } }

    public bool AvailibleForBuy { get { return !IsComingSoonGun && !IsBought; } }

    /// <summary>
    /// -1 while the gun isn't bought, then the count of bought perks (up to 3)
    /// </summary>
    public int Level
    {
        get { return CustomPlayerPrefs.GetInt(LEVEL_KEY + gunId, -1); }
        set { CustomPlayerPrefs.SetInt(LEVEL_KEY + gunId, value, true); }
    }

    public bool IsBought { get { return Level >= 0; } }

    public bool IsSee
    {
        get { return CustomPlayerPrefs.GetBool(SEE_KEY + gunId); }
        set { CustomPlayerPrefs.SetBool(SEE_KEY + gunId, value, true); }
    }

    public bool IsWeaponDropped { get; set; }

    public bool IsOfferMode { get; set; }

    public int ResurrectionsAmount { get; set; }

    public GunSaleState SaleState { get; set; }

    public PriceData GunPriceData
    {
        get
        {
            PriceData priceData = Parser.GetGunPriceData(gunParamsKey);
            PriceData salePriceData = SaleState != GunSaleState.NoneSale ? priceData.PriceDataWithSaleState(SaleState) : null;
            return salePriceData ?? priceData;
        }
    }

    public PriceDataReal GunPriceDataReal { get { return new PriceDataReal(Implementation.minInAppItem); } }

    public PriceTierManager.PriceTier NextUpgradePriceAmount
    {
        get
        {
            if (Level < 0 || Level >= MAX_LEVEL)
            {
                return null;
            }
            PerkImplementation perk = GetPerkByGunLevel(Level);
            return new PriceTierManager.PriceTier(perk.Price, perk.Currency);
        }
    }
    #endregion

    #region MonoBehaviour
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }
    #endregion

    #region Public methods
    public void Initialize()
    {
        implementation = null;
        gunPercs = null;
        SaleState = GunSaleState.NoneSale;
    }

    /// <summary>
    /// Clears the gun's saved state: not bought, not seen
    /// </summary>
    public void InitData()
    {
        Level = -1;
        IsSee = false;
        SaleState = GunSaleState.NoneSale;
    }

    public virtual void Take()
    {
    }

    public virtual void UnTake()
    {
    }

    public PerkImplementation GetPerkByGunLevel(int level)
    {
        return GunPercs[level];
    }

    public bool IsGunCanBeWithSaleByState(GunSaleState saleState)
    {
        return GunPriceData.PriceDataWithSaleState(saleState) != null;
    }

    public void GunPurchased(StoreKitShopItem item = null)
    {
        if (item != null)
        {
            item.OnItemPurchased -= GunPurchased;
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
            if (!GunPriceData.BuyProduct())
            {
                return false;
            }
            GunPurchased();
        }
        else
        {
            PriceTierManager.PriceTier price = NextUpgradePriceAmount;
            if (price == null || !new PriceDataInGame(price).BuyProduct())
            {
                return false;
            }
            PerkImplementation perk = GetPerkByGunLevel(Level);
            Level++;
            if (this == SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon && !perk.IsActive)
            {
                perk.ActivatePerk((ShootingGun)this);
            }
        }

        if (OnLevelUpgraded != null)
        {
            OnLevelUpgraded(this);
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

    public string Serialize()
    {
        GunStateData data = new GunStateData(GunName + GunId);
        data.Level = Level;
        data.IsSee = IsSee;
        return data.Serialize();
    }

    public void Deserialize(GunStateData data)
    {
        Level = data.Level;
        IsSee = data.IsSee;
    }
    #endregion
}
