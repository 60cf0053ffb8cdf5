/*
 * Scrolls a long list through a small pool of reused row objects. The list holds leaderboard
 * friends first, then invitable Facebook users. IniteAchievment builds or reuses up to FirstIndex
 * rows, fills them and sizes the content. Each frame after that, Update compares the content's y
 * position with the previous frame's. It moves the top row below the bottom one, or the reverse,
 * and refills the moved row through ShowTopscoreItem. An optional Facebook login header takes up
 * one slot at the top. Every Facebook login, failure or logout event rebuilds the list.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FriendScrollView : MonoBehaviour
{
    private RectTransform RecTrans;
    private float RecPosY;
    [SerializeField]
    private GameObject FriendObj;
    /// <summary>
    /// Row pitch in content units: row positions and content height are all multiples of this
    /// value.
    /// </summary>
    [SerializeField]
    private float RecPosNum = 110;
    /// <summary>
    /// Upper limit on the number of pooled row objects.
    /// </summary>
    [SerializeField]
    private int FirstIndex;
    [SerializeField]
    private GameObject FacebookItem;
    [SerializeField]
    private GameObject FaceBookLogin;
    [SerializeField]
    private GameObject FaceBookFirstLogin;
    [SerializeField]
    private bool IsShowFacebook;
    /// <summary>
    /// Count of rows scrolled past the top; RecData[0] shows data item index.
    /// </summary>
    private int index;
    private List<User> FriendList = new List<User>();
    private List<FacebookUser> InvitFacebookUser = new List<FacebookUser>();
    private float RecPosFirst;
    [SerializeField]
    private float ItemPosX = 305;
    private RectTransform[] ListRec;
    /// <summary>
    /// The pooled rows in on-screen order, top first; Update rotates this list as the content
    /// scrolls.
    /// </summary>
    private List<RectTransform> RecData = new List<RectTransform>();
    private float FacebookHight;
    /// <summary>
    /// 1 when the login header is shown, otherwise 0; it shifts every row down by that many slots.
    /// </summary>
    private int FacebookIndex;
    private LeaderboardType leaderboardType;

    void Start()
    {
        if (!IsShowFacebook)
            return;
        UIEventListener.Get(FaceBookLogin).onClick = LoginFacebookEvent;
        UIEventListener.Get(FaceBookFirstLogin).onClick = LoginFacebookEvent;
    }
    /// <summary>
    /// When GameVersionController returns true, this turns IsShowFacebook off for this instance, so
    /// later calls to this method and ShowFacebookItem return at once.
    /// </summary>
    private void ShowLoginButton()
    {
        if(!IsShowFacebook)
            return;
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            IsShowFacebook = false;
            FacebookItem.gameObject.SetActive(false);
        }            
        if (FB.IsLoggedIn)
        {
            FaceBookLogin.gameObject.SetActive(false);
            FaceBookFirstLogin.gameObject.SetActive(false);
        }
        else
        {
            if (Profile.Instance.FirstLoginFacebook())
            {
                FaceBookLogin.gameObject.SetActive(true);
                FaceBookFirstLogin.gameObject.SetActive(false);
            }
            else
            {
                FaceBookLogin.gameObject.SetActive(false);
                FaceBookFirstLogin.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Resets to the top and reloads both data lists. It places the pooled rows, fills each one
    /// with its friend and sets the content height.
    /// </summary>
    public void IniteAchievment()
    {
        RecTrans = this.GetComponent<RectTransform>();
        ShowLoginButton();
        ShowFacebookItem();
        index = 0;
        FriendList = GetUsersToShow(leaderboardType);
        InvitFacebookUser = FacebookManager.InvitableFriends;
        RecTrans.localPosition = new Vector3(RecTrans.localPosition.x,0,0);
        // The pool holds min(FirstIndex, friends): for example FirstIndex 8 with 20 friends gives
        // 8 rows, and with 3 friends gives 3 rows.
        int itemCount = FirstIndex>=FriendList.Count?FriendList.Count:FirstIndex;
        ListRec = new RectTransform[itemCount];
        for (int i = 0; i < itemCount; i++)
        {
            // Rows are requested bottom-up, so ListRec[0] takes the lowest slot. With the header
            // shown, every slot moves down by one.
            ListRec[i] = GetFiriendItem(itemCount - 1 - i +FacebookIndex);
            RecTrans.sizeDelta = new Vector2(0, RecPosNum * (i+1+FacebookIndex));
        }
        // Reversing ListRec puts the top row at RecData[0]; the pool is rebuilt only when it has
        // grown.
        if (RecData.Count < ListRec.Length)
        {
            RecData.Clear();
            for (int i = ListRec.Length - 1; i >= 0; i--)
                RecData.Add(ListRec[i]);
        }
        // Loop step i fills RecData[L-1-i] with friend L-1-i, so RecData[k] shows friend k with
        // rank text k+1.
        for (int i = 0; i < RecData.Count; i++)
            ShowFriendItemInfo(ListRec.Length - 1 - i, ListRec.Length - 1 - i);   
        // Baseline for Update's scroll-direction test.
        RecPosFirst = RecTrans.localPosition.y;
        SetPosHightTest();
    }
    /// <summary>
    /// For example, 8 pooled rows with 3 scrolled and a pitch of 110 give a height of 1210.
    /// </summary>
    public void SetPosHight(int _index)
    {
        RecTrans.sizeDelta = new Vector2(0, RecPosNum * (RecData.Count + _index));
    }
    /// <summary>
    /// The height that is kept is (pool + 9) rows, for example (8 + 9) × 110 = 1870, which leaves
    /// room to scroll before Update grows it.
    /// </summary>
    public void SetPosHightTest()
    {
        RecTrans.sizeDelta = new Vector2(0, RecPosNum*10);
        RecTrans.sizeDelta = new Vector2(0, RecPosNum * (RecData.Count + 9));
    }
    private void LoginFacebookEvent(GameObject obj)
    {
        FacebookManager.Login(false);
    }

    /// <summary>
    /// The header is shown only when not logged in, and it reserves slot 1.
    /// </summary>
    public void ShowFacebookItem()
    {
        if(!IsShowFacebook)
            return;
        if (!FB.IsLoggedIn)
        {
            FacebookHight = 100f;
            FacebookItem.gameObject.SetActive(true);
            FacebookIndex = 1;
        }
        else
        {
            FacebookHight = 0;
            FacebookIndex = 0;
            FacebookItem.gameObject.SetActive(false);
        } 
    }

    void Update()
    {
        RecPosY = RecTrans.localPosition.y;
        if (RecPosY > RecPosFirst)
        {
            // Scrolling down: repeat while unseen items remain and the content has passed the next
            // row boundary. With a pitch of 110 and index 0, y ≥ 110 moves one row. The loop
            // catches up when a single frame jumps several rows.
            while (RecData.Count > 0 && index < FriendList.Count - RecData.Count+InvitFacebookUser.Count && RecPosY >= RecPosNum * (index + 1))
            {
                RectTransform temp = RecData[0];
                temp.localPosition = new Vector3(ItemPosX,RecData[RecData.Count-1].localPosition.y-RecPosNum,0);
                // Refills RecData[0] with the item just below the last visible one before it is
                // rotated to the end.
                ShowTopscoreItem(RecData.Count + index,0);
                RecData.Add(temp);
                RecData.RemoveAt(0);
                SetPosHight(index + 1);
                index++;
            }
        }
        else if (RecPosY < RecPosFirst)
        {
            // Scrolling up: for example, with index 2 and y 200, 200 ≤ 220 brings back item 1 at
            // the top. Then, with index 1, 200 ≤ 110 fails and the loop stops.
            while (index > 0 && RecPosY <= RecPosNum * (index))
            {
                RectTransform temp = RecData[RecData.Count-1];
                temp.localPosition = new Vector3(ItemPosX, RecData[0].localPosition.y+RecPosNum, 0) ;
                ShowTopscoreItem(index-1, RecData.Count-1);
                RecData.RemoveAt(RecData.Count - 1);
                RecData.Insert(0, temp);
                SetPosHight(index);
                index--;
            }

        }
        // Saved so that next frame's direction test compares against this frame.
        RecPosFirst = RecPosY;
    }
    /// <summary>
    /// Only the Friends type returns a list; any other type returns null.
    /// </summary>
    protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
    {
        List<User> users = null;
        switch (targetLeaderboardType) {
            case LeaderboardType.Friends:
                users = SingletonMonoBehaviour<LeaderboardManager>.Instance.FriendsScores;
                break;
        }
        return users;
    }
    /// <summary>
    /// Indices below the friend count are leaderboard friends; the rest map to invitable users.
    /// </summary>
    private void ShowTopscoreItem(int index,int i)
    {
        if (index < FriendList.Count)
        {
            ShowFriendItemInfo(index, i);
        }
        else
        {           
            ShowInvitableFriends(index,i);
        }
    }
    private void ShowFriendItemInfo(int index, int i)
    {

        // Negative indices are clamped to the first friend.
        if (index < 0)
        {
            index = 0;
        } 
        FriendItem temp = RecData[i].GetComponent<FriendItem>();
        temp.IniteFriendItem((index + 1) + "",FriendList[index]);
    }
    /// <summary>
    /// For example, with 20 friends, index 22 uses InvitFacebookUser[2] and shows rank "23".
    /// </summary>
    private void ShowInvitableFriends(int _index,int i)
    {
        int fbIndex = _index - FriendList.Count;
        FriendItem friend = RecData[i].GetComponent<FriendItem>();
        friend.InivteFriend((_index + 1) + "", InvitFacebookUser[fbIndex]);
        Texture2D textureSprite = null;        
        InvitFacebookUser[fbIndex].LoadProfilePhoto((Texture texture) => 
        {
            if (texture != null)
            {
                textureSprite = (Texture2D)texture;
                friend.ShowFriendIcon(textureSprite);
            } 
        });               
    }
    /// <summary>
    /// Reuses the pooled row for this slot when one exists, taking one off the index when the
    /// header is shown; otherwise it clones FriendObj.
    /// </summary>
    private RectTransform GetFiriendItem(int _index)
    {
        GameObject tempObj = null;       
        if (RecData.Count > _index - (IsShowFacebook && !FB.IsLoggedIn ? 1 : 0))
        {
            if (IsShowFacebook && !FB.IsLoggedIn)
                tempObj = RecData[_index - 1].gameObject;
            else
                tempObj = RecData[_index].gameObject;
        }
        else
        {
            tempObj = Instantiate(FriendObj) as GameObject;
        }
        tempObj.transform.SetParent(transform);
        tempObj.transform.localScale = Vector3.one;
        RectTransform temp = tempObj.GetComponent<RectTransform>();
        // Slot 0 sits at y −50 and slot 1 at −160 with the default pitch of 110.
        temp.localPosition = new Vector3(ItemPosX, -_index * RecPosNum - 50, 0);        
        FacebookHight = 0;
        return temp;
    }
    /// <summary>
    /// Subscribing only while enabled, and unsubscribing in OnDisable, stops handlers from stacking
    /// up across enable cycles.
    /// </summary>
    void OnEnable()
    {
        FacebookManager.OnLoginFailedEvent += FacebookFailLogin;
        FacebookManager.OnLoginSuccessEvent += FacebookSuccessLogin;
        FacebookManager.OnLoginNetWork += FacebookLoginNetwork;
        FacebookManager.OnLogoutEvent += FacebookLogout;
    }

    void OnDisable()
    {
        FacebookManager.OnLoginSuccessEvent -= FacebookSuccessLogin;
        FacebookManager.OnLoginNetWork -= FacebookLoginNetwork;
        FacebookManager.OnLoginFailedEvent -= FacebookFailLogin;
        FacebookManager.OnLogoutEvent -= FacebookLogout;
    }
    /// <summary>
    /// All four login events end here and rebuild the whole list, because the header and row offset
    /// depend on login state.
    /// </summary>
    private void UpdateFacebookLoginButton()
    {
        IniteAchievment();
    }
    private void FacebookFailLogin()
    {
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
