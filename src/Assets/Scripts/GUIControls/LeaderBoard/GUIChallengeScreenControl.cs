public static class GUIChallengeScreenControl
{
    // the game over screen stays open under the challenge screen
    public static void ShowScreenWithUser(LeaderboardUser user, bool isFromGameOver)
    {
        SendChallengeUI screen = (SendChallengeUI)UIManager.Get(UIScreens.SendChallengeUI);
        screen.Open(!isFromGameOver);
        screen.ShowChallengeScreen(user);
    }
}
