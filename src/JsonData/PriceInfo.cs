public class PriceInfo
{
    public string key;
    public int tierPrice;
    public InGameCurrencyType currencyType;
}
