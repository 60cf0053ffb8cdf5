public class GameModeManager : SingletonMonoBehaviour<GameModeManager>
{
	public enum GameMode
	{
		mark,
		endless,
		challenge,
		classic,
		campaign
	}

	public GameMode gameMode = GameMode.mark;
}
