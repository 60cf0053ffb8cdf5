public enum PowerUpSwrveParams
{
	RoundStep,
	MinTimeToSpawnPowerUp,
	MaxTimeToSpawnPowerUp,
	MinTimeToSpawnDailyLetter,
	MaxTimeToSpawnDailyLetter
}
