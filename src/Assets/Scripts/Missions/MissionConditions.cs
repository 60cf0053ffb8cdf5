public enum MissionConditions
{
	Track,
	Ability,
	Decor,
	Multiplier,
	Outfit,
	Score
}
