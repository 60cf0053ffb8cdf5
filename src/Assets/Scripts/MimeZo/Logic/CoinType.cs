public enum CoinType
{
}
