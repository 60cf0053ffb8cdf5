public enum GameState
{
	Launched,
	Menu,
	IsRunning,
	IsPaused
}
