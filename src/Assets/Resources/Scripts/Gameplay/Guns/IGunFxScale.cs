public interface IGunFxScale
{
    void SetMapScale();

    void SetLobbyScale();
}
