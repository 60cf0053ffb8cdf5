/*
 * Shows ranked friends followed by invitable friends, using a pool of four recycled FriendItem
 * rows that are each 100 units tall. Awake and StartView run the same steps. FriendDataTotal
 * rebuilds PlayerInfoList and finds the player. The content is scrolled so that the row from
 * GetStartIndex is at the top, and its height is set to Count*100. LoadItem then positions and
 * binds the pool. Update compares the content's y with indextest, the list index of the first
 * pooled row, and moves one row from top to bottom or back whenever a row boundary is crossed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOverScrollView : MonoBehaviour {

    public GameObject ItemObj;
    private RectTransform transView;
    private Vector3 FirstPosView;
    public UnityEngine.UI.ScrollRect scroll;

    public float FirstPos;

    /// <summary>
    /// List index bound to the first pooled row; Update's boundary checks assume it equals the
    /// content offset divided by 100.
    /// </summary>
    private int indextest = 0;
    /// <summary>
    /// Index of the player in PlayerInfoList; 11 stays in effect only if FriendDataTotal finds no
    /// Player entry.
    /// </summary>
    private int StartIndex = 11;
    private int ItemNum = 4;
    private RectTransform[] SubRecTrans;

    private LeaderboardType leaderboardType;

    private List<FriendItem> SubItem = new List<FriendItem>();
    public List<PlayerInfo> PlayerInfoList = new List<PlayerInfo>();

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

    public void StartView()
    {
        FriendDataTotal();
        transView.localPosition = FirstPosView + new Vector3(0,100 * GetStartIndex(StartIndex),0);
        transView.sizeDelta = new Vector2(transView.sizeDelta.x, PlayerInfoList.Count*100);
        LoadItem();
        indextest = GetStartIndex(StartIndex);
    }

    void Update()
    {

        // Scrolling down: once y passes (indextest+1)*100 the top row is off screen, e.g.
        // indextest 2 and y 310, so it is moved below the last row.
        if (transView.localPosition.y > (indextest + 1) * 100 && indextest < (PlayerInfoList.Count - ItemNum))
        {
            if (SubItem.Count > 0)
            {
                FriendItem temp = SubItem[0];
                FriendItem last = SubItem[SubItem.Count - 1];

                temp.GetComponent<RectTransform>().localPosition = last.GetComponent<RectTransform>().localPosition + new Vector3(0, -100, 0);
                SubItem.RemoveAt(0);
                SubItem.Add(temp);
                indextest++;

                if (indextest == PlayerInfoList.Count - (ItemNum - 2))
                {
                    for (int i = 0; i < SubItem.Count; i++)
                    {
                        if (i > SubItem.Count - 1)
                        {
                            SubItem[i].gameObject.SetActive(false);
                        }
                    }
                }

                // The moved row shows entry ItemNum-1+indextest with a 1-based rank label; e.g.
                // indextest 3 binds entry 6 labelled "7".
                if (indextest > 0 && indextest < (PlayerInfoList.Count - (ItemNum - 1)))
                {
                    temp.gameObject.SetActive(true);
                    temp.SetFriendItem((ItemNum + indextest) + string.Empty, PlayerInfoList[ItemNum - 1 + indextest]);
                }
            }
        }

        // Scrolling up: when y falls below indextest*100, the bottom row moves above the first and
        // is bound to entry indextest, labelled indextest+1.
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
                last.SetFriendItem((indextest + 1) + string.Empty, PlayerInfoList[indextest]);
            }
        }
    }

    /// <summary>
    /// 初始化物体
    /// </summary>
    public void LoadItem()
    {
        // The first call instantiates ItemNum rows from ItemObj; later calls reuse SubItem, which
        // holds exactly ItemNum rows after every load.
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

            // If more than one entry follows the player, rows start at GetStartIndex, at x 260 and
            // y -40-100*row. Otherwise the content offset is raised once, on row 0, and the rows
            // cover the last ItemNum entries.
            if ((PlayerInfoList.Count - StartIndex) > 1)
            {
                itemTrans.localPosition = new Vector3(260, -40 + (-100 * (GetStartIndex(StartIndex) + i)), 0);
            }
            else
            {
                if (i == 0) transView.localPosition = new Vector3(transView.localPosition.x, transView.localPosition.y + 100 * (PlayerInfoList.Count - 2), transView.localPosition.z);
                itemTrans.localPosition = new Vector3(260, -40 + (-100 * (PlayerInfoList.Count - ItemNum + i)), 0);
            }

            FriendItem item = curObj.GetComponent<FriendItem>();

            // Rows past the end of the list are hidden but still bound, with the index wrapped by
            // the modulo.
            if (GetStartIndex(StartIndex) + i >= PlayerInfoList.Count)
            {
                item.gameObject.SetActive(false);
                item.SetFriendItem((GetStartIndex(StartIndex) + i + 1) + string.Empty, PlayerInfoList[(GetStartIndex(StartIndex) + i) % PlayerInfoList.Count]);
            }
            else
            {
                item.gameObject.SetActive(true);
                item.SetFriendItem((GetStartIndex(StartIndex) + i + 1) + string.Empty, PlayerInfoList[GetStartIndex(StartIndex) + i]);
            }

            SubRecTrans[i] = itemTrans;
        }

        // SubItem is rebuilt in top-to-bottom order, which Update relies on when it takes the
        // first and last rows.
        this.SubItem.Clear();
        for (int i = 0; i < SubRecTrans.Length; i++)
        {
            this.SubItem.Add(SubRecTrans[i].GetComponent<FriendItem>());
        }
    }

    /// <summary>
    /// Picks the first index to show so that the player sits in the second row. With ItemNum 4, a
    /// start below 2 gives 0. If the player is the last entry, the result is Count-4. Otherwise it
    /// is start-1; e.g. start 11 gives 10.
    /// </summary>
    public int GetStartIndex(int _start)
    {
        int tempindex = 0;
        if (_start < (ItemNum - 2))
        {
            tempindex = 0;
        }
        else if ((PlayerInfoList.Count - _start) > 0  && (PlayerInfoList.Count - _start) <= (ItemNum-3))
        {
            tempindex = PlayerInfoList.Count - ItemNum;

        }
        else
        {
            tempindex = _start - (ItemNum - 3);
        }
        return tempindex;
    }

    /// <summary>
    /// Leaderboard users are added in their given order, and the index of the last Player entry
    /// becomes StartIndex; invitable friends are appended after them.
    /// </summary>
    public void FriendDataTotal()
    {
        PlayerInfoList.Clear();

        for (int i = 0; i < GetUsersToShow(leaderboardType).Count; i++)
        {
            User info = GetUsersToShow(leaderboardType)[i];

            if (info.UserType == UserType.Player)
            {
                StartIndex = i;
            }

            PlayerInfo temp = new PlayerInfo();
            temp.PlayerUser = info;
            temp.currentType = PlayerTpye.RankFriend;
            PlayerInfoList.Add(temp);
        }

        foreach (FacebookUser user in FacebookManager.InvitableFriends)
        {
            PlayerInfo fb = new PlayerInfo();
            fb.FBUser = user;
            fb.currentType = PlayerTpye.InivteFriend;
            PlayerInfoList.Add(fb);
        }
    }

    /// <summary>
    /// Only the Friends type yields a list; any other type returns null.
    /// </summary>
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
}
