/*
 * Wraps the Facebook Unity SDK for the game as one static class: it guards startup, login and
 * logout, loads the player's profile and friend lists, and handles sharing, app requests and
 * invites. Every public entry point first checks the openFacebook switch, and most network paths
 * also check reachability. Results come back through SDK callbacks that fill the static lists
 * (friends, invitableFriends) and raise the static events that screens subscribe to. Invite
 * history is kept in two stores through CustomPlayerPrefs: a JSON list of invited users and a
 * per-name state map (InviteState). A successful login runs LoadUserData, whose batched reply
 * fills both lists and then reconciles InviteState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using Facebook.Unity;
using Facebook.MiniJSON;
using TinyTeam.Debuger;

public class FacebookManager : MonoBehaviour
{
	private const string INVITED_FRIENDS = "InvitedFriends";
	private static string nowTimeString;

	/// <summary>
	/// Static events are raised from SDK callbacks; subscribers must unsubscribe themselves,
	/// because nothing here clears them.
	/// </summary>
	public static event Facebook.FacebookActionDelegate OnInitCompleteEvent;
	public static event Facebook.FacebookOnCompleteDelegate OnHideUnityEvent;
	public static event Facebook.FacebookActionDelegate OnLoginSuccessEvent;
	public static event Facebook.FacebookActionDelegate OnLoginFailedEvent;
	public static event Facebook.FacebookActionDelegate OnLogoutEvent;
	public static event Facebook.FacebookActionDelegate OnCurrentUserLoadedEvent;
	public static event Facebook.FacebookActionDelegate OnLoginNetWork;
	public static event Action OnGameCenterUserLoadedEvent;
	public static event Action OnInvitedFriendsChanged;

	/// <summary>
	/// Set only in OnLoginSuccess and never reset here, so after a logout it still reports that a
	/// login once succeeded.
	/// </summary>
	public static bool FacebookRealLoginSuccess = false;
	/// <summary>
	/// Master switch checked by nearly every public method; when false, most calls return at once
	/// and IsLoggedIn is always false.
	/// </summary>
	public static bool openFacebook = true;

	/// <summary>
	/// {0} is filled with a user ID by ProfilePhotoURLForUser; this is the 64-pixel variant and
	/// grapUrlHighRes the 128-pixel one.
	/// </summary>
	private static readonly string graphUrl = "https://graph.facebook.com/{0}/picture?width=64&height=64";
	private static readonly string grapUrlHighRes = "https://graph.facebook.com/{0}/picture?width=128&height=128";

	/// <summary>
	/// Set only by OnInitComplete; Logout and LoginForCurrentUserSession test it instead of
	/// FB.IsInitialized.
	/// </summary>
	private static bool initialized = false;
	private static string currentUserId = null;
	private static List<FacebookUser> friends = new List<FacebookUser>();
	public static List<FacebookUser> Friends
	{
		get { return friends; }
	}

	private static List<FacebookUser> invitableFriends = new List<FacebookUser>();
	private static List<FacebookUser> invitedFriends = new List<FacebookUser>();
	public static bool FacebookInGameOverLogin = false;

	public static List<FacebookUser> InvitedFriends
	{
		// Every read re-parses the stored JSON and rebuilds the list whenever storage is
		// non-empty. A change made to the returned list lasts only until the next read unless it
		// is serialized back under INVITED_FRIENDS.
		get
		{
			string data = CustomPlayerPrefs.GetString(INVITED_FRIENDS);
			if (!data.Equals(string.Empty))
			{
				invitedFriends.Clear();
				List<Dictionary<string, object>> users = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(data);
				foreach (Dictionary<string, object> user in users)
				{
					invitedFriends.Add(new FacebookUser(user, true));
				}
			}
			return invitedFriends;
		}
		set
		{
			// List.Equals compares references, so this swaps the backing list only when a
			// different instance is given, and nothing is written to storage.
			if (!invitedFriends.Equals(value))
				invitedFriends = value;
		}
	}

	public static List<FacebookUser> InvitableFriends
	{
		get { return invitableFriends; }
	}

	//分享内容

	//分享的链接
	private static string shareLink = "https://developers.facebook.com/"; 
	//分享的标题
	private static string shareTitle = "Buddyman Run"; 
	//分享的内容
	private static string shareDescription = "Link Description"; 
	//分享的图片
	private static string shareImage = "http://i.imgur.com/j4M7vCO.jpg"; 

    private static string feedTo = string.Empty;        //如果需要给指定的用户分享填写ID，如果是Share的话不用填写。
    private static string feedLink = "https://developers.facebook.com/";//分享的链接
    private static string feedTitle = "Buddyman Run";//分享的标题
    private static string feedCaption = "Test Caption";//分享的内容
    private static string feedDescription = "Test Description";
    private static string feedImage = "http://i.imgur.com/zkYlB.jpg";
    private static string feedMediaSource = string.Empty;
    public static string InivteImageUrl = "http://i.imgur.com/zkYlB.jpg";
    
    public static List<string> testName = new List<string>();
    /// <summary>
    /// Storage key for the serialized InviteState map. InviteState is keyed by userName, not user
    /// ID, so two friends with the same display name share one entry.
    /// </summary>
    public static string INVITE_STATE = "inviteStateData";
    //单个好友邀请状态 0-无邀请 1-已邀请 2-已接收 3-已删除
    public static Dictionary<string, int> InviteState = new Dictionary<string, int>();

    public static bool IsLoggedIn
	{
		// Needs both the SDK session and a loaded FacebookUser.CurrentUser, so it stays false
		// between SDK login and the end of the profile load in LoadUserData.
		get { return ((openFacebook == false) ? false : FB.IsLoggedIn && FacebookUser.CurrentUser != null); }
	}

	public static string CurrentUserId
	{
		get { return currentUserId; }
		set
		{
			if (value == null || !value.Equals(currentUserId))
			{
				currentUserId = value;
			}
		}
	}

    #region 初始化
    /// <summary>
    /// 对外部提供初始化FB的方法
    /// </summary>
    public static void facebookInit()
	{
		//检查网络环境
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			//检查FB状态：1：是否需要上线	2：审核版	3：FB初始化
			if (!openFacebook || LLParseManagerOURS.Instance.GameVersionController())
			{
				return;
			}

			FBInit();
		}
	}

    /// <summary>
    /// FB初始化方法
    /// </summary>
    public static void FBInit()
	{
		// Makes repeat calls harmless; FB.Init runs at most once per session because the SDK
		// reports itself initialized afterwards.
		if (FB.IsInitialized) return;
		if (!openFacebook) return;
        FB.Init(OnInitComplete, OnHideUnity);
	}

    /// <summary>
    /// 初始化完成回调
    /// </summary>
    private static void OnInitComplete()
	{
		//初始化标志位
		initialized = true;

		// The event is raised before CurrentUserId is synced below, so handlers that read
		// CurrentUserId may still see the previous value.
		if (OnInitCompleteEvent != null)
			OnInitCompleteEvent();

		// A session restored by the SDK during init is reported as logged in, so the stored ID is
		// brought up to date without a new login.
		if (FB.IsLoggedIn && !AccessToken.CurrentAccessToken.UserId.Equals(CurrentUserId))
		{
			CurrentUserId = AccessToken.CurrentAccessToken.UserId;
		}
	}
    #endregion


    #region 登录、登出
    /// <summary>
    /// 对外部提供登录方法
    /// </summary>
    /// <param name="loginFromRambo">If set to <c>true</c> login from rambo.</param>
    public static void Login(bool loginFromRambo = false)
	{
		//检查FB有无初始化，如果有初始化，直接登录，没有则就行初始化登录
		if (FB.IsInitialized)
		{
			// When the SDK is not initialized, the branch below only starts FB.Init and does not
			// log in; a second call to Login is needed once OnInitCompleteEvent has fired.
			FBLoginAction();
		}
		else
		{

			//检查网络状态
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title",
					"gui.button.ok", null, DialogMood.Common);
				return;
			}

			//FB初始化
			FBInit();

		}
	}

    /// <summary>
    /// FB登录方法
    /// </summary>
    public static void FBLoginAction()
	{
		//检查 网络状态、FB上线状态、登录情况
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
            //改回主页面
            if (OnLoginNetWork != null)
                OnLoginNetWork();

            // NetWork is passed as the dialog callback, so OnLoginNetWork is raised a second time
            // when the player closes the dialog.
            UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title",
                "gui.button.ok", NetWork, DialogMood.Common);

            return;
        }

        // Cleared before the SDK login dialog and set back to true in both OnLoginSuccess and
        // OnLoginFailed.
        DlogManager.dlogPauseInfo = false;

        if (!openFacebook || FB.IsLoggedIn) return;

		if (FB.IsInitialized)
		{
			//FB的登录Delegate设置
			FacebookDelegate<ILoginResult> loginResultDelegate = (result) =>
			{
				// This is a plain null check, unlike the IsNullOrEmpty checks used in the Graph
				// callbacks further down.
				if (result.Error != null)
				{
	                CustomDebug.LogError("FacebookManager : " + result.Error);

	                OnLoginFailed();
					return;
				}
				//FB的登陆状态
				if (FB.IsLoggedIn)
				{
					CurrentUserId = AccessToken.CurrentAccessToken.UserId;

					OnLoginSuccess();
				}
				else
				{
	                OnLoginFailed();
				}
			};

			// Read permissions only. user_friends is what lets "me/friends" return the friends who
			// also use the app.
			List<string> permissions = new List<string>();

			permissions.Add("public_profile");
			permissions.Add("email");
			permissions.Add("user_friends");

			FB.LogInWithReadPermissions(permissions, loginResultDelegate);
		}
		else if (OnLoginNetWork != null)
		{
			// The SDK is not ready yet, so callers get the same network-failure event as the
			// offline path instead of a login attempt.
			OnLoginNetWork();
		}
	}

    /// <summary>
    /// FB Hide回调
    /// </summary>
    /// <param name="isGameShown">If set to <c>true</c> is game shown.</param>
    private static void OnHideUnity(bool isGameShown)
	{
		if (OnHideUnityEvent != null)
			OnHideUnityEvent(isGameShown);
	}

    /// <summary>
    /// 登陆失败回调
    /// </summary>
    private static void OnLoginFailed()
	{
		DlogManager.dlogPauseInfo = true;

		if (OnLoginFailedEvent != null)
			OnLoginFailedEvent();
	}

    /// <summary>
    /// 登陆成功回调
    /// </summary>
    public static void OnLoginSuccess()
	{
		DlogManager.dlogPauseInfo = true;
		FacebookRealLoginSuccess = true;

		
		// The event name is the LOGIN_FACEBOOK prefix plus the local date in year-month-day form,
		// so each day logs as a separate event.
		DlogManager.DlogGameEvent(DlogManager.LOGIN_FACEBOOK + "." + DateTime.Now.ToString("yyyy-MM-dd"));



		if (OnLoginSuccessEvent != null)
			OnLoginSuccessEvent();

		// Runs after OnLoginSuccessEvent, so subscribers to that event see the old or empty friend
		// lists; the fresh data arrives later through OnCurrentUserLoadedEvent.
		LoadUserData();
        
	}
	#endregion

	#region 获取FB的信息
	/// <summary>
	/// 获取所有数据
	/// </summary>
	private static void LoadAllUserData()
	{
		// Three separate Graph calls whose callbacks can finish in any order, each filling its own
		// state. LoadUserData gets the same data in one batched request instead.
		GetCurrentUserData();
		GetFriendData();
		GetInivteFriendData();
	}

	/// <summary>
	/// 获取FB好友个人数据
	/// </summary>
	private static void GetCurrentUserData()
	{
		FacebookDelegate<IGraphResult> cb = (result) =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
				return;
			}

			Dictionary<string, object> dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

			FacebookUser.SetCurrentUser(new FacebookUser(dict));
		};

		FB.API("me", HttpMethod.GET, cb);
	}

	/// <summary>
	/// 获取FB个人好友个人数据
	/// </summary>
	private static void GetFriendData()
	{
		Debug.Log("GetFriendData");
		FacebookDelegate<IGraphResult> cb = (result) =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
				return;
			}

			Dictionary<string, object> dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

			// Graph list responses put their entries under "data"; each entry becomes one
			// FacebookUser.
			List<object> data = dict["data"] as List<object>;

			friends.Clear();
			foreach (var entry in data)
			{
				Dictionary<string, object> user = (Dictionary<string, object>)entry;
				FacebookUser fbUser = new FacebookUser(user);
				friends.Add(fbUser);
				Debug.Log("GetFriendData user name = " + fbUser.userName);
				// Friends are matched to invited users by userName. Because InvitedFriends is
				// rebuilt from storage on each read, this removal does not change what is stored.
				FacebookUser find = InvitedFriends.Find(t => t.userName.Equals(fbUser.userName));
				if (find != null)
					InvitedFriends.Remove(find);
			}
		};
		
		FB.API("me/friends", HttpMethod.GET, cb);
	}

	/// <summary>
	/// 获取可邀请好友数据
	/// </summary>
	private static void GetInivteFriendData()
	{
		if (!openFacebook) return;
		FacebookDelegate<IGraphResult> cb = (result) =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
				return;
			}

			Dictionary<string, object> dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
			List<object> data = dict["data"] as List<object>;
			invitableFriends.Clear();

			foreach (var entry in data)
			{
				Dictionary<string, object> user = (Dictionary<string, object>)entry;
				FacebookUser fbUser = new FacebookUser(user);
				// Unlike the batched path in LoadUserData, this list is left in server order and
				// InviteState is not updated.
				invitableFriends.Add(fbUser);
			}
		};

		FB.API("me/invitable_friends", HttpMethod.GET, cb);
	}
	#endregion

	#region 分享
	/// <summary>
	/// 分享内容到Facebook
	/// </summary>
	public static void ShareContentToFacebook(string _shareLink, string _shareTitle, string _shareDescripiton, string _imagePath)
	{
		if (!openFacebook) return;
		FacebookDelegate<IShareResult> cb = (result) =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError("Error:" + result.Error);

				DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Facebook Share Fail");
				return;
			}
			else {
				Debug.LogError("RawResult:" + result.RawResult);
				// The reward of 500 coins depends only on the raw reply text containing "posted";
				// any other reply without an error grants nothing and logs nothing.
				if (result.RawResult.Contains("posted"))
				{
					//分享奖励接口
					Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Coins, 500);

					DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Facebook Share Success");
				}
			}
		};

		// The link is fixed and the picture comes from OnLineSetting.instance.FacebookSharePicUrl;
		// only the title and description come from the arguments.
		FB.ShareLink(new Uri("https://www.facebook.com/example-community/"), _shareTitle, _shareDescripiton, new Uri(OnLineSetting.instance.FacebookSharePicUrl), cb);
    }

	/// <summary>
	/// 分享FeedContent到Facebook，指定用户
	/// </summary>
	public static void FeedContentToUser(string _imagePath, string _user = "")
	{
		if (!openFacebook) return;
		FacebookDelegate<IShareResult> cb = (result) =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
				return;
			}
			else
			{
				Debug.LogError("------success------");
			}
		};

		// _imagePath must be an absolute URI, or the Uri constructor throws UriFormatException
		// before the SDK is called. All other feed fields come from the static defaults above.
		FB.FeedShare(_user, new Uri(feedLink), feedTitle, feedCaption, feedDescription, new Uri(_imagePath), string.Empty, cb);
	}
	#endregion



	#region 自定义Log记录
	public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
	{
		if (!openFacebook) return;
		return;
	}

	public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
	{
		if (!openFacebook) return;
		return;
	}
	#endregion

	private static void ChooseRole()
	{
		// If the gun currently selected has not been bought, the selection goes back to
		// LastSelectedGun.
		if (SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID).IsBought == false)
			SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = SingletonMonoBehaviour<GunViewController>.Instance.LastSelectedGun;
	}

	//没有网络回调
	public static void NetWork(bool work)
	{
        // The bool argument is ignored; this only re-raises OnLoginNetWork so it can serve as a
        // dialog close callback.
        if (OnLoginNetWork != null)
            OnLoginNetWork();
    }


    //登录相关
    /// <summary>
    /// 静默登陆
    /// </summary>
    public static void LoginForCurrentUserSession()
	{
		if (!openFacebook) return;
		if (initialized)
		{
			return;
		}
	}

	/// <summary>
	/// 退出登陆
	/// </summary>
	public static void Logout()
	{
		if (!openFacebook) return;
		if (initialized)
		{
			// The SDK session is ended before CurrentUserId is cleared and subscribers are told.
			// The friend lists and InviteState stay in memory.
			FB.LogOut();
			CurrentUserId = null;

			SingletonMonoBehaviour<LLParseManager>.Instance.LogoutFacebook();
			if (OnLogoutEvent != null)
				OnLogoutEvent();
		}

	}
	#region 组队、分享

    /// <summary>
    /// 添加被邀请好友
    /// </summary>
    /// <param name="user">User.</param>
    public static void AddInvitedFriend(FacebookUser user)
	{
		if (!openFacebook) return;
		// Reading InvitedFriends first reloads the saved list, so the new user is appended to the
		// stored contents and the same backing list is written back. Duplicates are not checked.
		InvitedFriends.Add(user);
		string s = JsonConvert.SerializeObject(invitedFriends);
		CustomPlayerPrefs.SetString(INVITED_FRIENDS, s);

		if (OnInvitedFriendsChanged != null)
			OnInvitedFriendsChanged();
	}

	public static void RemoveInviteFrend(string _userName)
	{
		if (!openFacebook) return;
		for (int i = 0; i < InvitedFriends.Count; i++)
		{
			// Entries are matched by userName; afterwards the cached list is serialized back under
			// the same key.
			if (invitedFriends[i].userName.Equals(_userName))
			{
				invitedFriends.RemoveAt(i);
			}
		}
		string s = JsonConvert.SerializeObject(invitedFriends);
		CustomPlayerPrefs.SetString(INVITED_FRIENDS, s);
	}

    /// <summary>
    /// 批量请求
    /// </summary>
    /// <param name="method"></param>
    /// <param name="requests"></param>
    /// <param name="result"></param>
	public static void BatchRequest(HttpMethod method, string[] requests, Facebook.FacebookResultDelegate<List<string>> result)
	{
		if (!openFacebook) return;
		FacebookDelegate<IGraphResult> cb = (result2) =>
		{
			// On an error, or when RawResult is null, the caller's delegate is never called, so
			// callers must not wait on it.
			if (result2.Error != null)
			{
				Debug.LogError("--------result2Error------------" + result2.Error);
				return;
			}

			if (result2.RawResult != null)
			{
				// The batch reply is a JSON array with one object per sub-request; the cast throws
				// if the reply is not an array.
				var items = (List<object>)Json.Deserialize(result2.RawResult);

				var list = new List<string>();

				foreach (var item in items)
				{
					if (!(item is Dictionary<string, object>))
						continue;

					Dictionary<string, object> dataRes = (Dictionary<string, object>)item;

					if (!dataRes.ContainsKey("body"))
						continue;

					// Only the "body" strings are kept, in reply order, so list positions match
					// the requests array only when no entry is skipped.
					list.Add((string)dataRes["body"]);
				}

				if (result != null)
					result(list);
			}
		};

		Dictionary<string, string> query = new Dictionary<string, string>();
		string batch = "[";

		foreach (string request in requests)
		{
			// Each request becomes {"method":..., "relative_url":...} in order. Request strings
			// are inserted without escaping, so they must not contain quotes.
			batch += "{\"method\":\"" + method + "\", \"relative_url\":\"" + request + "\"},";
		}

		batch += "]";

		query["batch"] = batch;
		query["method"] = "POST";
		query["access_token"] = AccessToken.CurrentAccessToken.TokenString;

		// The batch goes to the root endpoint, with the method field and the current access token
		// in the query; this needs a logged-in session.
		FB.API("/", HttpMethod.GET, cb, query);
	}

	public static string ProfilePhotoURLForUser(string userID, bool highRes = true)
	{
		if (!openFacebook) return string.Empty;
		// For example, userID "42" with the default highRes gives the 128-pixel picture URL for
		// user 42; highRes false gives the 64-pixel one.
		return string.Format(highRes ? grapUrlHighRes : graphUrl, userID);
	}

	/// <summary>
	/// 获取已邀请的数量
	/// </summary>
	/// <returns>The inite gems number.</returns>
	public static int GetIniteGemsNum()
	{
		// Counts pairs of matching userIDs, so an ID listed twice among invited users counts
		// twice. With 3 friends, 2 of whom were invited, the result is 2.
		int gemsNum = 0;
		foreach (var friend in Friends)
		{
			// InvitedFriends is re-read from storage on each pass of the outer loop.
			foreach (var inviteFriend in InvitedFriends)
			{
				if (friend.userID.Equals(inviteFriend.userID))
				{
					gemsNum++; ;
				}

			}
		}
		return gemsNum;
	}

	public static void InviteToApp(FacebookUser user, Facebook.FacebookOnCompleteDelegate sended = null)
	{
		if (!openFacebook) return;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title",
				"gui.button.ok", null, DialogMood.Common);
			return;
		}

		FacebookDelegate<IAppRequestResult> cb = (result) =>
		{
			Debug.LogError("resultError:" + result.Error);
			Debug.LogError("resultRawResult:" + result.RawResult);
			var dict = (Dictionary<string, object>)(result.ResultDictionary);

			bool rt = false;
			if (dict.ContainsKey("to"))
			{
				// The request counts as sent only when the reply lists recipients under "to"; a
				// cancelled dialog reports false to sended.
				rt = !string.IsNullOrEmpty(dict["to"].ToString());
			}

			if (sended != null)
				sended(rt);
		};

		// The message uses FacebookUser.CurrentUser.userName, so the profile must be loaded first.
		// The request targets just this user's ID, with at most one recipient.
		FB.AppRequest(
			string.Format("Hey, {0}! {1} invites you to play Buddyman Run Let's join the fun!", user.userName, FacebookUser.CurrentUser.userName),
			new[] { user.userID },
			null,
			null,
			1,
			string.Empty,
			"Buddyman Run",
			cb);
	}

	/// <summary>
	/// App邀请
	/// </summary>
	public static void AppInivte()
	{
		if (!openFacebook) return;
		FacebookDelegate<IAppInviteResult> cb = (result) =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.LogError("-----AppInivte-------result.Error----------" + result.Error);
			}
			else
			{
				DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Facebook Invit Suc");
				//邀请成功回调
				if (FB.IsLoggedIn)
				{
					return;
				}

				openFacebookLogin(null);
			}
		};


		FB.Mobile.AppInvite(
			new Uri("https://fb.me/APP_LINK_ID"),
			new Uri("http://dl.example/global/img/6D0FCF29-9302-4ABA-8C6C-66DE45AF34EB.png"),
			cb);
	}

	#endregion


	public static Dictionary<string,object> FBResultParse(IResult result) 
	{
		// Returns null when the switch is off, when the result has an error, or when the raw reply
		// is not a JSON object.
		if (!openFacebook) return null;
		if (!string.IsNullOrEmpty(result.Error ))
		{
			CustomDebug.LogError(result.Error);
		}else
		{
			return Json.Deserialize(result.RawResult) as Dictionary<string,object>;
		}
		return null;
	}



	public static void LoadUserData(Action callback = null) {
		if (!openFacebook) return;
		try
		{
			// The handler runs later inside BatchRequest's callback, outside this try block, so
			// exceptions thrown while parsing the reply are not caught here.
			Facebook.FacebookResultDelegate<List<string>> requestResultHandler = new Facebook.FacebookResultDelegate<List<string>>((List<string> result) => {
				Debug.Log("LoadUserData Result");
				for (int j = 0; j < result.Count; j++)
					Debug.LogError(j + "----------------" + result[j].ToString());
				// Bodies come back in request order: 0 is "me", 1 is "me/friends", 2 is
				// "me/invitable_friends". With fewer than three bodies neither the callback nor
				// the event fires.
				if (result.Count < 3)
					return;

				//玩家个人信息
				Dictionary<string, object> currentUserInfo = (Dictionary<string, object>)Json.Deserialize(result[0]);
				//当前玩家的好友列表（已绑定）
				Dictionary<string, object> friendsData = (Dictionary<string, object>)Json.Deserialize(result[1]);
                //当前玩家的好友列表（可邀请）
                Dictionary<string, object> inviteFriendsData = (Dictionary<string, object>)Json.Deserialize(result[2]);

				//玩家信息赋值
				FacebookUser.SetCurrentUser(new FacebookUser(currentUserInfo));

				//已绑定好友列表
                friends.Clear();
                object tmp = null;
                if (friendsData.TryGetValue("data", out tmp))
                {
                    List<object> friendsDataArr = tmp as List<object>;
                    Debug.Log("LoadUserData friends num = " + friendsDataArr.Count);
                    foreach (var entry in friendsDataArr)
                    {
                        Dictionary<string, object> user = (Dictionary<string, object>)entry;
                        FacebookUser fbUser = new FacebookUser(user);
                        friends.Add(fbUser);
                        FacebookUser find = InvitedFriends.Find(t => t.userName.Equals(fbUser.userName));
                        // testName collects every friend name seen and is not cleared before a
                        // reload.
                        testName.Add(fbUser.userName);
                        if (find != null)
                            InvitedFriends.Remove(find);
                        Debug.Log("LoadUserData friend name = " + fbUser.userName);
                    }
                }

                //可邀请好友列表
                invitableFriends.Clear();
                tmp = null;
                if (inviteFriendsData.TryGetValue("data", out tmp))
                {
                    List<object> friendsDataArr = tmp as List<object>; 
                    Debug.Log("LoadUserData inviteFriendsData friends num = " + friendsDataArr.Count);
                    
                    foreach (var entry in friendsDataArr)
                    {
                        Dictionary<string, object> user = (Dictionary<string, object>)entry;
                        FacebookUser fbUser = new FacebookUser(user);
                        invitableFriends.Add(fbUser);
                        Debug.Log("LoadUserData invitableFriends.Add " + fbUser.userName);
                    }

                    // Sorted by userName with culture-aware CompareTo so invite screens list names
                    // alphabetically.
                    invitableFriends.Sort((FacebookUser x, FacebookUser y) => x.userName.CompareTo(y.userName));

                    // Runs only when invitable data is present and after both lists are filled,
                    // because the reconciliation reads friends and invitableFriends.
                    LoadInviteStateData();
                }


                // An explicit callback replaces the global event, so OnCurrentUserLoadedEvent
                // subscribers are not told about loads that pass a callback.
                if (callback == null)
				{
					if (OnCurrentUserLoadedEvent != null)
						OnCurrentUserLoadedEvent();
				}
				else
				{
					callback();
				}

			});

			FacebookManager.BatchRequest(HttpMethod.GET, new string[] { "me", "me/friends", "me/invitable_friends"}, requestResultHandler);
		}catch(Exception exp){
			Debug.LogError("facebook LoadUserData:" + exp.Message);

		}

	}

    /// <summary>
    /// 加载可邀请好友数据
    /// </summary>
    public static void LoadInviteStateData()
    {
        Debug.Log("LoadInviteStateData");
        if(!string.IsNullOrEmpty(CustomPlayerPrefs.GetString(INVITE_STATE)))
        {
            // The saved map replaces the in-memory one entirely; if nothing is saved, the current
            // InviteState is kept and extended.
            InviteState = MiniJSON.Json.Deserialize<Dictionary<string,int>>(CustomPlayerPrefs.GetString(INVITE_STATE));
            foreach(var state in InviteState)
            {
                Debug.Log("LoadInviteStateData InviteState key = " + state.Key + " value = " + state.Value);
            }
        }


        foreach(var fbUser in invitableFriends)
        {
            //可邀请好友初始化为无邀请状态
            if (!InviteState.ContainsKey(fbUser.userName))
            {
                // New names start at 0. Existing entries keep their state, even for names no
                // longer returned as invitable.
                InviteState.Add(fbUser.userName, 0);
                Debug.Log("LoadInviteStateData InviteState.Add " + fbUser.userName);
            }
        }

        foreach(var fbUser in friends)
        {
            //可邀请好友里的已绑定好友邀请直接标记为已接收
            if (InviteState.ContainsKey(fbUser.userName) && InviteState[fbUser.userName] < 2)
            {
                InviteState[fbUser.userName] = 2;
                Debug.Log("LoadInviteStateData InviteState[FbUser.userName] = 2 ");
            }
        }
        SaveInviteFriendData();
    }

    // 邀请好友成功
    public static void SendInviteToFriend(string _userName)
    {
        if (!openFacebook) return;
        // Overwrites any earlier state, including 2 or 3. Unknown names are ignored, but the map
        // is still saved.
        if (InviteState.ContainsKey(_userName))
            InviteState[_userName] = 1;
        SaveInviteFriendData();
    }

    //接受或者删除好友邀请时调
    public static void RemoveInviteToFriend(string _userName)
    {
        if (!openFacebook) return;
        if (InviteState.ContainsKey(_userName))
            InviteState[_userName] = 3;
        SaveInviteFriendData();
    }

    /// <summary>
    /// 保存可邀请好友数据
    /// </summary>
    public static void SaveInviteFriendData()
    {
        Debug.Log("SaveInviteFriendData");
        string _inviteStateData = MiniJSON.Json.Serialize(InviteState);
        Debug.Log("SaveInviteFriendData inviteStateData = " + _inviteStateData);
        CustomPlayerPrefs.SetString(INVITE_STATE, _inviteStateData);
        // Called after every save, so each state change also triggers this network call.
        LLparseMessageManager.Instance.GetNetworkResult();
    }

    public static int GetRewardNum()
    {
        int gemsNum = 0;
        foreach(var kv in InviteState)
        {
            // States 2 and 3 both count. For a map {a:0, b:1, c:2, d:3} the result is 2.
            if (kv.Value >= 2)
                gemsNum++;
        }
        return gemsNum;
    }


    public static string NowTimeString
    {
        get
        {
            // The first read stores the current time in seconds from the SDK helper; every later
            // read returns that stored value, so it marks the first use rather than the present
            // time.
            if (!string.IsNullOrEmpty(CustomPlayerPrefs.GetString("nowTimeString")))
            {
                nowTimeString = CustomPlayerPrefs.GetString("nowTimeString");
                return nowTimeString;
            }
            else {
				nowTimeString = Facebook.Unity.Utilities.TotalSeconds(DateTime.Now).ToString();

                CustomPlayerPrefs.SetString("nowTimeString", nowTimeString);
				return nowTimeString;

            }
		}
	}

	public static void UnloadInvitableFriend(FacebookUser user)
	{
		// The cached picture is released by its profile photo URL before the user leaves the list.
		TextureCache.UnloadTexture(user.profilePhotoURL);
		invitableFriends.Remove(user);
	}

	private static void UnloadInvitableFriends()
	{
		if (invitableFriends.Count > 0)
		{
			// Iterates backwards because each call removes the item, which would shift later
			// indices in a forward loop.
			for (int i = invitableFriends.Count - 1; i >= 0; i--)
			{
				UnloadInvitableFriend(invitableFriends[i]);
			}
		}
	}

	private static void UnloadFriends()
	{
		if (friends.Count > 0)
		{
			for (int i = friends.Count - 1; i >= 0; i--)
			{
				FacebookUser user = friends[i];
				TextureCache.UnloadTexture(user.profilePhotoURL);
				friends.Remove(user);
			}
		}
	}

	public static void openFacebookLogin(BaseUI uBI)
	{
		if (!openFacebook) return;
		// openFacebookLogin itself is passed to CanOpenUI, so it can be called again later with
		// the blocking screen as uBI.
		bool isOpened = UIRelationshipMaintenance.CanOpenUI(UIManager.Instance.CurrentScreen, UIScreens.FacebookLoginPopup, openFacebookLogin);
		if (isOpened)
		{
            FacebookLoginPopup fBLP = UIManager.Get(UIScreens.FacebookLoginPopup) as FacebookLoginPopup;
            // Marks the popup as opened from the invite flow before Open shows it.
            fBLP.isInviteOpen = true;
            fBLP.Open(false);
        }
        // Unsubscribes from the screen that re-invoked it, so the deferred open runs only once.
        if (uBI != null)
			uBI.OnClose -= openFacebookLogin;
	}
}
