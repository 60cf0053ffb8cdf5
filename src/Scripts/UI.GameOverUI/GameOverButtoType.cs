public enum GameOverButtoType
{
    NONE,
    EVENT_OK,
    EVENT_REPLAY,
    EVENT_SHARE,
    EVENT_RANK,
    EVENT_HERO,
    EVENT_VIDEO
}
