/*
 * Shows the friend leaderboard with a pool of ten recycled FriendItem rows that are each 100 units
 * tall. It scrolls and rebinds them the same way as the game-over list, with indextest as the list
 * index of the first pooled row. FriendDataTotal fills PlayerInfoList through AddFriend, which
 * drops entries whose name is already present. When the user is not logged in, it may put an
 * FBLogin placeholder at index 0 and set indexFb, which shifts every rank label by one. Events
 * subscribed in OnEnable rebuild the whole view through IniteStartView.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListScrollView : MonoBehaviour {

    public GameObject ItemObj;                                 //物体预设
    private RectTransform transView;                           //内容位置
    private Vector3 FirstPosView;
    public UnityEngine.UI.ScrollRect scroll;
    public GameObject loginTop;


    public float FirstPos;
    private int indextest = 0;
    /// <summary>
    /// Index of the player entry, set by FriendDataTotal and passed to GetStartIndex to choose the
    /// first visible row.
    /// </summary>
    private int StartIndex = 11;
    private int ItemNum = 10;
    private RectTransform[] SubRecTrans;

    private LeaderboardType leaderboardType;

    private List<FriendItem> SubItem = new List<FriendItem>();
    public List<PlayerInfo> PlayerInfoList = new List<PlayerInfo>();

    /// <summary>
    /// 1 when an FBLogin placeholder sits at index 0, otherwise 0. Labels add 1-indexFb to the
    /// index, so with the placeholder, index 1 is labelled "1", and without it, index 0 is labelled
    /// "1".
    /// </summary>
    private int indexFb = 1;  //for判断index调整


    // Use this for initialization
    void Awake()
    {

        transView = GetComponent<RectTransform>();
        FirstPosView = transView.localPosition;

        FriendDataTotal();
        transView.localPosition = FirstPosView + new Vector3(0, 100 * GetStartIndex(StartIndex), 0);
        transView.sizeDelta = new Vector2(transView.sizeDelta.x, PlayerInfoList.Count * 100);
        LoadItem();
        indextest = GetStartIndex(StartIndex);

    }

    /// <summary>
    /// Repeats Awake's setup and relies on Awake having already cached transView and FirstPosView.
    /// </summary>
    public void IniteStartView()
    {
        FriendDataTotal();

        transView.localPosition = FirstPosView + new Vector3(0, 100 * GetStartIndex(StartIndex), 0);
        transView.sizeDelta = new Vector2(transView.sizeDelta.x, PlayerInfoList.Count * 100);
        LoadItem();
        indextest = GetStartIndex(StartIndex);



    }

    void Update()
    {
        // The top login bar is visible only while the placeholder exists and the content has
        // scrolled more than 10 units.
        if (transView.localPosition.y > (10) && indexFb == 1)
        { 
            loginTop.SetActive(true);
        }
        else
        {
            loginTop.SetActive(false);
        }

        // Recycling downward stops once indextest reaches Count-7.
        if (transView.localPosition.y > (indextest + 1) * 100 && indextest < (PlayerInfoList.Count - (ItemNum - 3)) && SubItem.Count > 0)
        {

            FriendItem temp = SubItem[0];
            FriendItem last = SubItem[SubItem.Count - 1];

            temp.GetComponent<RectTransform>().localPosition = last.GetComponent<RectTransform>().localPosition + new Vector3(0, -100, 0);
            SubItem.RemoveAt(0);
            SubItem.Add(temp);
            indextest++;

            // At that point only seven entries remain from indextest, so pool rows 7 to 9 are
            // hidden; e.g. Count 30 and indextest 23 leave entries 23 to 29 on rows 0 to 6.
            if (indextest == PlayerInfoList.Count - (ItemNum - 3))
            {
                for (int i = 0; i < SubItem.Count; i++)
                {
                    if (i > SubItem.Count - 4)
                    {
                        SubItem[i].gameObject.SetActive(false);
                    }
                }
            }

            // The new bottom row gets entry indextest+9; e.g. indextest 5 binds entry 14, labelled
            // "14" with the placeholder or "15" without it. Rebinding stops before that index
            // would reach Count.
            if (indextest > 0 && indextest < (PlayerInfoList.Count - 9))
            {
                temp.gameObject.SetActive(true);
                temp.SetFriendItem((indextest + ItemNum - 1 + (1 - indexFb)) + string.Empty, PlayerInfoList[indextest + ItemNum - 1]);
            }
        }


        // Scrolling up moves the bottom row above the first and binds it to entry indextest, with
        // the placeholder offset applied to its label.
        if (transView.localPosition.y < (indextest * 100) && indextest > 0 && SubItem.Count > 0)
        {
            FriendItem temp = SubItem[0];
            FriendItem last = SubItem[SubItem.Count - 1];
            SubItem.RemoveAt(SubItem.Count - 1);
            SubItem.Insert(0, last);


            last.GetComponent<RectTransform>().localPosition = temp.GetComponent<RectTransform>().localPosition + new Vector3(0, 100, 0);
            indextest--;

            if (indextest >= 0 && indextest < PlayerInfoList.Count)
            {
                last.gameObject.SetActive(true);
                last.SetFriendItem((indextest + (1 - indexFb)) + string.Empty, PlayerInfoList[indextest]);
            }
        }

    }

    /// <summary>
    /// 初始化物体
    /// </summary>
    public void LoadItem()
    {

        // Rows are instantiated on the first call and reused afterwards, in SubItem's current
        // order.
        SubRecTrans = new RectTransform[ItemNum];
        for (int i = 0; i < ItemNum; i++)
        {
            GameObject curObj = null;

            if (SubItem.Count > 0)
            {
                curObj = SubItem[i].gameObject;
            }
            else
            {
                curObj = Instantiate(ItemObj);
            }


            curObj.transform.parent = this.transform;
            curObj.transform.localScale = Vector3.one;
            RectTransform itemTrans = curObj.GetComponent<RectTransform>();

            // There are three layouts, all at x 303 and y -40-100*row. If more than three entries
            // follow the player, rows start at GetStartIndex. Otherwise, if the list is longer
            // than ten, the content is scrolled near the end and the rows cover the last ten
            // entries. Otherwise the rows cover the list from index 0.
            if ((PlayerInfoList.Count - StartIndex) > 3)
            {
                itemTrans.localPosition = new Vector3(303, -40 + (-100 * (GetStartIndex(StartIndex) + i)), 0);

            }
            else if ((PlayerInfoList.Count - ItemNum) > 0)
            {               
                // This is an absolute value based on FirstPosView, so setting it again on every
                // row gives the same result.
                transView.localPosition = new Vector3(transView.localPosition.x, FirstPosView.y + 100 * GetStartIndex(StartIndex) + 100 * (PlayerInfoList.Count - (ItemNum-1)), transView.localPosition.z);
                itemTrans.localPosition = new Vector3(303, -40 + (-100 * (PlayerInfoList.Count - ItemNum + i)), 0);
            }
            else{
                itemTrans.localPosition = new Vector3(303, -40 + (-100 * i), 0);
            }

            FriendItem item = curObj.GetComponent<FriendItem>();

            // Rows past the end are hidden and bound to the clamped index min(|Count-row|,
            // Count-1); e.g. Count 5 and row 7 bind entry 2. Nothing is bound when the list is
            // empty.
            if (GetStartIndex(StartIndex) + i >= PlayerInfoList.Count)
            {
                if (GetStartIndex(StartIndex) + i >= 0)
                {
                    int temp = Mathf.Abs(PlayerInfoList.Count - (GetStartIndex(StartIndex) + i));
                    temp = Mathf.Min(temp, (PlayerInfoList.Count - 1));
                    if (temp < 0)
                    {
                        temp = 0;
                    }
                    item.gameObject.SetActive(false);
                    if (PlayerInfoList.Count > 0)
                    {
                        item.SetFriendItem((GetStartIndex(StartIndex) + i + (1 - indexFb)) + string.Empty, PlayerInfoList[temp]);
                    }
                }
            }
            else
            {
                if (GetStartIndex(StartIndex) + i >= 0)
                {
                    item.gameObject.SetActive(true);
                    item.SetFriendItem((GetStartIndex(StartIndex) + i + (1 - indexFb)) + string.Empty, PlayerInfoList[GetStartIndex(StartIndex) + i]);
                }

            }

            SubRecTrans[i] = itemTrans;

        }
        SubItem.Clear();
        for (int i = 0; i < SubRecTrans.Length; i++)
        {
            this.SubItem.Add(SubRecTrans[i].GetComponent<FriendItem>());
        }
    }

    /// <summary>
    /// Picks the first index to show so that the player lands in the fourth row. With ItemNum 10, a
    /// start below 5 gives 0. If one to three entries run from the player to the end, the result is
    /// Count-10, floored at 0. Otherwise it is start-3; e.g. start 20 gives 17.
    /// </summary>
    public int GetStartIndex(int _start)
    {
        int tempindex = 0;
        if (_start < (ItemNum - 5))
        {
            tempindex = 0;
        }
        else if ((PlayerInfoList.Count - _start) > 0 && (PlayerInfoList.Count - _start) <= (ItemNum - 7))
        {
            tempindex = PlayerInfoList.Count - ItemNum;
            if (tempindex <= 0)
            {
                tempindex = 0;
            }

        }
        else
        {
            tempindex = _start - (ItemNum - 7);
        }
        return tempindex;
    }




    /// <summary>
    /// Which login flag controls the placeholder depends on GameVersionController: IsLoginWeChat
    /// when it returns true, FB.IsLoggedIn otherwise. Without a login, an FBLogin entry goes first
    /// and indexFb becomes 1.
    /// </summary>
    public void FriendDataTotal()
    {
        PlayerInfoList.Clear();

        if (LLParseManagerOURS.Instance.GameVersionController())
        {

            if (!WeChatManager.IsLoginWeChat)
            {
                indexFb = 1;
                // The placeholder has no user set, so its PlayerName is empty, and AddFriend will
                // later skip any entry whose name is also empty.
                PlayerInfo choucai = new PlayerInfo();
                choucai.currentType = PlayerTpye.FBLogin;
                AddFriend(choucai);
                loginTop.gameObject.SetActive(true);
            }
            else
            {
                indexFb = 0;
                loginTop.gameObject.SetActive(false);
            }
        }
        else {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                indexFb = 1;
                PlayerInfo choucai = new PlayerInfo();
                choucai.currentType = PlayerTpye.FBLogin;
                loginTop.gameObject.SetActive(true);
                AddFriend(choucai);
            }
            else
            {
                indexFb = 0;
                loginTop.gameObject.SetActive(false);
            }

        }

        Debug.Log("FB.IsLoggedIn = " + (Facebook.Unity.FB.IsLoggedIn));
        // When FB.IsLoggedIn is true, leaderboard users other than the player are added in their
        // given order, then the invitable friends; this branch does not sort.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            for (int i = 0; i < GetUsersToShow(leaderboardType).Count; i++)
            {
                User info = GetUsersToShow(leaderboardType)[i];
                if (info.UserType != UserType.Player)
                {
                    Debug.Log("FriendDataTotal Add Player: " + info.Name);
                    PlayerInfo temp = new PlayerInfo();
                    temp.PlayerUser = info;
                    temp.currentType = PlayerTpye.RankFriend;
                    AddFriend(temp);
                }

            }


            foreach (FacebookUser user in FacebookManager.InvitableFriends)
            {
                Debug.Log("FriendDataTotal Add Facebook Friend: " + user.userName);
                PlayerInfo fb = new PlayerInfo();
                fb.FBUser = user;
                fb.currentType = PlayerTpye.InivteFriend;
                AddFriend(fb);
                Debug.Log("FriendDataTotal Add Facebook Friend info= " + fb.PlayerName);
            }

            for (int i = 0, count = PlayerInfoList.Count; i < count; i++)
            {
                if (PlayerInfoList[i].currentType == PlayerTpye.RankFriend)
                {

                    User info = PlayerInfoList[i].PlayerUser;

                    if (info.UserType == UserType.Player)
                    {
                        StartIndex = i;
                        Debug.LogError("StartIndex" + StartIndex);
                    }
                }

            }
        }
        else
        {


            // Otherwise all leaderboard users are added, except the player while IsLoginWeChat is
            // true.
            for (int i = 0; i < GetUsersToShow(leaderboardType).Count; i++)
            {
                User info = GetUsersToShow(leaderboardType)[i];
                if (WeChatManager.IsLoginWeChat)
                {

                    if (info.UserType != UserType.Player)
                    {
                        PlayerInfo temp = new PlayerInfo();
                        temp.PlayerUser = info;
                        temp.currentType = PlayerTpye.RankFriend;
                        AddFriend(temp);
                    }

                }
                else
                {
                    PlayerInfo temp = new PlayerInfo();
                    temp.PlayerUser = info;
                    temp.currentType = PlayerTpye.RankFriend;
                    AddFriend(temp);
                }


            }

            // Puts the placeholder first and the rest in descending score order; List.Sort is not
            // stable, so entries with equal scores may change order.
            PlayerInfoList.Sort(SortBydata);

            // StartIndex becomes the index of the last Player entry after sorting; if there is
            // none, it keeps its earlier value.
            for (int i = 0, count = PlayerInfoList.Count; i < count; i++)
            {

                if (PlayerInfoList[i].currentType == PlayerTpye.RankFriend)
                {

                    User info = PlayerInfoList[i].PlayerUser;

                    if (info.UserType == UserType.Player)
                    {
                        StartIndex = i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear scan by PlayerName: the first entry with a given name wins and later ones are
    /// dropped.
    /// </summary>
    private void AddFriend(PlayerInfo info)
    {
        for (int i =0 , count = PlayerInfoList.Count; i< count;i++)
        {
            PlayerInfo tempinfo = PlayerInfoList[i];
            if (tempinfo.PlayerName == info.PlayerName)
            {
                return;
            }
        }
        PlayerInfoList.Add(info);
    }

    /// <summary>
    /// FBLogin entries sort first, then higher scores come first; e.g. scores 50 and 80 return 1,
    /// which puts the 80 entry ahead.
    /// </summary>
    private int SortBydata(PlayerInfo p1, PlayerInfo p2)
    {
        if (p1.currentType == PlayerTpye.FBLogin && p2.currentType == PlayerTpye.FBLogin)
            return 0;
        if (p1.currentType == PlayerTpye.FBLogin)
            return -1;
        if (p2.currentType == PlayerTpye.FBLogin)
            return 1;
        int p1score = GetPlayerScore(p1);
        int p2score = GetPlayerScore(p2);
        if (p1score > p2score)
        {
            return -1;
        }
        else if (p1score == p2score)
        {
            return 0;
        }
        else
        {
            return 1;
        }

    }
    //获得达成条件最大值从而进行排序
    private int GetPlayerScore(PlayerInfo p)
    {
        // The sort score is the larger TopScore of PlayerUser and NewUser, with a missing user
        // counted as 0.
        int score = 0;
        int curScore = p.PlayerUser == null ? 0 : p.PlayerUser.TopScore;
        int achScore = p.NewUser == null ? 0 : p.NewUser.TopScore;
        score = Mathf.Max(curScore, achScore);
        return score;
    }

    protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
    {
        List<User> usersToShow = null;
        switch (targetLeaderboardType)
        {
            case LeaderboardType.Friends:
                usersToShow = LeaderboardManager.Instance.FriendsScores;
                break;
        }
        return usersToShow;
    }



    /// <summary>
    /// Every subscribed event ends in IniteStartView, so the list rebuilds after a login success or
    /// failure and when friend or recommendation data arrives. OnDisable removes the same handlers,
    /// so re-enabling does not stack duplicate calls.
    /// </summary>
    void OnEnable()
    {
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;     
        LLParseManagerOURS.LoginCallBack += FacebookSuccessLogin;
        LLParseManagerOURS.GetFriendData += RefreshFriendData;
        NewFriendManager.GetRecommendEvend += FacebookSuccessLogin;
    }

    void OnDisable()
    {
        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;
        LLParseManagerOURS.LoginCallBack -= FacebookSuccessLogin;
        LLParseManagerOURS.GetFriendData -= RefreshFriendData;
        NewFriendManager.GetRecommendEvend -= FacebookSuccessLogin;
    }

    private void UpdateFacebookLoginButton()
    {
        IniteStartView();
    }

    private void FacebookFailLogin()
    {
        UpdateFacebookLoginButton();
    }
    private void RefreshFriendData()
    {
        Debug.LogError("UpdateFacebookLoginButton");
        UpdateFacebookLoginButton();
    }

    private void FacebookSuccessLogin()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookLoginNetwork()
    {
        UpdateFacebookLoginButton();
    }

    private void FacebookLogout()
    {
        UpdateFacebookLoginButton();
    }

}
