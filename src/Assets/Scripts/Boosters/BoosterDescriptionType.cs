public enum BoosterDescriptionType
{
	CurrentLevel,
	NextLevel
}
