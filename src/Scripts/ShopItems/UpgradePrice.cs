using System;

[Serializable]
public class UpgradePrice
{
    public int price;
    public InGameCurrencyType currency;

    public int Price { get { return price; } }

    public InGameCurrencyType Currency { get { return currency; } }
}
