public enum RewardType
{
	None,
	Currency,
	Booster
}
