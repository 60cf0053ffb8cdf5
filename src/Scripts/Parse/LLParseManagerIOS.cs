#if UNITY_IOS
using TinyTeam.Debuger;

public class LLParseManagerIOS : IParseManager
{
    public LLParseManagerIOS()
    {
        CustomDebug.Log("Init IOS Parse Manager", DebugGroup.Social);
    }

    public void RegisterForRemoteNotificationTypes(int types)
    {
    }

    public void SignUpGameCenterInBackground(string gameCenteruserInfo)
    {
    }

    public void LoginWithUsers(string facebookUserInfo, string gameCenteruserInfo)
    {
    }

    public void LoginInBackgroundWithUser(string userInfo, string loginInfo)
    {
    }

    public void LinkCurrentUserInBackground(string linkInfo)
    {
    }

    public void UnLinkCurrentUserInBackground()
    {
    }

    public void LogoutInBackground()
    {
    }

    public string CurrentUser()
    {
        return string.Empty;
    }

    public void DeleteCurrentUserInBackground()
    {
    }

    public bool CurrentUserIsLinkedToFacebook()
    {
        return false;
    }

    public void SendPushInBackground(string pushInfo)
    {
    }

    public void CreateEmptyObject(string className)
    {
    }

    public void ReceiveCurrentInstallation()
    {
    }
}
#endif
