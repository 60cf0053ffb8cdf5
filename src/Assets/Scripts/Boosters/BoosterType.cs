public enum BoosterType
{
	None,
	Headstart,
	BonusMultiplier,
	AmmoBonus,
	Energy,
	BaseMultiplier,
	Heroes_RamBo,
	Coins,
	Gems
}
