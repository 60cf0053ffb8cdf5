/*
 * Runs the friends screen around a ListScrollView. Start hides the QQ, WeChat and message buttons
 * and wires the OK and return buttons. It keeps the unread-message badge in sync with
 * LLparseMessageManager, styles the invite button by GameVersionController and picks the
 * description text by language. UpdateUI rebuilds the list and raises ShowFriend; the return
 * button raises OkFriend and then closes.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class FriendUI : BaseUI
{
    /// <summary>
    /// Static hooks for other screens: OkFriend fires on return and ShowFriend after each UpdateUI,
    /// each only when something is assigned.
    /// </summary>
    public static Action OkFriend;
    public static Action ShowFriend;
    [SerializeField]
    private ListScrollView friendScrollView;
    [SerializeField]
    private GameObject messageButton;
    [SerializeField]
    private GameObject redPoint;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private GameObject QQButton;
    [SerializeField]
    private GameObject WXButton;    
    [SerializeField]
    private GameObject returnButton;
    [SerializeField]
    public Color facebookStyle;
    [SerializeField]
    public Color weixinStyle;
    [SerializeField]
    public Image weixinIcon;
    [SerializeField]
    public Image facebookIcon;
    /// <summary>
    /// Index 0 holds the non-Chinese description and index 1 the Chinese one.
    /// </summary>
    [SerializeField]
    public Text[] textDesc;
    [SerializeField]
    public Texture weixinTexture;
    [SerializeField]
    public Texture facebookTexture;
    private Transform content;
    private Button OkButton;
    private LeaderboardType leaderboardType;
    public bool IsOverPopup;
    void Start()
    {
        messageButton.SetActive(false);
        weixinIcon.gameObject.SetActive(false);
        facebookIcon.gameObject.SetActive(false);
        // Both are found by path under this screen, so the prefab must keep these child names.
        content = transform.FindChild("Panel/FriendList/Viewport/Content");
        OkButton = transform.FindChild("Panel/Button").GetComponent<Button>();
        QQButton.gameObject.SetActive(false);
        WXButton.gameObject.SetActive(false);
        // The OK button opens FriendInvitGiftPopup through UIManager.
        UIEventListener.Get(OkButton.gameObject).onClick = CloseFriendUI;
        UIEventListener.Get(returnButton).onClick = ReturnButton;
        
        LLparseMessageManager.Instance.RewardDatachange += OnDataChange;
        // The badge shows only for a positive count, but the label is updated even when the count
        // is 0.
        redPoint.SetActive(LLparseMessageManager.Instance.NewDataCount>0);
        messageText.text = LLparseMessageManager.Instance.NewDataCount.ToString();
        InivteFriendStyle();
        if (LocalisationManager.Instance.languageType == LanguageType.Chinese)
        {
            textDesc[0].gameObject.SetActive(false);
            textDesc[1].gameObject.SetActive(true);
        }             
        else
        {
            textDesc[1].gameObject.SetActive(false);
            textDesc[0].gameObject.SetActive(true);
        }           
    }
    private void OnDataChange()
    {
        redPoint.SetActive(LLparseMessageManager.Instance.NewDataCount > 0);
        messageText.text = LLparseMessageManager.Instance.NewDataCount.ToString();
    }
    /// <summary>
    /// Resets the unread count and the badge before opening MessagePopup.
    /// </summary>
    private void OpenMessagePopup(GameObject go)
    {
        LLparseMessageManager.Instance.NewDataCount = 0;
        redPoint.SetActive(false);
        UIManager.Get(UIScreens.MessagePopup).Open(false);
    }
    /// <summary>
    /// Both branches use the same label key; they differ only in icon and button colour.
    /// </summary>
    private void InivteFriendStyle()
    {
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            weixinIcon.gameObject.SetActive(true);
            OkButton.GetComponent<Image>().color = weixinStyle;
            OkButton.GetComponentInChildren<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.navigationbar.title.inviteOffer");
        }            
        else
        {
            facebookIcon.gameObject.SetActive(true);
            OkButton.GetComponent<Image>().color = facebookStyle;
            OkButton.GetComponentInChildren<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.navigationbar.title.inviteOffer");
        }
    }
    private void ReturnButton(GameObject obj)
    {
        if (OkFriend != null)
            OkFriend();
        CloseAndNoOpenPreWind(true);
    }
    /// <summary>
    /// Clears DlogManager.dlogPauseInfo first, then shares to QQ only if QQ is installed; otherwise
    /// it does nothing else.
    /// </summary>
    private void InivteQQFriend(GameObject obj)
    {
        Debug.LogError("inivteqq 1.0");
        DlogManager.dlogPauseInfo = false;
        if (SkyNet.isInstalledQQ())
        {
            SkyNet.OnQQShare();
        }            
    }
    /// <summary>
    /// Same pattern as the QQ handler, for WeChat.
    /// </summary>
    private void InivteWXFriend(GameObject obj)
    {
        Debug.LogError("inivtewx 1.0");
        DlogManager.dlogPauseInfo = false;
        if (SkyNet.isInstalledWeChat())
        {
            SkyNet.OnWeChatInvite();
        }
    }
    private void CloseFriendUI(GameObject obj)
    {
        UIManager.Get(UIScreens.FriendInvitGiftPopup).Open(false);
    }   

   /// <summary>
   /// Rebuilds the friend list before raising ShowFriend, so listeners see the list already
   /// refreshed.
   /// </summary>
   public override void UpdateUI()
    {
        friendScrollView.IniteStartView();
        if (ShowFriend != null)
            ShowFriend();
    }
}
