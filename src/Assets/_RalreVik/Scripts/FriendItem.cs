/*
 * Drives one row of the friends leaderboard, which shows either a friend's rank entry or a login
 * prompt. Awake caches the row's child widgets and wires their click handlers, so it must run
 * before any fill method. SetFriendItem picks a fill method from the player's type. Ranked
 * friends, invitable users and new friends each get their own layout, and any other type falls
 * back to the login panel. Invite progress is read from and written to the shared
 * FacebookManager.InviteState table, keyed by user name: state 1 shows the "sent" marker and state
 * 2 shows a gem reward button.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;
using Facebook;

public class FriendItem : BaseUI
{
    [SerializeField]
    private GameObject FriendObj;
    [SerializeField]
    private GameObject FBLoginObj;
    [SerializeField]
    private GameObject FbFirstLoginItem;
    [SerializeField]
    private GameObject FbLoginItem;
    [SerializeField]
    private Text LoginExplain;
    [SerializeField]
    private GameObject LoginReward;  
    /// <summary>
    /// Invite button, swapped for SendFriendShow once an invite to this user has gone out.
    /// </summary>
    [SerializeField]
    private GameObject InivteFrendShow;
    [SerializeField]
    private Text InivteRewareText;
    [SerializeField]
    private GameObject SendFriendShow;
    [SerializeField]
    private GameObject GameCenterLogin;
    [SerializeField]
    private Text InivteSend;
    /// <summary>
    /// Reward button shown only when the friend's invite state is 2; clicking it grants gems and
    /// clears that state.
    /// </summary>
    [SerializeField]
    private GameObject GetGems;
    private Text RankNum;
    private RawImage RankIcon;
    private Text RankName;
    private Text RankScore;
    private GameObject RankChallage;
    private GameObject RankChallageBack;
    public string FriendID;
    private GameObject RankInivte;
    public Sprite defaultIcon;
    public Color FreezeColor;
    public Color GreenColor;
    public Color YouColor;
    public Color NameColor;
    public Color TopScoreColor;    
    /// <summary>
    /// Once true it stays true, because nothing in this class sets it back to false, so a reused
    /// row keeps its challenge button disabled.
    /// </summary>
    public bool FreezeButton;
    /// <summary>
    /// Set only for ranked friends, and it is null when the user is not a LeaderboardUser. The
    /// challenge and gem handlers read it.
    /// </summary>
    private LeaderboardUser attachedUser;
    /// <summary>
    /// Set by InivteFriend; InviteFriend uses it when the invite button is clicked.
    /// </summary>
    private FacebookUser invitableUser;

    /// <summary>
    /// Copied onto the invited user once an invite reports completion.
    /// </summary>
    private int zoneUnlockGateID = -1;
    public static event Action OnChallengeScreenWillOpen;
    private string PlayerName;
    /// <summary>
    /// The FindChild paths must match the prefab hierarchy, or GetComponent on a missing child
    /// throws here.
    /// </summary>
    void Awake()
    {
        RankNum = transform.FindChild("Friend/RankNum").GetComponent<Text>();
        RankIcon = transform.FindChild("Friend/RankIconback/RankIcon").GetComponent<RawImage>();
        RankName = transform.FindChild("Friend/RankName").GetComponent<Text>();
        RankScore = transform.FindChild("Friend/RankScore").GetComponent<Text>();
        RankChallageBack = transform.FindChild("Friend/RankChallenge").gameObject;
        RankChallage = transform.FindChild("Friend/RankChallenge/Button").gameObject;
        RankInivte = transform.FindChild("Friend/RankInvite").gameObject;
        // The invite, challenge and gem widgets start hidden, and each fill method turns on only
        // those its row type needs.
        RankInivte.gameObject.SetActive(false);
        UIEventListener.Get(RankChallage).onClick = ChallengeOnClick;
        UIEventListener.Get(InivteFrendShow).onClick = InviteFriend;
        UIEventListener.Get(GetGems).onClick = GetGemsNum;
        UIEventListener.Get(FBLoginObj).onClick = LoginFacebookEvent;
        UIEventListener.Get(FbFirstLoginItem).onClick = LoginFacebookEvent;
        UIEventListener.Get(FbLoginItem).onClick = LoginFacebookEvent;
        // The Game Center button shares the Facebook login handler.
        UIEventListener.Get(GameCenterLogin).onClick = LoginFacebookEvent;
        RankChallageBack.SetActive(false);
        GetGems.gameObject.SetActive(false);
        SetLoginExplain();
    }
    public void HideFacebookLogin() { FriendObj.gameObject.SetActive(true); FBLoginObj.gameObject.SetActive(false);}
    //设置好友列表的item内容
    public void SetFriendItem(string index, PlayerInfo _Player)
    {
        Debug.Log("SetFriendItem _Player = " + _Player.PlayerName);        
        FriendObj.gameObject.SetActive(true);
        FBLoginObj.gameObject.SetActive(false);        
        if (_Player.currentType == PlayerTpye.RankFriend)
        {
            Debug.Log("SetFriendItem PlayerTpye.RankFriend " + _Player.PlayerUser.Name);
            IniteFriendItem(index, _Player.PlayerUser);            
        }
        else if (_Player.currentType == PlayerTpye.InivteFriend)
        {
            Debug.Log("SetFriendItem PlayerTpye.InivteFriend " + _Player.FBUser.userName);
            InivteFriend(index, _Player.FBUser);
        }
        else if (_Player.currentType == PlayerTpye.NewFriend)
        {
            Debug.Log("SetFriendItem PlayerTpye.NewFriend " + _Player.NewUser.FriendName);
            IniteNewFriendItem(index, _Player.NewUser);
        }
        else
        {
            FriendObj.gameObject.SetActive(false);
            FBLoginObj.gameObject.SetActive(true);
        }
    }
    //设置FB登陆界面的显示
    public void SetLoginExplain()
    {
        InivteRewareText.text = "+" + LocalisationManager.Instance.GetTextByKey("gui.InivteReward.Num");
        FbFirstLoginItem.gameObject.SetActive(false);
        FbLoginItem.gameObject.SetActive(true);
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            FbLoginItem.GetComponent<Image>().color = GreenColor;
            // A first-time login (FirstLoginFacebook false) gets the longer message in font 20 and
            // shows the login reward badge.
            if (!Profile.Instance.FirstLoginFacebook())
            {
                string temp = LocalisationManager.Instance.GetTextByKey("gui.popup.loginfacebook.message");
                // This branch uses a fixed label in place of "Facebook"; the rest of the branch
                // mirrors the Facebook one apart from font size and button text.
                temp = temp.Replace("%tag_target%","微信");
                LoginExplain.fontSize = 20;
                LoginExplain.text = temp;
                FbLoginItem.GetComponentInChildren<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.facebookCell.login");
                LoginReward.SetActive(true);
            }
            else
            {
                string temp = LocalisationManager.Instance.GetTextByKey("gui.connect.to.game");
                temp = temp.Replace("%tag_target%", "微信");
                LoginExplain.text = temp;
                LoginExplain.fontSize = 35;
                FbLoginItem.GetComponentInChildren<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.facebookCell.login");
                LoginReward.SetActive(false);
            }    
        }
        else
        {
            FbLoginItem.GetComponent<Image>().color = YouColor;
            if (!Profile.Instance.FirstLoginFacebook())
            {
                string temp = LocalisationManager.Instance.GetTextByKey("gui.popup.loginfacebook.message");
                temp = temp.Replace("%tag_target%", "Facebook");
                LoginExplain.fontSize = 20;
                LoginExplain.text = temp;
                FbLoginItem.GetComponentInChildren<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.facebookCell.login");
                LoginReward.SetActive(true);
            }
            else
            {
                string temp = LocalisationManager.Instance.GetTextByKey("gui.connect.to.game");
                temp = temp.Replace("%tag_target%", "Facebook");
                LoginExplain.fontSize = 25;
                LoginExplain.text = temp;
                FbLoginItem.GetComponentInChildren<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.Facebook.Connect");
                LoginReward.SetActive(false);
            }
        }   
    }  
    /// <summary>
    /// Resets the widgets a reused row may have left on, then fills rank, name and score.
    /// IsOverShow hides the challenge and invite widgets after all other setup.
    /// </summary>
    public void IniteFriendItem(string index,User user,bool IsOverShow=false)
    {
        RankInivte.gameObject.SetActive(false);
	    RankScore.gameObject.SetActive (true);
		GetGems.gameObject.SetActive(false);
        RankNum.color = NameColor;
        RankName.color = NameColor;
        RankScore.color = TopScoreColor;
        RankNum.text = index;       
        RankName.text = user.Name;
        RankScore.text = user.TopScore + "";
        if (user.UserType == UserType.Friend) {
            // The cast assumes every Friend-typed user is a LeaderboardUser; FriendID then holds
            // its Parse username.
            FriendID = ((LeaderboardUser)user).ParseUser.username;
            string temp_name = user.Name;
            // The key is the display name, the same key GetGemsNum later clears.
            if (FacebookManager.InviteState.ContainsKey(temp_name) && FacebookManager.InviteState[temp_name]==2)
            {
                RankInivte.gameObject.SetActive(true);
                InivteFrendShow.gameObject.SetActive(false);
                SendFriendShow.gameObject.SetActive(false);
                GetGems.gameObject.SetActive(true);
                GetGems.GetComponentInChildren<Text>().text = "+" + LocalisationManager.Instance.GetTextByKey("gui.InivteReward.Num");
            }               
        } else if (user.UserType == UserType.Player) {
            RectTransform item_rt = GetComponentInParent<RectTransform> ();
            RankNum.color = YouColor;
            RankName.color = YouColor;
            RankScore.color = YouColor;
            // For the local player the score comes from the profile high score rather than the
            // leaderboard value, so it reflects the local best.
            RankScore.text = Profile.Instance.HighScore.ToString();
        }
        // An empty FriendID means no friend data was loaded, so the challenge button is frozen for
        // this row.
        if (FriendID.Equals(string.Empty)) {
            //登陆失败没有数据的时候，进行判断是否禁止点击挑战按钮
            FreezeChallengeButton();
        }
        if (IsOverShow)
        {
            RankChallageBack.gameObject.SetActive(false);
            RankInivte.gameObject.SetActive(false);
        } 
        // texture stays null when no avatar loads, so ShowFriendIcon clears any icon left from the
        // row's previous use.
        Texture texture = null;
        attachedUser = user as LeaderboardUser;
        user.LoadAvatar((Texture Texture) =>
        {
            if (Texture != null)
                texture = Texture;
            ShowFriendIcon(texture);
        });       
    }
    /// <summary>
    /// A lighter fill than IniteFriendItem. It does not set FriendID, attachedUser or the challenge
    /// state, and it passes the loaded avatar through even if null.
    /// </summary>
    public void IniteNewFriendItem(string index,NewFriendUser user) 
    {
        RankInivte.gameObject.SetActive(false);
        RankScore.gameObject.SetActive(true);
        GetGems.gameObject.SetActive(false);
        RankNum.color = NameColor;
        RankName.color = NameColor;
        RankScore.color = TopScoreColor;
        RankNum.text = index;
        RankName.text = user.FriendName;
        RankScore.text = user.TopScore + "";
        user.LoadAvatar((Texture2D Texture) =>
        {
            ShowFriendIcon(Texture);
        });            
    }
    /// <summary>
    /// Hides the button first, so the reward can only be collected once per showing. It then
    /// removes the invite entry by attachedUser.Name and adds 20 gems to the profile.
    /// </summary>
    private void GetGemsNum(GameObject obj)
    {
        Debug.Log("GetGemsNum");
        GetGems.gameObject.SetActive(false);
        FacebookManager.RemoveInviteToFriend(attachedUser.Name);
        Profile.Instance.Gems += 20;
    }
    public void ShowFriendIcon(Texture _rankIcon)
    {
        RankIcon.texture = _rankIcon;
    }
    /// <summary>
    /// Invitable users have no score or challenge, so those widgets are hidden and the invite
    /// widget is shown. PlayerName keeps the Facebook user name.
    /// </summary>
    public void InivteFriend(string _rankNam, FacebookUser _fbUser)
    {
        RankNum.color = NameColor;
        RankName.color = NameColor;
        RankNum.text = _rankNam;
        RankName.text = _fbUser.userName;
        RankChallageBack.gameObject.SetActive(false);
        RankScore.gameObject.SetActive(false);
        RankInivte.gameObject.SetActive(true);
        invitableUser = _fbUser;
        SendFriendShow.gameObject.SetActive(false);
        InivteFrendShow.gameObject.SetActive(true);
        GetGems.gameObject.SetActive(false);
        PlayerName = _fbUser.userName;
        // State 1 means an invite was already sent, so the "sent" marker replaces the invite
        // button.
        if (FacebookManager.InviteState.ContainsKey(_fbUser.userName) && FacebookManager.InviteState[_fbUser.userName]==1)
        {
            InivteFrendShow.gameObject.SetActive(false);
            SendFriendShow.gameObject.SetActive(true);
        }
        Texture2D textureSprite = null;
        _fbUser.LoadProfilePhoto((Texture texture) =>
        {
            // Unlike IniteFriendItem, a failed photo load leaves the previous icon in place.
            if (texture != null)
            {
                textureSprite = (Texture2D)texture;
                ShowFriendIcon(textureSprite);
            }
        });     
    }
    /// <summary>
    /// Tints the challenge background and disables the Button component; ChallengeOnClick also
    /// checks FreezeButton, because it listens through UIEventListener rather than the Button.
    /// </summary>
    private void FreezeChallengeButton()
    {
        FreezeButton = true;
        RankChallageBack.GetComponent<Image>().color = FreezeColor;
        RankChallage.GetComponent<Button>().enabled = false;
    }
    /// <summary>
    /// Opens the challenge screen before passing it the friend, closes the map, then shows that
    /// friend's outfit and resets the game layer.
    /// </summary>
    private void ChallengeOnClick(GameObject obj)
    {
        if(FreezeButton)
            return;
        SendChallengeUI c = UIManager.Get(UIScreens.SendChallengeUI) as SendChallengeUI;
        c.Open(true);      
        c.ShowChallengeScreen(attachedUser);
        UIManager.Get(UIScreens.MapUI).CloseAndNoOpenPreWind(true);
        // Freezing after opening stops a second tap from opening the screen again.
        FreezeChallengeButton();
        SingletonMonoBehaviour<GunViewController>.Instance.ShowWeaponOutfits(attachedUser.Outfit,true);
        SingletonMonoBehaviour<GameLayerController>.Instance.Reset();
    }

    /// <summary>
    /// Marks the invite as sent only when the callback reports completion; on failure the invite
    /// button stays visible.
    /// </summary>
    private void InviteFriend(GameObject obj)
    {
        invitableUser.Invite(complete =>
        {
            if (complete)
            {
                invitableUser.zoneUnlockGateID = zoneUnlockGateID;
                SendFriendShow.gameObject.SetActive(true);
                InivteFrendShow.gameObject.SetActive(false);
                // Records the invite in the shared state table, which InivteFriend reads to show
                // the "sent" marker on later fills.
                FacebookManager.SendInviteToFriend(invitableUser.userName);
            }

        });
    }
    private void LoginFacebookEvent(GameObject obj)
    {
    }

    public override void UpdateUI()
    {

    }

}
