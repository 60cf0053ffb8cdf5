public enum DailyRewardType
{
	Coins,
	Gems,
	AmmoBooster,
	MultiplierBooster,
	HeadstartBooster,
	EnergyBooster,
	Heroes_RamBo
}
