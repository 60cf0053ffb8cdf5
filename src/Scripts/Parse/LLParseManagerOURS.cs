using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The game's own server (it took the place of Parse): sign-in, names and avatars, ranking, notices, feedback,
/// questionnaire, phone number and purchase records. Requests go through GenericNetworkManager; when one fails the
/// data kept here stays as it was and the failure events are fired.
/// </summary>
public class LLParseManagerOURS : SingletonMonoBehaviour<LLParseManagerOURS>
{
    private const string USER_ID_KEY = "OursUserId";
    private const string USER_NAME_KEY = "OursUserName";
    private const string HEAD_URL_KEY = "OursHeadUrl";

    public static event Action LoginCallBack;
    public static event Action OnLoginSucceedAfterFetch;
    public static event Action GetFriendData;
    public static event Action FeedBackSuccess;
    public static event Action FeedBackError;
    public static event Action FeedImproperString;
    public static event Action SubmitUserNameSuccess;
    public static event Action<bool> OnSubmitPhoneNumberResult;

    public event Action<bool> SetSortIdAction;
    public Action loadDataEnd;

    // the id the server gave this player; null until the server has signed the player in
    public string userid;
    public List<RankData> RankDatas = new List<RankData>();
    public RankData SelfRankData = new RankData();
    public List<string> tempNotice;

    public bool LoginSuccess { get; private set; }
    public bool HasGetSubmitPhoneNumberState { get; private set; }
    public string PlatformId { get; private set; }

    // the id of the player on this device (SDK or random); "0" until one is set
    public string UserIdStr
    {
        get { return CustomPlayerPrefs.GetString(USER_ID_KEY, "0"); }
        set { CustomPlayerPrefs.SetString(USER_ID_KEY, value, true); }
    }

    public string UserNameStr
    {
        get { return CustomPlayerPrefs.GetString(USER_NAME_KEY, "Player" + UserIdStr); }
        private set { CustomPlayerPrefs.SetString(USER_NAME_KEY, value, true); }
    }

    public string UserNameChange
    {
        set { UserNameStr = value; }
    }

    public string Headimgurl
    {
        get { return CustomPlayerPrefs.GetString(HEAD_URL_KEY); }
        private set { CustomPlayerPrefs.SetString(HEAD_URL_KEY, value, true); }
    }

    public string LanaguageVersionCode
    {
        get { return ((int)LocalisationManager.Instance.languageType).ToString(); }
    }

    void OnEnable()
    {
        LLParseFriendManager.GetFriendData += OnFriendData;
    }

    void OnDisable()
    {
        LLParseFriendManager.GetFriendData -= OnFriendData;
    }

    private void OnFriendData()
    {
        Fire(GetFriendData);
    }

    // true for the Chinese version (WeChat), false for the international one (Facebook)
    public bool GameVersionController()
    {
        return LocalisationManager.Instance.languageType == LanguageType.Chinese;
    }

    #region Account

    public void GetUserData(string userId, string userName)
    {
        PlatformId = userId;
        Post("login", Form("platformId", userId, "nick", userName), (object data) =>
            {
                Dictionary<string, object> user = (Dictionary<string, object>)data;
                userid = user["userId"].ToString();
                UserNameStr = user.ContainsKey("nick") ? user["nick"].ToString() : userName;
                LoginSuccess = true;
                if (FacebookManager.IsLoggedIn)
                {
                    LLParseFriendManager.Instance.GetFacebookFriends();
                }
                Fire(LoginCallBack);
                Fire(OnLoginSucceedAfterFetch);
            }, null);
    }

    public void LoginWithUsers(string facebookUserId)
    {
        GetUserData(facebookUserId, FacebookUser.CurrentUser != null ? FacebookUser.CurrentUser.userName : UserNameStr);
    }

    public void SubmitUserName(string userName)
    {
        Post("changeName", Form("nick", userName), (object data) => Fire(SubmitUserNameSuccess), null);
    }

    public void SubmitUserInfo(string userName, string iconName)
    {
        Post("userInfo", Form("nick", userName, "head", iconName), (object data) =>
            {
                UserNameStr = userName;
                Headimgurl = GenericNetworkManager.ServerUrl + "/global/upload/" + iconName;
            }, null);
    }

    public void LoginSubmitToServerInfo(bool withProgress)
    {
        Dictionary<string, string> form = Form("nick", UserNameStr);
        if (withProgress)
        {
            form["topScore"] = Profile.Instance.TopScore.ToString();
            form["availableNode"] = Profile.Instance.AvailableNode.ToString();
        }
        Post("submitInfo", form, null, null);
    }

    #endregion

    #region Ranking, notices, questionnaire

    public void SendRank(int rankType, int page)
    {
        Post("rank", Form("type", rankType.ToString(), "page", page.ToString()), (object data) =>
            {
                Dictionary<string, object> rank = (Dictionary<string, object>)data;
                RankDatas = Json.Deserialize<List<RankData>>(Json.Serialize(rank["list"]));
                SelfRankData = Json.Deserialize<RankData>(Json.Serialize(rank["self"]));
            }, null);
    }

    public void SendNoticeRequest()
    {
        Post("notice", Form(), (object data) => tempNotice = Json.Deserialize<List<string>>(Json.Serialize(data)), null);
    }

    public void GetSortID()
    {
        Post("sortId", Form(), (object data) =>
            {
                if (SetSortIdAction != null)
                {
                    SetSortIdAction(Convert.ToBoolean(data));
                }
            }, null);
    }

    public void GetQuestionList()
    {
        Post("questionList", Form(), (object data) =>
            {
                QuestionnaireManager.Instance._datas = Json.Deserialize<List<QuestionnaireData>>(Json.Serialize(data));
                Fire(loadDataEnd);
            }, null);
    }

    public void SendAnswerData(object[] answers)
    {
        Post("answer", Form("answers", Json.Serialize(answers)), null, (int code) => Fire(FeedImproperString));
    }

    public void UserFeedBack(string email, string contact)
    {
        Post("feedback", Form("email", email, "contact", contact), (object data) => Fire(FeedBackSuccess),
            (int code) => Fire(code < 0 ? FeedBackError : FeedImproperString));
    }

    #endregion

    #region Phone number, gifts and records

    public void RequestSumbitPhoneNumberState()
    {
        Post("phoneState", Form(), (object data) => HasGetSubmitPhoneNumberState = true, null);
    }

    public void SubmitPhoneNumber(string phoneNumber)
    {
        Post("submitPhone", Form("phone", phoneNumber), (object data) => SubmitPhoneNumberResult(true), (int code) => SubmitPhoneNumberResult(false));
    }

    public void SendGiftRequest()
    {
        Post("gift", Form(), (object data) => GiftManager.Instance.GiftDataParsing(Json.Deserialize<object[]>(Json.Serialize(data))),
            (int code) => GiftManager.Instance.LoadLocalConfigData());
    }

    public void GetDayAward()
    {
        Post("dayAward", Form(), null, null);
    }

    public void GetTheEnergyReward(OfferReward reward)
    {
        Post("energyReward", Form("reward", reward.RewardType.ToString(), "amount", reward.RewardAmount), null, null);
    }

    public void SaveShopDataNum()
    {
        Post("shopData", Form("coins", Profile.Instance.Coins.ToString(), "gems", Profile.Instance.Gems.ToString()), null, null);
    }

    public void BuyBuddyMan()
    {
        Post("buyBuddyMan", Form(), null, null);
    }

    public void AchievementData()
    {
        Post("achievement", Form("achievements", Json.Serialize(MissionManager.Instance.SerializeAchievements())), null, null);
    }

    private void SubmitPhoneNumberResult(bool success)
    {
        if (OnSubmitPhoneNumberResult != null)
        {
            OnSubmitPhoneNumberResult(success);
        }
    }

    #endregion

    // the form of a request: the player's ids, then the given name/value pairs
    public Dictionary<string, string> Form(params string[] pairs)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        form["userId"] = userid ?? UserIdStr;
        form["userType"] = LanaguageVersionCode;
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            form[pairs[i]] = pairs[i + 1];
        }
        return form;
    }

    private void Post(string api, Dictionary<string, string> form, Action<object> onSuccess, Action<int> onFail)
    {
        GenericNetworkManager.Instance.GameAPICall(api, form, onSuccess, (int code) =>
            {
                Debug.Log("LLParseManagerOURS: " + api + " failed (" + code + ")");
                if (onFail != null)
                {
                    onFail(code);
                }
            });
    }

    private static void Fire(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
