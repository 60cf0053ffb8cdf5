public class PriceTierManager
{
    public class PriceTier
    {
        public PriceTier(int currencyAmount, InGameCurrencyType currency)
        {
            CurrencyAmoount = currencyAmount;
            Currency = currency;
        }

        public int CurrencyAmoount { get; private set; }

        public InGameCurrencyType Currency { get; private set; }

        public override string ToString()
        {
            return CurrencyAmoount.ToString();
        }
    }
}
