using System.Runtime.InteropServices;

public class LLParseManagerOSX : IParseManager
{
#if (UNITY_EDITOR || UNITY_STANDALONE_OSX || UNITY_IPHONE)
    [DllImport("LLLibSetOSX")]
    private static extern bool LLParseManagerSignUpGameCenterInBackground(string gameCenteruserInfo);

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerLoginWithUsers(string facebookUserInfo, string gameCenteruserInfo);

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerLoginInBackgroundWithUser(string userInfo, string loginInfo);

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerLinkCurrentUserInBackground(string linkInfo);

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerUnLinkCurrentUserInBackground();

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerLogoutInBackground();

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerDeleteCurrentUserInBackground();

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerCreateEmptyObject(string className);

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerReceiveCurrentInstallation();
    
    [DllImport("LLLibSetOSX")]
    private static extern string LLParseManagerCurrentUser();

    [DllImport("LLLibSetOSX")]
    private static extern void LLParseManagerSendPushInBackground(string pushInfo);

    [DllImport("LLLibSetOSX")]
    private static extern bool LLParseManagerCurrentUserIsLinkedToFacebook();

    [DllImport("LLLibSetOSX")]
    public static extern void LLParseManagerResetCurrentUser();

    public LLParseManagerOSX()
    {
        CustomDebug.Log("Init OSX Parse Manager", DebugGroup.Social);
    }

    public void RegisterForRemoteNotificationTypes(int types)
    {
        CustomDebug.Log("RemoteNotification is not suported in Mac OSX", DebugGroup.All);
    }

    public void SignUpGameCenterInBackground(string gameCenteruserInfo)
    {
        LLParseManagerSignUpGameCenterInBackground(gameCenteruserInfo);
    }

    public void LoginWithUsers(string facebookUserInfo, string gameCenteruserInfo)
    {
        LLParseManagerLoginWithUsers(facebookUserInfo, gameCenteruserInfo);
    }

    public void LoginInBackgroundWithUser(string userInfo, string loginInfo)
    {
        LLParseManagerLoginInBackgroundWithUser(userInfo, loginInfo);
    }

    public void LinkCurrentUserInBackground(string linkInfo)
    {
        LLParseManagerLinkCurrentUserInBackground(linkInfo);
    }

    public void UnLinkCurrentUserInBackground()
    {
        LLParseManagerUnLinkCurrentUserInBackground();
    }

    public void LogoutInBackground()
    {
        LLParseManagerLogoutInBackground();
    }

    public string CurrentUser()
    {
        return LLParseManagerCurrentUser();
    }

    public void DeleteCurrentUserInBackground()
    {
        LLParseManagerDeleteCurrentUserInBackground();
    }

    public bool CurrentUserIsLinkedToFacebook()
    {
        return LLParseManagerCurrentUserIsLinkedToFacebook();
    }

    public void SendPushInBackground (string pushInfo)
	{
		LLParseManagerSendPushInBackground(pushInfo);
	}

    public void CreateEmptyObject(string className)
    {
        LLParseManagerCreateEmptyObject(className);
    }

    public void ReceiveCurrentInstallation()
    {
        LLParseManagerReceiveCurrentInstallation();
    }

#endif
}
