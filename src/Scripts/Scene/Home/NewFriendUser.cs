/*
 * Holds one friend entry's data and loads its avatar once. The resulting texture, whether
 * downloaded or the default, is cached in the private Avatar field, so later calls answer
 * synchronously.
 */
using UnityEngine;
using System;

public class NewFriendUser
{
    //玩家Id
    public string FriendUserId;

    //好友Id
    public string FriendId;

    //玩家名
    public string FriendName;

    //分数
    public int TopScore;

    //玩家头像
    public string FriendIconUrl;

    //解锁节点
    public int AvailableNode;

    //添加标志
    public bool IsAdd;

    //玩家头像
    private Texture2D Avatar;

    public NewFriendUser()
    {
    }

    /// <summary>
    /// The leaderboard default is always replaced by a random sprite texture from the user icon
    /// list. Random.Range with ints excludes the upper bound, so the index stays below the count.
    /// The list must not be empty, since % by a zero count throws.
    /// </summary>
    public Texture GetDefaultAvatar()
    {
        Texture defaultAvatar = LeaderboardManager.Instance.DefaultAvatar;
        //随机头像
        int iconCount = ResourcesSpriteManager.Instance.GetUserIconData().Count;
        int randomIndex = UnityEngine.Random.Range(0, iconCount) % iconCount;
        defaultAvatar = (ResourcesSpriteManager.Instance.GetUserIconData())[randomIndex].texture;
        return defaultAvatar;
    }

    /// <summary>
    /// Gets or sets the current node.
    /// </summary>
    /// <value>The current node.</value>
    public int CurrentNode{
        get;set;
    }

    /// <summary>
    /// 获取玩家头像
    /// </summary>
    /// <param name="resultDelegate"></param>
    public void LoadAvatar(Action<Texture2D> resultDelegate)
    {
        if (Avatar != null)//已经加载过
        {
            resultDelegate(Avatar);
            return;
        }    

        // An empty icon name skips the download. Otherwise the URL is the server URL plus
        // /global/upload/ plus the icon name. A failed download caches the default as well, so it
        // is not retried.
        if(String.IsNullOrEmpty (this.FriendIconUrl))
        {
            Avatar = User.DefaultAvatar;
            resultDelegate(Avatar);
        }
        else{
            LLParseFriendManager.Instance.StartGetTexture(GenericNetworkManager.ServerUrl + "/global/upload/"+this.FriendIconUrl, delegate (Texture2D texture)
            {
                if (texture == null)
                {
                    Avatar = User.DefaultAvatar;
                    resultDelegate(Avatar);
                }
                else
                {
                    Avatar = texture;
                    resultDelegate(Avatar);
                }
            });
        }
    }
}
