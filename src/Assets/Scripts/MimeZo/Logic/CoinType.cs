public enum CoinType
{
	TypeX1,
	TypeX2,
	TypeX4,
	TypeX8
}
