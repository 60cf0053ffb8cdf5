/*
 * Holds a recommended friend's data and falls back to the leaderboard default avatar when no icon
 * is set.
 */
using UnityEngine;

public class RecommendFriend
{
    //好友Id
    public string FriendId;

    //玩家名
    public string FriendName;

    //分数
    public int TopScore;

    //头像
    public Texture FriendIcon;

    public bool IsAdd;

    public RecommendFriend()
    {
    }

    public Texture GetFriendIcon
    {
        get{
            // Unity's bool conversion is false for a null or destroyed texture.
            if(FriendIcon)
            {
                return FriendIcon;
            }
            else{
                return LeaderboardManager.Instance.DefaultAvatar;
            }
        }
    }
}
