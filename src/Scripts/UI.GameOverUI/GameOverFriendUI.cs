/*
 * Builds a ranked friend list from leaderboard scores by instantiating FriendObj under a child
 * content transform. IniteOverFriend must run first to find that content. ShowOverFriendList then
 * destroys the previous items and creates one per user, numbered from 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverFriendUI : BaseUI
{
    [SerializeField]
    private GameOverScrollView friendScrollView;
    public GameObject FriendObj;
    private Transform content;
    private UITweenPosition ThisTweenPos;
    private List<FriendItem> itemData = new List<FriendItem>();
    private LeaderboardType leaderboardType;

    public void IniteOverFriend()
    {
        content = transform.FindChild("FriendList/Viewport/Content");
        gameObject.SetActive(false);
        friendScrollView.StartView();
    }
    public void ShowOverFriendList()
    {
        foreach (var v in itemData)
        {
            Destroy(v.gameObject);
        }
        itemData.Clear();
        List<User> userList = GetUsersToShow(leaderboardType);
        for(int i = 0; i<userList.Count;i++)
        {
            FriendItem itemF = GetFriendItem();
            itemF.IniteFriendItem((i + 1)+"", userList[i], true);
            itemData.Add(itemF);
        }
        Debug.LogError("==========loading=============");
    }

    /// <summary>
    /// Only Friends maps to a list; any other type returns null.
    /// </summary>
    protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
    {
        List<User> Users = null;
        switch (targetLeaderboardType)
        {
            case LeaderboardType.Friends:
                Users = LeaderboardManager.Instance.FriendsScores;
                break;

            default:
                break;
        }
        return Users;
    }

    public FriendItem GetFriendItem()
    {
        FriendItem tf = (Instantiate(FriendObj) as GameObject).GetComponent<FriendItem>();
        // Assigning parent directly keeps the world position. z is then zeroed and the scale reset
        // to one.
        tf.transform.parent = content;
        tf.transform.localPosition = new Vector3(tf.transform.localPosition.x, tf.transform.localPosition.y, 0f);
        tf.transform.localScale = Vector3.one;
        return tf;
    }


    public override void UpdateUI()
    {
    }
}
