public class GameModeManager : SingletonMonoBehaviour<GameModeManager>
{
	public enum GameMode
	{
		mark,
		endless,
		challenge,
		campaign,
		classic = mark
	}

	public GameMode gameMode = GameMode.mark;
}
