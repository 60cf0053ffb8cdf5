using System;
using System.Collections.Generic;
using MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the shop's items (its children and the in-game items set on it) and sends purchases for money to the store
/// (IAPManager), which isn't rebuilt: restore and redeem answer with a failure, a purchase answers unpaid.
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager>
{
    private const string FAILED = "failed";

    public static event Action<string> RestorePurchasesEvent;
    public static event Action<string> RedeemCodeEvent;

    [SerializeField]
    private int coinsPerBux = 1000;
    [SerializeField]
    private int gemsPerBux = 10;
    [SerializeField]
    private ShopItem ammoShopItem;
    [SerializeField]
    private ShopItem airStrikeShopItem;
    [SerializeField]
    private ShopItem goldenRushShopItem;
    [SerializeField]
    private ShopItem magnetShopItem;
    [SerializeField]
    private ShopItem saveMeShopItem;
    [SerializeField]
    private bool haveTwoPayType;

    public static bool GetProductInfo { get; private set; }

    public int CoinsPerBux { get { return coinsPerBux; } }

    public int GemsPerBux { get { return gemsPerBux; } }

    public ShopItem AmmoShopItem { get { return ammoShopItem; } }

    public ShopItem AirStrikeShopItem { get { return airStrikeShopItem; } }

    public ShopItem GoldenRushShopItem { get { return goldenRushShopItem; } }

    public ShopItem MagnetShopItem { get { return magnetShopItem; } }

    public ShopItem SaveMeShopItem { get { return saveMeShopItem; } }

    public bool HaveTwoPayType { get { return haveTwoPayType; } }

    public EPayType PayType { get; set; }

    public EPayType SettingsPayType { get; set; }

    public bool CanMakePurchase { get { return LLStoreManager.CanMakePurchase(); } }

    public List<StoreKitShopItem> AvailibleInApps { get { return new List<StoreKitShopItem>(GetComponentsInChildren<StoreKitShopItem>(true)); } }

    public List<StoreKitShopItem> CoinsPurchases { get { return AvailibleInApps.FindAll(x => x is CoinShopItem); } }

    public List<StoreKitShopItem> GemsPurchases { get { return AvailibleInApps.FindAll(x => x is GemShopItem); } }

    public List<StoreKitShopItem> EnergyPurchases { get { return AvailibleInApps.FindAll(x => x is EnergyShopItem); } }

    public List<ShopItem> ItemsPurchases { get { return new List<ShopItem>(GetComponentsInChildren<UpgradableShopItem>(true)); } }

    public ShopItem GetShopItemForAbility(AbilityType type)
    {
        return ItemsPurchases.Find(x => ((UpgradableShopItem)x).ConnectedBooster == BoosterType.None && ((UpgradableShopItem)x).ConnectedAbility.Type == type);
    }

    public ShopItem GetShopItemForBooster(BoosterType type)
    {
        return ItemsPurchases.Find(x => ((UpgradableShopItem)x).ConnectedBooster == type);
    }

    public LLStoreProduct StoreProduct(string purchaseID)
    {
        return Json.Deserialize<LLStoreProduct>(LLStoreManager.GetProductJSONWithID(purchaseID));
    }

    public string GetItemPrice(StoreKitShopItem item)
    {
        LLStoreProduct product = StoreProduct(item.PurchaseID);
        if (product != null)
        {
            return product.localizedPrice;
        }
        float localPrice = TextParserManager.Instance.GetShopItemData(item.ShopItemID, 0);
        return localPrice != TextParserManager.Instance.DefauleValue ? localPrice.ToString() : null;
    }

    public string GetItemPrice(string shopItemID)
    {
        StoreKitShopItem item = AvailibleInApps.Find(x => x.ShopItemID == shopItemID);
        return item != null ? GetItemPrice(item) : null;
    }

    public void CallBackProductInfoFromLocal()
    {
        foreach (StoreKitShopItem item in AvailibleInApps)
        {
            LLStoreProduct product = StoreProduct(item.PurchaseID);
            if (product != null)
            {
                item.CurrencyUnit = product.currency;
                GetProductInfo = true;
            }
        }
    }

    public void PurchaseProduct(StoreKitShopItem item, SwrveReward reward)
    {
        IAPManager.instance.Purchase(item.PurchaseID, isPaid =>
        {
            if (isPaid)
            {
                item.OnStoreKitPurchaseComplete(reward ?? JsonConvert.DeserializeObject<SwrveReward>(item.Quantity > 0 ? item.DiscountReward : item.DefaultReward));
            }
            else
            {
                item.OnStoreKitPurchaseFailed();
            }
        });
    }

    public void RestorePurchases()
    {
        if (RestorePurchasesEvent != null)
        {
            RestorePurchasesEvent(FAILED);
        }
    }

    public void RedeemItem(string code)
    {
        if (RedeemCodeEvent != null)
        {
            RedeemCodeEvent(FAILED);
        }
    }
}
