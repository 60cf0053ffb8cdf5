using System;
using UnityEngine;

/// <summary>
/// An item bought with money through the store (ShopManager/IAPManager); the store isn't rebuilt and answers unpaid.
/// </summary>
public class StoreKitShopItem : ShopItem
{
    public event Action<StoreKitShopItem> OnItemPurchased;
    public event Action<StoreKitShopItem> OnItemPurchaseFailed;
    public event Action<StoreKitShopItem> OnPriceChanged;

    public int tier;
    public string shopTitle;
    [SerializeField]
    private int quantity;

    public int Tier { get { return tier; } }

    public int Quantity { get { return quantity; } }

    public string ShopTitle { get { return shopTitle; } }

    public bool IsGemsUI { get; set; }

    public virtual string PurchaseID { get { return BundlePrefixResources.InAppPurchaseIDPrefix() + ShopItemID; } }

    public string StoreKitPrice
    {
        get
        {
            LLStoreProduct product = ShopManager.Instance.StoreProduct(PurchaseID);
            return product != null ? product.localizedPrice : string.Empty;
        }
    }

    public string PriceString { get { return StoreKitPrice; } }

    public virtual string DefaultAction { get { return string.Empty; } }

    public virtual string DefaultReward { get { return string.Empty; } }

    public virtual string DiscountReward { get { return DefaultReward; } }

    public override bool CanBuy { get { return Availible && ShopManager.Instance.CanMakePurchase; } }

    public override bool TryBuy()
    {
        if (!CanBuy)
        {
            return false;
        }

        ShopManager.Instance.PurchaseProduct(this, null);
        return true;
    }

    public void OnStoreKitPurchaseComplete(SwrveReward reward)
    {
        OnPurchaseComplete(reward);
    }

    public void OnStoreKitPurchaseFailed()
    {
        if (OnItemPurchaseFailed != null)
        {
            OnItemPurchaseFailed(this);
        }
    }

    protected override void OnPurchaseComplete(SwrveReward reward)
    {
        base.OnPurchaseComplete(reward);
        if (OnItemPurchased != null)
        {
            OnItemPurchased(this);
        }
    }
}
