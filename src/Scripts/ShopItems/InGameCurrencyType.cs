public enum InGameCurrencyType
{
    Coins,
    Gems,
    RMB,
    Give
}
