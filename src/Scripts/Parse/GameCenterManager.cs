using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

// Game Center through UnityEngine.Social: ids, names and friends only while the local user is signed in;
// the Social stand-in never signs in, so here there are none.
public class GameCenterManager : SingletonMonoBehaviour<GameCenterManager>
{
    public bool GameCenterSuccess { get; private set; }

    public string UserID()
    {
        return Social.localUser.authenticated ? Social.localUser.id : null;
    }

    public string UserName()
    {
        return Social.localUser.authenticated ? Social.localUser.userName : null;
    }

    public IUserProfile[] Friends()
    {
        return Social.localUser.authenticated ? Social.localUser.friends : new IUserProfile[0];
    }

    public void CheckGameCenterUserState()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
                {
                    GameCenterSuccess = success;
                });
        }
    }

    // loads the Game Center friends, then the Parse users behind them
    public void LoadFriends(Action callback)
    {
        Social.localUser.LoadFriends((bool success) =>
            {
                LLParseManager.Instance.LoadParseFriendsAsync();
                if (callback != null)
                {
                    callback();
                }
            });
    }

    public void ReportAchievementComplete(Achievement achievement)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievement.AchievementID, 100.0, (bool success) =>
                {
                    CustomDebug.Log("GameCenterManager -> ReportAchievementComplete " + achievement.AchievementID + ": " + success, DebugGroup.Social);
                });
        }
    }
}
