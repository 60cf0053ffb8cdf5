// The native Parse bridge (LLParseManagerOSX/IOS) that LLParseManager forwards its requests to.
public interface IParseManager
{
    void RegisterForRemoteNotificationTypes(int types);
    void SignUpGameCenterInBackground(string gameCenteruserInfo);
    void LoginWithUsers(string facebookUserInfo, string gameCenteruserInfo);
    void LoginInBackgroundWithUser(string userInfo, string loginInfo);
    void LinkCurrentUserInBackground(string linkInfo);
    void UnLinkCurrentUserInBackground();
    void LogoutInBackground();
    string CurrentUser();
    void DeleteCurrentUserInBackground();
    bool CurrentUserIsLinkedToFacebook();
    void SendPushInBackground(string pushInfo);
    void CreateEmptyObject(string className);
    void ReceiveCurrentInstallation();
}
