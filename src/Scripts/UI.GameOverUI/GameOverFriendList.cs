/*
 * Fills a horizontal strip with up to MaxItems friend slots, in one of two content containers
 * chosen by Facebook login state and a platform setting. Slots are pooled in fLists. Its first
 * entry is the template cloned when more are needed, and every slot is hidden before each refill.
 * After filling, the content is shifted and sized from the count of entries, which includes the
 * login entry when the player is not logged in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;

public class GameOverFriendList : MonoBehaviour
{
    [SerializeField]
    private GameObject loginItem;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private RectTransform content1;
    [SerializeField]
    private RectTransform content2;
    [SerializeField]
    private GameObject objFB;
    [SerializeField]
    private GameObject objWX;

    private const int MaxItems = 10;
    public List<GameOverFriendItem> fLists = new List<GameOverFriendItem>();
    private const int itemWidth = 158;
    private const int itemHeight = 165;
    private int activteitem;
    private bool initLogin;

    void Start()
    {
        // GameVersionController picks which of the two social objects is shown; exactly one of
        // them is active.
        objFB.SetActive(!LLParseManagerOURS.Instance.GameVersionController());
        objWX.SetActive(LLParseManagerOURS.Instance.GameVersionController());
    }

    void OnLiginItem(GameObject go)
    {
        UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
    }

    /// <summary>
    /// For example, logged out with 3 players gives activteitem 4, x position 4*158/2 = 316 and
    /// width 158*3 = 474. Logged in with 3 players gives x 237 and width 316.
    /// </summary>
    List<PlayerInfo> Players
    {
        set {
            activteitem = 0;
            Vector2 item = Vector2.zero;
            loginItem.SetActive(true);
            loginItem.SetActive(false);
            if (!FB.IsLoggedIn)
            {
                activteitem++;
                // initLogin stops the click handler from being added again on later refills.
                if (!initLogin)
                {
                    UIEventListener.Get(loginItem).onClick += OnLiginItem;
                    initLogin = true;
                }
                if(!OnLineSetting.instance.IosSettingShow)
                {
                    loginItem.SetActive(false);
                }
            }
            else
            {
                loginItem.SetActive(false);
            }

            foreach(var v in fLists)
            {
                v.IsActive = false;
            }
            scrollRect.content = CurrentContent;
            List<PlayerInfo>playerItem = value;
            for (int i = 0, dataCount = playerItem.Count; i < dataCount && i < MaxItems; ++i)
            {
                this.AddFriendItems(playerItem[i], i);
            }

            CurrentContent.anchoredPosition = new Vector2(activteitem * itemWidth / 2, 0);
            CurrentContent.sizeDelta = new Vector2(itemWidth * (activteitem - 1), itemHeight);
        }
    }

    /// <summary>
    /// Each read activates the chosen container's parent and deactivates the other's. content1 is
    /// used when logged in or when the iOS setting is off.
    /// </summary>
    public RectTransform CurrentContent
    {
        get
        {
            if (FB.IsLoggedIn || !OnLineSetting.instance.IosSettingShow)
            {
                content1.transform.parent.gameObject.SetActive(true);
                content2.transform.parent.gameObject.SetActive(false);
                return content1;
            }
            else
            {
                content2.transform.parent.gameObject.SetActive(true);
                content1.transform.parent.gameObject.SetActive(false);
                return content2;
            }
        }
    }
    /// <summary>
    /// An index past the pool clones fLists[0], so the pool must hold at least one slot. Callers
    /// pass indexes in order, so each appended clone lands at the requested index.
    /// </summary>
    private void AddFriendItems(PlayerInfo playerInfo, int index)
    {
        if (index >= fLists.Count)
        {
            GameObject newFriendItem = GameObject.Instantiate(fLists[0].gameObject) as GameObject;
            GameOverFriendItem fItem = newFriendItem.GetComponent<GameOverFriendItem>();
            fLists.Add(fItem);
        }
        fLists[index].transform.SetParent(CurrentContent);
        fLists[index].transform.localScale = Vector3.one;
        fLists[index].Player = playerInfo;
        fLists[index].IsActive = true;
        activteitem++;
    }

    /// <summary>
    /// Reuses the first hidden slot or else grows the pool. Unlike the Players setter, it does not
    /// move or resize the content.
    /// </summary>
    public void UpdateFriendItem(PlayerInfo player)
    {
        foreach(var v in fLists)
        {
            if (!v.IsActive)
            {
                AddFriendItems(player, fLists.IndexOf(v));
                return;
            }
        }
        AddFriendItems(player, fLists.Count);
    }

    internal void IniteOverFriend()
    {
        Players = NewFriendManager.Instance.GetGameOverFriends(MaxItems);
    }
}
