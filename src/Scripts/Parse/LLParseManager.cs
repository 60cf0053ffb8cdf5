/*
 * Manages the player's account on a Parse-style backend through an IParseManager bridge. Each
 * request method stores a one-shot callback in a per-operation field and then calls the bridge.
 * The private On... handlers receive the bridge's results as JSON strings, deserialize them and
 * invoke whichever callback is stored. Login joins Facebook and Game Center identities:
 * OnLoginSuccess refetches the user, SaveCurrentUser links or re-signs and saves it, then the
 * installation's push channel is updated and OnLoginSuccessEvent fires. Friends are kept in
 * parseFriends, filled from Facebook friends or a backend query, and OnCacheUpdated announces
 * changes to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Newtonsoft.Json;
using TinyTeam.Debuger;
using Facebook.Unity;
using System.Linq;

/// <summary>
/// Derives from SingletonMonoBehaviour, the same base through which GameCenterManager and
/// ChallengeManager are reached via Instance in this class.
/// </summary>
public class LLParseManager : SingletonMonoBehaviour<LLParseManager>
{
    /// <summary>
    /// CustomPlayerPrefs key under which UpdateLocalCache stores the serialized friend list and
    /// which LoadFriendToFacebook deletes.
    /// </summary>
    private static readonly string PARSE_FRIENDS_KEY = "ParseFriends";
    /// <summary>
    /// Backend class name and id column that UpdateLocalCache queries to refresh friends' prefs
    /// records by objectId.
    /// </summary>
    private static readonly string PREFS_CLASS_KEY = "PlayerPrefs";
    private static readonly string PREFS_OBJECTID_KEY = "objectId";

    public static event Action OnLoginSuccessEvent; // action after login with parse
    public static event Action OnLoginFailedEvent; // action after login with parse failed
    public static event Action OnLogoutEvent; // action after logout
    /// <summary>
    /// Raised after the friend list or its prefs change, including when the list is cleared or
    /// found empty, so listeners can redraw.
    /// </summary>
    public static event Action OnCacheUpdated;

    /// <summary>
    /// Each of these fields holds one pending callback per operation kind. A second request of the
    /// same kind before the first reply replaces the earlier callback, and no handler resets a
    /// field after using it.
    /// </summary>
    private LLParseCallbackDelegate externalLoginDelegate = null;
    private LLParseCallbackDelegate externalLinkDelegate = null;
    private LLParseCallbackDelegate externalUnLinkDelegate = null;
    private LLParseCallbackDelegate externalLogoutDelegate = null;
    private LLParseCallbackDelegate externalDeleteDelegate = null;
    private LLParseCallbackDelegate externalCreateEmptyObjectDelegate = null;
    /// <summary>
    /// Set by UpdateCurrentInstallation and consumed by OnCurrentInstallationReceived when the
    /// bridge returns the installation JSON.
    /// </summary>
    private LLParseCallbackDelegate externalReceiveInstallationDelegate = null;
    private LLParseCallbackDelegate externalPushDelegate = null;

    /// <summary>
    /// Built lazily on first read. UpdateLocalCache passes it to SelectKeys, so each refreshed
    /// prefs record carries only these columns.
    /// </summary>
    private List<string> fieldsToFetch = null;
    private List<string> FieldsToFetch 
    {
        get
        {
            if(fieldsToFetch == null)
            {
                fieldsToFetch = new List<string>()
                {
                    "ZoneStars",
                    "Outfit",
                    "MaxNode",
                    "TopScore"
                };
            }
            return fieldsToFetch;
        }
    }

    private IParseManager parseManager;
    /// <summary>
    /// Throws when the bridge has not been assigned. The methods below call the parseManager field
    /// directly rather than going through this property.
    /// </summary>
    private IParseManager ParseManagerImpl
    {
        get
        {
            if (parseManager == null)
            {
                throw new NullReferenceException("Parse Manager object is not yet loaded.");
            }
            return parseManager;
        }
    }

    private LLParseUser currentUser;
    public LLParseUser CurrentUser
    {
        get { return currentUser; }
    }

    private LLParseInstallation currentInstallation;
    public LLParseInstallation CurrentInstallation
    {
        get { return currentInstallation; }
    }

    private List<LLParseUser> parseFriends = new List<LLParseUser>();
    public List<LLParseUser> ParseFriends
    {
        get { return parseFriends; }
    }

    private bool isLoginInProcess = false;
    public bool IsLoginInProcess
    {
        get { return isLoginInProcess; }
    }

    /// <summary>
    /// IsCurrentUserLinkedToFacebook returns true, so this reduces to CurrentUser != null, and the
    /// GCObjectID test is never reached.
    /// </summary>
    public bool IsLoggedIn
    {
        get
        {
            return (CurrentUser != null &&
                (IsCurrentUserLinkedToFacebook() ||
                CurrentUser.GCObjectID != null));
        }
    }

    /// <summary>
    /// Starts a backend login only when Facebook integration is switched on and the SDK already
    /// reports a logged-in session.
    /// </summary>
    void OnSceneLoaded()
    {
        if (!FacebookManager.openFacebook)
            return;
        

        if (FB.IsLoggedIn)
        {
            ParseLogin();
        }
    }

    /// <summary>
    /// A loaded Facebook user triggers a backend re-login, and a Facebook logout runs Logout.
    /// OnDisable removes both handlers so they stop firing while this object is disabled.
    /// </summary>
    void OnEnable()
    {
        FacebookManager.OnCurrentUserLoadedEvent += OnFacebookLogin;
        FacebookManager.OnLogoutEvent += Logout;
    }

    void OnDisable()
    {
        FacebookManager.OnCurrentUserLoadedEvent -= OnFacebookLogin;
        FacebookManager.OnLogoutEvent -= Logout;
    }

    public void RecieveDeviceToken()
    {
        // The flags combine bitwise: 1 | 2 | 4 gives 7, the int passed to the bridge.
        UIRemoteNotificationType types = UIRemoteNotificationType.UIRemoteNotificationTypeBadge |
                                         UIRemoteNotificationType.UIRemoteNotificationTypeSound |
                                         UIRemoteNotificationType.UIRemoteNotificationTypeAlert;
        parseManager.RegisterForRemoteNotificationTypes((int)types);
    }

    /// <summary>
    /// With a cached installation the callback runs synchronously. Otherwise the installation is
    /// requested, and the callback runs only once a successful reply is deserialized and cached. On
    /// an error reply the callback never runs.
    /// </summary>
    private void UpdateCurrentInstallation(Action<LLParseInstallation> updateInstallation = null)
    {
        if (currentInstallation == null)
        {
            externalReceiveInstallationDelegate = (LLParseCallbackResult callbackResult) =>
            {
                if (callbackResult.Result != null)
                {
                    currentInstallation = Json.Deserialize<LLParseInstallation>(callbackResult.Result);

                    if (updateInstallation != null)
                    {
                        updateInstallation(currentInstallation);
                    }
                }
                else if (callbackResult.Error != null)
                {
                    CustomDebug.LogError("LLParseManager -> ReceiveCurrentInstallation with error: " + callbackResult.Error.ErrorDescription);
                }
            };
            parseManager.ReceiveCurrentInstallation();
        }
        else
        {
            if (updateInstallation != null)
            {
                updateInstallation(currentInstallation);
            }
        }
    }

    /// <summary>
    /// Builds the channel "PU" + the current user's objectId (objectId "abc" gives "PUabc").
    /// Nothing happens without a current user. A channel is added and saved only when it is
    /// missing, so a repeat login triggers no second save.
    /// </summary>
    private void UpdateDeviceChannel(LLParseInstallation installation)
    {
        List<string> channelsList = new List<string>();

        if(CurrentUser != null)
        {
            channelsList.Add("PU" + CurrentUser.ObjectId);
        }

        foreach(string channel in channelsList)
        {
            if (!installation.channels.Contains(channel))
            {
                installation.channels.Add(channel);
                installation.SaveAsync((LLParseCallbackResult callback) =>
                    {
                        if(callback.Error == null)
                        {
                            CustomDebug.Log("ParseManager -> RegisterDeviceChannel  : " + channel, DebugGroup.Social);
                        }
                    });
            }
        }
    }

    #region Public Methods - Requests to Parse.com

    /// <param name="user">user whould sent to Parse and generated object id by facebook user info</param>
    private void LoginInBackground(LLParseUser user, LLParseCallbackDelegate callback = null)
    {
        // Stored before the bridge call so that OnLogin finds it when the reply arrives.
        externalLoginDelegate = callback;
        
        Dictionary<string, object> authInfo = new Dictionary<string, object>();

        // The Game Center ID goes into the auth info only when non-empty. Otherwise the empty
        // dictionary serializes as "{}".
        if (!string.IsNullOrEmpty(SingletonMonoBehaviour<GameCenterManager>.Instance.UserID()))
        {
            authInfo.Add("GameCenterUser", SingletonMonoBehaviour<GameCenterManager>.Instance.UserID());
        }

        string userInfo = null;

        // A null user sends null user info. MergeUsers uses this to request a plain login with no
        // chosen account.
        if(user != null)
        {
            userInfo = Json.Serialize(user);
        }

        parseManager.LoginInBackgroundWithUser(userInfo, JsonConvert.SerializeObject(authInfo));
    }

    private void LinkFacebookUserInBackground(Dictionary<string, object> linkInfo, LLParseCallbackDelegate callback = null)
    {
        externalLinkDelegate = callback;
        parseManager.LinkCurrentUserInBackground(JsonConvert.SerializeObject(linkInfo));
    }

    private void UnLinkFacebookUserInBackground(LLParseCallbackDelegate callback = null)
    {
        externalUnLinkDelegate = callback;
        parseManager.UnLinkCurrentUserInBackground();
    }

    private void DeleteCurrentUserInBackground(LLParseCallbackDelegate callback = null)
    {
        externalDeleteDelegate = callback;
        parseManager.DeleteCurrentUserInBackground();
    }

    public void CreateEmptyObject(string className, LLParseCallbackDelegate callback = null)
    {
        externalCreateEmptyObjectDelegate = callback;
        parseManager.CreateEmptyObject(className);
    }

    #endregion

    #region Incoming messages from PP-iOS.mm

    /// <summary>
    /// Each On... handler deserializes the bridge's JSON into an LLParseCallbackResult and forwards
    /// it to the stored callback. It does nothing when no callback is stored.
    /// </summary>
    private void OnLogin(string resultJSON)
    {
        if (externalLoginDelegate != null)
        {
            externalLoginDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    private void OnLink(string resultJSON)
    {
        if (externalLinkDelegate != null)
        {
            externalLinkDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    private void OnUnLink(string resultJSON)
    {
        if (externalUnLinkDelegate != null)
        {
            externalUnLinkDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    /// <summary>
    /// currentUser is cleared before the callback runs, so the callback already sees no current
    /// user.
    /// </summary>
    private void OnLogout(string resultJSON)
    {
        currentUser = null;

        if (externalLogoutDelegate != null)
        {
            externalLogoutDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    /// <summary>
    /// Empties the friend list and notifies listeners. currentUser is left as it is.
    /// </summary>
    public void LogoutFacebook()
    {
        ParseFriends.Clear();
        parseFriends.Clear(); 
        
        if (OnCacheUpdated != null)
        {
            OnCacheUpdated();
        }
    }

    private void OnDelete(string resultJSON)
    {
        if (externalDeleteDelegate != null)
        {
            externalDeleteDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    private void OnCreateEmptyObject(string resultJSON)
    {
        if (externalCreateEmptyObjectDelegate != null)
        {
            externalCreateEmptyObjectDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }
    
    /// <summary>
    /// Receives the reply to SendPushInBackground.
    /// </summary>
    private void OnPushSent(string resultJSON)
    {
        if (externalPushDelegate != null)
        {
            externalPushDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    /// <summary>
    /// Expects a JSON array with at least two users. Each user's prefs are fetched in turn, then
    /// MergeUsers chooses which account survives, and the outcome goes to OnLoginSuccess or
    /// OnLoginFail.
    /// </summary>
    private void SynhronizeUsers(string usersInfoJSON)
    {
        List<LLParseUser> users = Json.Deserialize<List<LLParseUser>>(usersInfoJSON);
        users[0].FetchAsyncUserPrefs(delegate 
            {
                users[1].FetchAsyncUserPrefs(delegate 
                    {
                        MergeUsers(users, delegate(LLParseUser resultUser) 
                            {
                                OnLoginSuccess(resultUser);
                            }, delegate (LLParseCallbackError error) 
                            {
                                OnLoginFail(error);
                            });
                    });
            });
    }

    /// <summary>
    /// Decision by whether each user has prefs for this device. If both or neither do, a plain
    /// login runs with no user. If only one does, the other account is removed and the one with
    /// this device's prefs is logged in. Both callbacks are invoked without null checks, so callers
    /// must supply them.
    /// </summary>
    private void MergeUsers(List<LLParseUser> users, Action<LLParseUser> succeededCallback = null, Action<LLParseCallbackError> failedCallback = null)
    {
        if (users[0].IsExistUserPrefsForCurrentDevice())
        {
            if (users[1].IsExistUserPrefsForCurrentDevice())
            {
                // Clears the stored last Facebook user ID before the fresh login.
                CustomPlayerPrefs.SetString("FACEBOOK_LAST_USER_ID", string.Empty, true);
                LoginInBackground(null, (LLParseCallbackResult callback) => 
                    {
                        if (callback.Result != null)
                        {
                            succeededCallback(Json.Deserialize<LLParseUser>(callback.Result));
                        }
                        else
                        {
                            failedCallback(callback.Error);
                        }
                    });
            }
            else
            {
                RemoveUserAndLoginTargetUser(users[1], users[0], succeededCallback, failedCallback);
            }
        }
        else
        {
            if (users[1].IsExistUserPrefsForCurrentDevice())
            {
                RemoveUserAndLoginTargetUser(users[0], users[1], succeededCallback, failedCallback);
            }
            else
            {
                LoginInBackground(null, (LLParseCallbackResult callback) => 
                    {
                        if (callback.Result != null)
                        {
                            succeededCallback(Json.Deserialize<LLParseUser>(callback.Result));
                        }
                        else
                        {
                            failedCallback(callback.Error);
                        }
                    });
            }
        }
    }

    /// <summary>
    /// Runs a strict chain: log out, log in as removedUser, drop its prefs for this device, delete
    /// that account, log out again, log in as targetUser, then run `succeeded`. An error at any
    /// step goes to failedCallback and ends the chain, so failedCallback must be non-null.
    /// </summary>
    private void RemoveUserAndLoginTargetUser(LLParseUser removedUser, LLParseUser targetUser, Action<LLParseUser> succeededCallback = null, Action<LLParseCallbackError> failedCallback = null)
    {
        Action<LLParseUser> succeeded = delegate (LLParseUser user) 
            {
                string currentUUID = DeviceInfo.UUID;

                // Carries over removedUser's prefs from other devices that the target does not
                // already hold, matched by ObjectId. Prefs with a null DeviceID are skipped, as
                // are those for this device, which were deleted earlier.
                foreach (LLParseUserPrefs pref in removedUser.Prefs)
                {
                    if (pref.DeviceID != null && !pref.DeviceID.Equals(currentUUID) &&
                        !user.Prefs.Exists(t => t.ObjectId.Equals(pref.ObjectId)))
                    {
                        user.Prefs.Add(pref);
                    }
                }

                // The merged prefs are saved first, then the user and prefs are refetched. Only
                // after both does the caller hear of success.
                SaveCurrentUser(user, delegate() 
                    {
                        FetchCurrentUserPrefs(delegate () 
                            {
                                if (succeededCallback != null)
                                {
                                    succeededCallback(user);
                                }
                            });
                    });
            };
        
        // LogoutInBackground only stores this callback, so the chain continues only when OnLogout
        // receives a result.
        LogoutInBackground(delegate(LLParseCallbackResult logoutcallback)
            {
                if (logoutcallback.Error == null)
                {
                    LoginInBackground(removedUser, delegate (LLParseCallbackResult currentUserInfo) 
                        {
                            if (currentUserInfo.Result != null)
                            {
                                string currentUUID = DeviceInfo.UUID;

                                // Walks backwards because Remove shrinks the list. With three
                                // prefs it visits indexes 2, 1 and 0 without skipping an element
                                // after a removal.
                                for (int i = removedUser.Prefs.Count - 1; i >= 0; i--)
                                {
                                    if (removedUser.Prefs[i].DeviceID != null && removedUser.Prefs[i].DeviceID.Equals(currentUUID))
                                    {
                                        // Deletion on the backend is fired with no callback and
                                        // not awaited. The local list is trimmed at once.
                                        removedUser.Prefs[i].DeleteAsync(null);
                                        removedUser.Prefs.Remove(removedUser.Prefs[i]);
                                    }
                                }

                                DeleteCurrentUserInBackground(delegate(LLParseCallbackResult deleteInfo)
                                    {
                                        if (deleteInfo.Error == null)
                                        {
                                            LogoutInBackground(delegate(LLParseCallbackResult logoutInfo) 
                                                {
                                                    if (logoutInfo.Error == null)
                                                    {
                                                        LoginInBackground(targetUser, delegate(LLParseCallbackResult targetUserInfo) 
                                                            {
                                                                if(targetUserInfo.Result != null)
                                                                {
                                                                    LLParseUser user = Json.Deserialize<LLParseUser>(targetUserInfo.Result);
                                                                    succeeded(user);
                                                                }
                                                                else
                                                                {
                                                                    failedCallback(targetUserInfo.Error);
                                                                }
                                                            });
                                                    }
                                                    else
                                                    {
                                                        failedCallback(logoutInfo.Error);
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            failedCallback(deleteInfo.Error);
                                        }
                                    });
                            }
                            else
                            {
                                failedCallback(currentUserInfo.Error);
                            }
                        });
                }
                else
                {
                    failedCallback(logoutcallback.Error);
                }
            });
    }

    private void OnCurrentInstallationReceived(string resultJSON)
    {
        if (externalReceiveInstallationDelegate != null)
        {
            externalReceiveInstallationDelegate(Json.Deserialize<LLParseCallbackResult>(resultJSON));
        }
    }

    private void OnFacebookLogin()
    {
        // && binds tighter than ||, so this reads (user exists and its username differs from the
        // Facebook ID) or no user. Clearing isLoginInProcess first lets ParseLogin run even when
        // an earlier login left the flag set.
        if (CurrentUser != null && !FacebookUser.CurrentUser.userID.Equals(CurrentUser.username) || CurrentUser == null)
        {
            Debug.Log("OnFacebookLogin");
            isLoginInProcess = false;
            // we need to relogin to parse to sync accounts
            ParseLogin();
        }
    }

    /// <summary>
    /// Bit flags with values 0, 1, 2 and 4, so any subset combines into one distinct int.
    /// </summary>
    public enum UIRemoteNotificationType
    {
        UIRemoteNotificationTypeNone = 0,
        UIRemoteNotificationTypeBadge = 1 << 0,
        UIRemoteNotificationTypeSound = 1 << 1,
        UIRemoteNotificationTypeAlert = 1 << 2
    }

    #endregion

    /// <summary>
    /// The flag is cleared at once, before the refetch answers. If the fetch returns no result,
    /// nothing further happens: neither the success nor the failure event fires.
    /// </summary>
    private void OnLoginSuccess(LLParseUser user)
    {
        isLoginInProcess = false;

        user.FetchAsync((LLParseCallbackResult callback) => 
            {
                if (callback.Result != null)
                {
                    user = Json.Deserialize<LLParseUser>(callback.Result);

                    SaveCurrentUser(user, delegate() 
                        {
                            // The channel update is started but not awaited, so
                            // OnLoginSuccessEvent may fire before the installation is saved.
                            UpdateCurrentInstallation(delegate(LLParseInstallation installation) 
                                {
                                    UpdateDeviceChannel(installation);
                                });

                            if (IsCurrentUserLinkedToFacebook() &&
                                !FacebookManager.IsLoggedIn)
                            {
                                FacebookManager.LoginForCurrentUserSession();
                            }

                            if (OnLoginSuccessEvent != null) // invoke action
                            {
                                OnLoginSuccessEvent();
                            }
                        });
                }
            });
    }

    /// <summary>
    /// error is dereferenced, so it must be non-null.
    /// </summary>
    private void OnLoginFail(LLParseCallbackError error)
    {
        isLoginInProcess = false;
        CustomDebug.Log("ParseManager-> LoginFail with error : " + error.ErrorDescription, DebugGroup.Social);

        if (OnLoginFailedEvent != null) // invoke action
        {
            OnLoginFailedEvent();
        }
    }

    /// <summary>
    /// currentUser is replaced first, so later steps and callbacks see the new user. With a
    /// Facebook session, the Facebook link is added when needed and a Game Center mismatch
    /// re-creates the account. Without one, the Game Center identity fills in the user. action runs
    /// once SaveAsync answers.
    /// </summary>
    private void SaveCurrentUser(LLParseUser user, Action action)
    {
        bool isUserSaveAsyncAvailable = true;
        currentUser = user;

        if (FB.IsLoggedIn)
        {
            // Because IsCurrentUserLinkedToFacebook returns true, linking happens only when the
            // username differs from the Facebook user ID. The link call passes no callback.
            if (!IsCurrentUserLinkedToFacebook() ||
                (IsCurrentUserLinkedToFacebook() && !user.username.Equals(FacebookUser.CurrentUser.userID)))
            {
                Dictionary<string, object> linkInfo = new Dictionary<string, object>();
                linkInfo.Add("UserId", AccessToken.CurrentAccessToken.UserId);
                linkInfo.Add("AccessToken", AccessToken.CurrentAccessToken.TokenString);
                linkInfo.Add("AccessTokenExpiresAt", AccessToken.CurrentAccessToken.ExpirationTime);
                LinkFacebookUserInBackground(linkInfo, null);
            }

            // A Game Center ID that is missing from the user or differs from it makes this branch
            // delete the account, log out and sign up again with Game Center.
            if (!string.IsNullOrEmpty(SingletonMonoBehaviour<GameCenterManager>.Instance.UserID()))
            {
                if (user.GCObjectID == null || 
                    (user.GCObjectID != null && !user.GCObjectID.Equals(SingletonMonoBehaviour<GameCenterManager>.Instance.UserID())))
                {
                    // Suppresses the final save here. The recursive SaveCurrentUser on the
                    // re-created user does the save and runs action.
                    isUserSaveAsyncAvailable = false;
                    // Captured before deletion so the prefs list can be moved onto the re-created
                    // account.
                    var prefs = currentUser.Prefs;

                    DeleteCurrentUserInBackground(delegate(LLParseCallbackResult deleteCallback)
                        {
                            if (deleteCallback.Error == null)
                            {
                                LogoutInBackground(delegate(LLParseCallbackResult logoutCallback)
                                    {
                                        // Assigned directly because SignUpGameCenterInBackground
                                        // does not go through LoginInBackground. Its reply must
                                        // reach OnLogin for this callback to run.
                                        externalLoginDelegate = delegate(LLParseCallbackResult loginCallback)
                                            {
                                                if (loginCallback.Result != null)
                                                {
                                                    LLParseUser temporaryUser = Json.Deserialize<LLParseUser>(loginCallback.Result);
                                                    temporaryUser.GCObjectID = SingletonMonoBehaviour<GameCenterManager>.Instance.UserID();
                                                    temporaryUser.Prefs = prefs;
                                                    // Records the re-created account's objectId under
                                                    // the last Facebook user key before it is saved.
                                                    CustomPlayerPrefs.SetString("FACEBOOK_LAST_USER_ID", temporaryUser.ObjectId, true);
                                                    SaveCurrentUser(temporaryUser, action);
                                                }
                                                else
                                                {
                                                    OnLoginFail(loginCallback.Error);
                                                }
                                            };
                                        parseManager.SignUpGameCenterInBackground(SingletonMonoBehaviour<GameCenterManager>.Instance.UserID());
                                    });
                            }
                        });
                    // Runs synchronously, before the delete chain has answered, and writes to the
                    // original user object.
                    user.GCObjectID = SingletonMonoBehaviour<GameCenterManager>.Instance.UserID();
                }
            }

            // Facebook profile fields are copied onto the user whether or not the Game Center
            // re-creation started above.
            user.username = FacebookUser.CurrentUser.userID;
            user.Name = FacebookUser.CurrentUser.userName;

            if (FacebookUser.CurrentUser.IsUserInfoAvailable())
            {
                user.gender = FacebookUser.CurrentUser.gender;
                user.age = FacebookUser.CurrentUser.age;
                user.birthday = FacebookUser.CurrentUser.birthday;
            }
        }
        else if (!string.IsNullOrEmpty(SingletonMonoBehaviour<GameCenterManager>.Instance.UserID()))
        {
            if (!IsCurrentUserLinkedToFacebook())
            {
                Debug.Log("USER NAME - " + SingletonMonoBehaviour<GameCenterManager>.Instance.UserID());
                user.username = SingletonMonoBehaviour<GameCenterManager>.Instance.UserID();
                user.Name = SingletonMonoBehaviour<GameCenterManager>.Instance.UserName();
            }

            if (user.GCObjectID == null ||
                (user.GCObjectID != null && !user.GCObjectID.Equals(SingletonMonoBehaviour<GameCenterManager>.Instance.UserID())))
            {
                user.GCObjectID = SingletonMonoBehaviour<GameCenterManager>.Instance.UserID();
            }
        }

        if (isUserSaveAsyncAvailable)
        {
            // action runs whatever the save result, since the result is not inspected.
            user.SaveAsync((LLParseCallbackResult result) => 
                {
                    if (action != null)
                    {
                        action();
                    }
                });
        }
    }

    /// <summary>
    /// Gathers every friend's prefs, queries the backend for those ids, and swaps each returned
    /// record into the friend that holds it. It can also write each record under its ObjectId and
    /// flush. With friends but no prefs, no query runs and OnCacheUpdated does not fire.
    /// </summary>
    private void UpdateLocalCache(bool saveToDisk = true)
    {
        if (parseFriends.Count > 0)
        {
            List<string> userList = new List<string>();
            List<LLParseUserPrefs> prefsForFriends = new List<LLParseUserPrefs>();

            foreach(LLParseUser user in parseFriends)
            {
                prefsForFriends.AddRange(user.Prefs);
                if (saveToDisk)
                {
                    userList.Add(Json.Serialize(user));
                }
            }
                
            if (prefsForFriends.Count > 0)
            {
                List<string> prefsIds = new List<string>();
                foreach(LLParseUserPrefs prefs in prefsForFriends)
                {
                    prefsIds.Add(prefs.ObjectId);
                }

                LLParseQuery query = new LLParseQuery(PREFS_CLASS_KEY);
                query.WhereContainedIn(PREFS_OBJECTID_KEY, prefsIds);
                query.SelectKeys(FieldsToFetch);
                query.FindAll((LLParseCallbackResult callback) => 
                    {
                        if(callback.Result != null)
                        {
                            List<LLParseUserPrefs> tempPrefsForFriends = Json.Deserialize<List<LLParseUserPrefs>>(callback.Result);
                            foreach(LLParseUserPrefs currentPrefs in tempPrefsForFriends)
                            {
                                foreach(LLParseUser user in parseFriends)
                                {
                                    // Matches by prefs ObjectId across all friends, so a record
                                    // shared by two friends updates both entries.
                                    int index = user.Prefs.FindIndex(t => t.ObjectId.Equals(currentPrefs.ObjectId));
                                    if (index >= 0)
                                    {
                                        user.Prefs[index] = currentPrefs;
                                    }
                                }

                                if (saveToDisk)
                                {
                                    CustomPlayerPrefs.SetString(
                                        currentPrefs.ObjectId,
                                        Json.Serialize(currentPrefs),
                                        false);
                                }
                            }

                            // One flush after all individual writes. It runs even when saveToDisk
                            // is false.
                            CustomPlayerPrefs.Save();
                            if (OnCacheUpdated != null)
                            {
                                OnCacheUpdated();
                            }
                        }
                        else
                        {
                            // Error is dereferenced here, so a reply with neither Result nor Error
                            // would throw.
                            CustomDebug.Log(
                                string.Format("ParseManager-> UpdateLocalCach with error: {0}", callback.Error.ErrorDescription),
                                DebugGroup.Social);
                        }
                    });
            }

            // Written synchronously, before the query answers, so the stored friend list holds the
            // prefs as they were before this refresh.
            if (saveToDisk)
            {
                string userListJSON = JsonConvert.SerializeObject(userList);
                CustomPlayerPrefs.SetString(PARSE_FRIENDS_KEY, userListJSON, true);
            }
        }
        else
        {
            if (OnCacheUpdated != null)
            {
                OnCacheUpdated();
            }
        }
    }

    private void LoadLocalCache()
    {
    }

    #region Public Methods

    /// <summary>
    /// Only starts Facebook login. The backend login follows through OnCurrentUserLoadedEvent,
    /// which OnEnable routes to OnFacebookLogin.
    /// </summary>
    public void Login()
    {
        FacebookManager.Login(false);
    }

    /// <summary>
    /// Requires a non-null currentUser. On success currentUser is replaced with the fetched copy
    /// and its prefs are loaded before action runs. On error the failure is only logged and action
    /// never runs.
    /// </summary>
    public void FetchCurrentUserPrefs(Action action = null)
    {
        currentUser.FetchAsync((LLParseCallbackResult callback) =>
            {
                if(callback.Result != null)
                {
                    currentUser = Json.Deserialize<LLParseUser>(callback.Result);
                    currentUser.FetchAsyncUserPrefs(delegate ()
                        {
                            if (action != null)
                            {
                                action();
                            }
                        });
                }
                else if (callback.Error != null)
                {
                    CustomDebug.Log("ParseStatistics -> FetcUsers with error! = " + callback.Error.ErrorDescription, DebugGroup.Social);
                }
            });
    }

    public void Logout()
    {
        Debug.LogError(CurrentUser);
        Debug.LogError(UnityEngine.Social.localUser.authenticated);
        
        // A user with a Game Center ID, while Game Center is authenticated, keeps the account:
        // Facebook is unlinked, and the user is renamed to its Game Center identity and saved.
        if (CurrentUser != null && CurrentUser.GCObjectID != null && UnityEngine.Social.localUser.authenticated)
        {
            UnLinkFacebookUserInBackground(delegate (LLParseCallbackResult result) 
                {
                    if (result.Error != null)
                    {
                        CustomDebug.Log("Logout -> UnLinkFacebookUserInBackground = " + result.Error.ErrorDescription, DebugGroup.Social);
                    }
                    else
                    {
                        currentUser.Name = UnityEngine.Social.localUser.userName;
                        currentUser.username = currentUser.GCObjectID;
                        currentUser.SaveAsync(null);
                    }
                });
        }
        else
        {
            // Passing no callback clears any stored logout callback. Challenges are deleted only
            // on this branch.
            LogoutInBackground();
            SingletonMonoBehaviour<ChallengeManager>.Instance.DeleteAllChallenges();
        }

        // Fires at once, before any unlink reply has arrived.
        if (OnLogoutEvent != null) // invoke action
        {
            OnLogoutEvent();
        }
    }

    /// <summary>
    /// Only stores the callback. The bridge is not called here, and the callback runs when OnLogout
    /// receives a result.
    /// </summary>
    public void LogoutInBackground(LLParseCallbackDelegate callback = null)
    {
        externalLogoutDelegate = callback;
    }

    /// <summary>
    /// Guarded by the Facebook switch and by isLoginInProcess. Once set, the flag blocks later
    /// calls until OnLoginSuccess, OnLoginFail or OnFacebookLogin clears it, even when IsLogin is
    /// false and nothing was started.
    /// </summary>
    public void ParseLogin(bool IsLogin = true)
    {
        Debug.Log("ParseLogin");

        if (!FacebookManager.openFacebook)
            return;
        
        if (!isLoginInProcess)
        {
            if (FB.IsLoggedIn && IsLogin)
            {
                LoginOurSevicer ();
            }

            string temp = SingletonMonoBehaviour<GameCenterManager>.Instance.UserID();

            isLoginInProcess = true;
        }
    }

    /// <summary>
    /// Builds a user locally with the id as both username and GCObjectID. No backend call is made.
    /// </summary>
    public void SetCurrentUser(string _Name, string _Id)
    {
        LLParseUser _User = new LLParseUser ();
        _User.Name = _Name;
        _User.GCObjectID = _Id;
        _User.username = _Id;
        currentUser = _User;
    }

    /// <summary>
    /// Builds currentUser from the Facebook profile, rebuilds the friend list and passes the access
    /// token's user ID to LLParseManagerOURS. Without a Facebook user, currentUser keeps its
    /// previous value. A current access token is required.
    /// </summary>
    public void LoginOurSevicer()
    {
        Debug.Log("LoginOurSevicer");

        if (FacebookUser.CurrentUser != null) {
            currentUser = new LLParseUser ();
            currentUser.username = FacebookUser.CurrentUser.userID;
            currentUser.Name = FacebookUser.CurrentUser.userName;

            Debug.Log ("LoginOurSevicer currentUser.username = " + currentUser.username);
            Debug.Log ("LoginOurSevicer currentUser.Name = " + currentUser.Name);
         
            if (FacebookUser.CurrentUser.IsUserInfoAvailable ()) {
                currentUser.gender = FacebookUser.CurrentUser.gender;
                currentUser.age = FacebookUser.CurrentUser.age;
                currentUser.birthday = FacebookUser.CurrentUser.birthday;
            }
        }

        LoadFriendToFacebook ();

        Debug.Log("LoginOurSevicer AccessToken.CurrentAccessToken.UserId = " + AccessToken.CurrentAccessToken.UserId);
        LLParseManagerOURS.Instance.LoginWithUsers (AccessToken.CurrentAccessToken.UserId);
    }


    /// <summary>
    /// Friends are built straight from Facebook data, with ObjectId set to the Facebook user ID so
    /// UpdateFriendData can match prefs by it. The persisted friend list is dropped first.
    /// </summary>
    public void LoadFriendToFacebook()
    {
        Debug.Log("LoadFriendToFacebook");
        parseFriends.Clear ();
        CustomPlayerPrefs.DeleteKey(PARSE_FRIENDS_KEY);

        if (Facebook.Unity.FB.IsLoggedIn && FacebookManager.Friends != null)
        {
            foreach (FacebookUser userFriend in FacebookManager.Friends)
            {
                LLParseUser userInfo = new LLParseUser ();
                userInfo.ObjectId = userFriend.userID;
                userInfo.Name = userFriend.userName;
                userInfo.username = userFriend.userID;
                userInfo.gender = userFriend.gender;
                userInfo.age = userFriend.age;
                userInfo.birthday = userFriend.birthday;
                parseFriends.Add (userInfo);

                Debug.Log("LoadFriendToFacebook user name = " + userFriend.userName);

            }
        }
    }

    /// <summary>
    /// Appends each prefs record to every friend whose ObjectId equals the record's ObjectId.
    /// Entries are appended, not replaced, so feeding the same prefs twice leaves two copies.
    /// </summary>
    public void UpdateFriendData(List<LLParseUserPrefs> FriendData, bool saveToDisk)
    {
        Debug.Log("UpdateFriendData");

        List<LLParseUserPrefs> gettedPrefs = FriendData;

        Debug.Log("UpdateFriendData gettedPrefs count = " + gettedPrefs.Count);

        foreach(LLParseUserPrefs currentPrefs in gettedPrefs)
        {
            Debug.Log("UpdateFriendData currentPrefs  ObjectId = " + currentPrefs.ObjectId);
            foreach(LLParseUser user in parseFriends)
            {
                if (user.ObjectId.Equals(currentPrefs.ObjectId))
                {
                    user.Prefs.Add(currentPrefs);
                }
            }
        }
        if (OnCacheUpdated != null)
        {
            OnCacheUpdated();
        }
    }


    /// <summary>
    /// succeededCallback is invoked without a null check, so callers must pass one. Failures are
    /// reported through OnLoginFail.
    /// </summary>
    public void RemoveParseUser(LLParseUser removedUser, LLParseUser targetUser, Action succeededCallback = null)
    {
        Action<LLParseUser> succeeded = delegate (LLParseUser user) 
            {
                succeededCallback();
            };

        RemoveUserAndLoginTargetUser(removedUser, targetUser, succeeded, delegate(LLParseCallbackError error) 
            {
                OnLoginFail(error);
            });
    }


    /// <summary>
    /// Builds one _User query for Facebook friend IDs by username and one for Game Center friend
    /// IDs by GCObjectID. It wraps them in a single query that requires Prefs, and keeps only users
    /// with at least one prefs entry. ParseStatistics.IsSavingAsync is cleared on every outcome.
    /// </summary>
    public void LoadParseFriendsAsync(bool updateLocalCache = true)
    {
        List<FacebookUser> facebookFriends = FacebookManager.Friends;
        UnityEngine.SocialPlatforms.IUserProfile[] gameCenterFriends = SingletonMonoBehaviour<GameCenterManager>.Instance.Friends();

        if (facebookFriends.Count > 0 || gameCenterFriends.Length > 0)
        {
            List<LLParseQuery> queryList = new List<LLParseQuery>();
            if (facebookFriends.Count > 0)
            {
                List<string> parseIds = new List<string>();

                foreach(FacebookUser user in facebookFriends)
                {
                    parseIds.Add(user.userID);
                }

                if (parseIds.Count > 0)
                {
                    LLParseQuery query = new LLParseQuery("_User");
                    query.WhereContainedIn("username", parseIds);
                    queryList.Add(query);
                }
            }

            if (gameCenterFriends.Length > 0)
            {
                List<string> gameCenterIds = new List<string>();
                
                foreach(UnityEngine.SocialPlatforms.IUserProfile user in gameCenterFriends)
                {
                    gameCenterIds.Add(user.id);
                }

                LLParseQuery gcQuery = new LLParseQuery("_User");
                gcQuery.WhereContainedIn("GCObjectID", gameCenterIds);
                queryList.Add(gcQuery);
            }

            LLParseQuery mainQuery = new LLParseQuery(queryList);
            mainQuery.WhereKeyExists("Prefs");
            mainQuery.FindAll((LLParseCallbackResult callback) => 
                {
                    if(callback.Result != null)
                    {
                        // The list is cleared only after a successful reply. On error the previous
                        // friends remain.
                        parseFriends.Clear();
                        List<LLParseUser> gottedParseFriends = Json.Deserialize<List<LLParseUser>>(callback.Result);
                        foreach(LLParseUser user in gottedParseFriends)
                        {
                            if (user.Prefs.Count > 0)
                            {
                                parseFriends.Add(user);
                            }
                        }
                        ParseStatistics.IsSavingAsync = false;
                    }
                    else
                    {
                        if (callback.Error != null)
                        {
                            CustomDebug.Log(
                                string.Format("ParseManager-> LoadParseFriendsAsync with error: {0}", callback.Error.ErrorDescription),
                                DebugGroup.Social);
                        }
                        ParseStatistics.IsSavingAsync = false;
                    }
                });
        }
        else
        {
            parseFriends.Clear();
            ParseStatistics.IsSavingAsync = false;
        }
    }

    /// <summary>
    /// The push payload is serialized with Json.NET, and the reply arrives through OnPushSent.
    /// </summary>
    public void SendPushInBackground(Dictionary<string, object> pushInfo, LLParseCallbackDelegate callback = null)
    {
        externalPushDelegate = callback;

        parseManager.SendPushInBackground(JsonConvert.SerializeObject(pushInfo));
    }

    #endregion

    #region Utils

    /// <summary>
    /// Returns true unconditionally, so every branch that tests it takes the linked path.
    /// </summary>
    public bool IsCurrentUserLinkedToFacebook()
    {
        return true;
    }

    #endregion
}
