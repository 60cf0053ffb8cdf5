using System;
using UnityEngine;

/// <summary>
/// An item bought with in-game currency: buying spends the profile's coins or gems and is refused when they are short.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public const string COINS_ICON_NAME = "coins_store_";
    public const int MAX_GEMS_COINS_INDEX = 6;

    public event Action<ShopItem> OnShopItemPurchased;

    public string shopItemID;
    public bool availible = true;
    public string iconName;
    [SerializeField]
    private int price;
    [SerializeField]
    private InGameCurrencyType currency;
    [SerializeField]
    private int discount;
    [SerializeField]
    private int defaultFreeAmount;
    [SerializeField]
    private bool isBestValue;
    [SerializeField]
    private bool isMostPopular;
    [SerializeField]
    private string shopDescription;

    public string ShopItemID { get { return shopItemID; } }

    public bool Availible
    {
        get { return availible; }
        set { availible = value; }
    }

    public string IconName
    {
        get { return iconName; }
        set { iconName = value; }
    }

    public virtual int Price { get { return price; } }

    public virtual InGameCurrencyType InGameCurrencyType { get { return currency; } }

    public int Discount { get { return discount; } }

    public virtual float DiscountedPrice { get { return Price; } }

    public int DefaultFreeAmount { get { return defaultFreeAmount; } }

    public bool IsBestValue { get { return isBestValue; } }

    public bool IsMostPopular { get { return isMostPopular; } }

    public virtual string ShopDescription
    {
        get { return shopDescription; }
        set { shopDescription = value; }
    }

    public string CurrencyUnit { get; set; }

    public float PriceSDK { get; set; }

    public GUIShopItem GUIItem { get; set; }

    public virtual bool CanBuy { get { return Availible; } }

    public void UpdatePriceTier(PriceTierManager.PriceTier priceTier)
    {
        price = priceTier.CurrencyAmoount;
        currency = priceTier.Currency;
    }

    public virtual bool TryBuy()
    {
        if (!CanBuy || !new PriceDataInGame(new PriceTierManager.PriceTier(Price, InGameCurrencyType)).BuyProduct())
        {
            return false;
        }

        OnPurchaseComplete(null);
        return true;
    }

    public void GetForFree()
    {
        OnPurchaseComplete(null);
    }

    protected virtual void OnPurchaseComplete(SwrveReward reward)
    {
        if (reward != null)
        {
            reward.GetReward();
        }

        if (OnShopItemPurchased != null)
        {
            OnShopItemPurchased(this);
        }
    }
}
