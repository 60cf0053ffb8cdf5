// the pre-game screen to open, as UIManager.PreGameUIScreens takes it
public enum PreGameUIType
{
    GamePlay = 1,
    Endless = 2
}
