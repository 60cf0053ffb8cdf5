/*
 * Shows a leaderboard popup. Open requests ranks from LLParseManagerOURS and rebuilds the scroll
 * view, which calls SetRankItem for each row; rows past the data are hidden. The local user's list
 * row and the separate self row show the local name with the current outfit id as avatar key. The
 * self row also shows the profile's high score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

//排行榜数据
public class RankData
{
    public string nick;	//昵称

    public int score;	//分数

    public string head;	//头像

    public int rank;	//排名

    public string userId;	//userId
}

public class RankItem : MonoBehaviour
{
    [SerializeField]
    private Text textName;

    [SerializeField]
    private Text textScore;

    [SerializeField]
    private Text textRank;

    [SerializeField]
    private Image imageHead;

    /// <summary>
    /// Writes the rank, the name in the given color and the score. The avatar is looked up among
    /// avatar sprites by the head string, and the previous sprite stays when the image or sprite is
    /// null.
    /// </summary>
    internal void SetData(int rankindex, RankData rData, Color color, bool isSelf = false)
    {
        textRank.text = rankindex.ToString();
        textName.color = color;
        textName.text = rData.nick;
        textScore.text = rData.score.ToString();

        String path = isSelf ? LLParseManagerOURS.Instance.Headimgurl : GenericNetworkManager.ServerUrl + "/global/upload/" + rData.head;

        Sprite sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Avatar, rData.head);

        if (null != imageHead && null != sprite)
        {
            imageHead.sprite = sprite;
        }
    }
}


//--------------排行榜--------------------
public class RankPopup : BaseUI
{
    [SerializeField]
    private GameObject buttonClose;

    [SerializeField]
    public ListItemScrollView scrollView;

    [SerializeField]
    private Color colorSelf;
    [SerializeField]
    private Color colorOther;
    [SerializeField]
    private Text textName;

    [SerializeField]
    private RankItem m_selfRank;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(buttonClose).onClick = OnClosePopup;
        scrollView.callBack = SetRankItem;
        // The message starts visible only when there is no internet reachability.
        textName.gameObject.SetActive(Application.internetReachability == NetworkReachability.NotReachable);
    }

    /// <summary>
    /// rankindex is the zero-based row, shown as rankindex + 1; dataIndex selects the list entry.
    /// </summary>
    private void SetRankItem(int rankindex, int dataIndex, GameObject target)
    {
        if (LLParseManagerOURS.Instance.RankDatas != null && dataIndex < LLParseManagerOURS.Instance.RankDatas.Count)
        {
            target.SetActive(true);
            RankItem ri = target.GetComponent<RankItem>();

            RankData rD = LLParseManagerOURS.Instance.RankDatas[dataIndex];
            // For the local user, the shared RankData entry is overwritten with the local name and
            // the outfit id, which RankItem uses as the sprite key.
            if (rD.userId == LLParseManagerOURS.Instance.userid)
            {
                rD.nick = LLParseManagerOURS.Instance.UserNameStr;
                rD.head = OutfitViewController.Instance.CurrentOutfitID.ToString();

                ri.SetData(rankindex + 1, rD, colorSelf, true);
            }
            else
            {
                ri.SetData(rankindex + 1, rD, colorOther);
            }
        }
        else
        {
            target.SetActive(false);
        }
    }

    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        // Shown until CheckState decides from the data.
        textName.gameObject.SetActive(true);

        LLParseManagerOURS.Instance.SendRank(0, 0);

        CheckState();
    }
    public void CheckState()
    {
        scrollView.IniteStartView();
        // Visible only when the rank list is empty.
        textName.gameObject.SetActive(LLParseManagerOURS.Instance.RankDatas.Count == 0);

        UpdateSelfRank();
    }

    private void OnClosePopup(GameObject go)
    {
        CloseAndNoOpenPreWind(true);
    }

    public override void UpdateUI()
    {
    }

    private void UpdateSelfRank()
    {
        RankData rData = LLParseManagerOURS.Instance.SelfRankData;
        rData.nick = LLParseManagerOURS.Instance.UserNameStr;
        rData.head = OutfitViewController.Instance.CurrentOutfitID.ToString();
        // Overwrites the stored self entry with local values before display.
        rData.score = Profile.Instance.HighScore;

        if (null != m_selfRank)
        {
            // The self row uses its stored rank as it is, without adding one, and a fixed gray of
            // 81/255 on each channel.
            m_selfRank.SetData(rData.rank, rData, new Color(81f / 255f, 81f / 255f, 81f / 255f));
        }
    }
}
