public enum NodeRewardType
{
	Coins,
	Gems,
	Energy,
	BoosterAmmo,
	BoosterHeadstart,
	BoosterMultiplier,
	MysteryBox
}
