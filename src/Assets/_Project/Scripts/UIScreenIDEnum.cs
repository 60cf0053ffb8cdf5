public enum UIScreenIDEnum
{
	NULL,
	MainMenuScreen,
	Map,
	Store,
	Gems,
	Coins,
	Bonuses,
	Energy,
	GameOver,
	GiftReward
}
