/*
 * One row of a leaderboard or invite list, reused from a pool and set up by one of two Initialize
 * overloads: a scored User row with rank, score and a challenge button, or a Facebook friend row
 * with an invite button. SetEntrySize must run first, because both overloads hand the stored rect
 * to the layouter. Click handlers are wired once in Start and read whatever user fields the last
 * Initialize left, so each overload clears the field that the other row type's handler uses.
 */
using System;
using UnityEngine;

public class GUILeaderboardEntry : MonoBehaviour
{
    /// <summary>
    /// Added to every cell height in SetEntrySize: a CellHeight of 80 is stored as 81.
    /// </summary>
    public static int CELL_SIZE_ADDITION_TO_PREVENT_SUBPIXEL_RENDER_ERROR = 1;

    #region variables
    public tk2dTextMesh number;

    public tk2dTextMesh userName;
    public tk2dTextMesh score;
    public GUIUserAvatar avatar;

    public tk2dBaseSprite background;
    public tk2dBaseSprite challengeButtonBgd;
    public tk2dBaseSprite challengeButtonSword;
    public tk2dBaseSprite inviteButtonBgd;
    public tk2dTextMesh inviteButtonLabel;

    public GUILayouter layouter;
    public tk2dUIItem challengeButton;
    public tk2dUIItem inviteBtn;

    public GameObject challengeButtonShadow;

    public Color disabledBgdColor;
    public Color disabledTextColor;
    public Color activeChallengeColor;
    public Color userColor;
    public Color scoreDefaultColor;

    [SerializeField] private GUILayoutCell rightControlCell;

    private Rect entrySize;
    private LeaderboardUser attachedUser;
    private User userObj;
    private FacebookUser invitableUser;
    private bool isPlayerCell;
    private int zoneUnlockGateID = -1;
    /// <summary>
    /// Set once the invite button's initial colours and label have been captured, so later reuse
    /// restores those values rather than a previous row's "Sent" state.
    /// </summary>
    private bool inviteDefaultsStored;
    private Color defaultInviteBgdColor;
    private Color defaultInviteLabelColor;
    private string defaultInviteLabelText;
    #endregion

    #region properties
    public bool IsPlayerCell
    {
        get
        {
            return this.isPlayerCell;
        }
    }
    #endregion

    #region methods
    #region MonoBehaviour impl
    void Start()
    {
        // Start runs once per component, so pooled reuse does not add duplicate handlers.
        challengeButton.OnClick += OpenChallengeScreen;
        inviteBtn.OnClick += SendInvite;
    }
    #endregion

    /// <summary>
    /// Hide callback: once the popup has closed, it reopens the challenge screen for attachedUser
    /// with the flag false.
    /// </summary>
    private void ClosePopup(GUIControl control)
    {
        GUIChallengeScreenControl.ShowScreenWithUser(attachedUser, false);
    }

    private void OpenChallengeScreen()
    {
        // Inside a GUIScreen the challenge screen opens at once, flagged true only on the GameOver
        // screen; inside a shown popup it opens again after the popup hides, through ClosePopup.
        GUIScreen screen = this.gameObject.GetComponentInParent<GUIScreen>();

        if (screen != null)
        {
            GUIChallengeScreenControl.ShowScreenWithUser(attachedUser, screen.ScreenID == UIScreenIDEnum.GameOver);
        }

        GUIPopup popup = this.gameObject.GetComponentInParent<GUIPopup>();
        if (popup != null && popup.IsShown)
            popup.Hide(ClosePopup);
    }

    private void SendInvite()
    {
        // Only a completed invite changes state. The friend gets this row's gate ID, the button
        // greys out with "Sent" and the friend joins InvitedFriends, which later rows and the
        // invite popup's count read.
        invitableUser.Invite(delegate(bool complete)
        {
            if (complete)
            {
                this.invitableUser.zoneUnlockGateID = this.zoneUnlockGateID;
                inviteButtonBgd.color = disabledBgdColor;
                inviteButtonLabel.color = disabledTextColor;

                inviteButtonLabel.text = "Sent";

                FacebookManager.AddInvitedFriend(this.invitableUser);
            }
        });
    }

    private string GetValueToShow(User user, LeaderboardType leaderboardType)
    {
        // Only Friends shows a value, the top score; other types get an empty string.
        switch (leaderboardType)
        {
            case LeaderboardType.Friends:
                return user.TopScore.ToString();
        }

        return string.Empty;
    }

    public void SetEntrySize(Rect r)
    {
        r.height += CELL_SIZE_ADDITION_TO_PREVENT_SUBPIXEL_RENDER_ERROR;
        entrySize = r;
    }

    public void Initialize(User user, int index, LeaderboardType targetLeaderboardType)
    {
        userObj = user;
        
        score.text = GetValueToShow(userObj, targetLeaderboardType);
        score.color = scoreDefaultColor;
        score.gameObject.SetActive(true);
        invitableUser = null;

        // The right cell is 84 plus the score mesh width, halved on retina: a 60-wide score gives
        // 144, or 114 on retina.
        rightControlCell.SizeValue = 84 + (score.CurrentMeshBounds.size.x * (tk2dSystem.IsRetina ? 0.5f : 1));
        layouter.OccupiedPixels = entrySize;

        number.text = index.ToString();
        userName.text = userObj.Name;
        // The default avatar is set first, so a slow or null load leaves the placeholder rather
        // than a stale picture; the callback applies only non-null textures.
        if (avatar != null)
        {
            avatar.SetDefaultAvatar();
        }
        userObj.LoadAvatar(delegate(Texture texture)
            {
                if (avatar != null && texture != null)
                {
                    avatar.UpdateAvatarTexture(texture);
                }
            });

        background.color = Color.white;

        number.color = disabledTextColor;
        userName.color = disabledTextColor;
        challengeButton.gameObject.SetActive(true);

        isPlayerCell = userObj.UserType == UserType.Player;

        if (isPlayerCell)
        {
            background.color = Color.white;

            number.color = userColor;
            userName.color = userColor;
            score.color = userColor;

            challengeButtonBgd.color = disabledBgdColor;

            challengeButtonShadow.SetActive(false);
            challengeButton.enabled = false;
            inviteBtn.gameObject.SetActive(false);
        }
        else if (userObj.UserType == UserType.AI)
        {
            challengeButtonBgd.color = disabledBgdColor;

            challengeButtonShadow.SetActive(false);
            challengeButton.enabled = false;
            inviteBtn.gameObject.SetActive(false);
        }
        else
        {
            // Other users are cast to LeaderboardUser and looked up by their ParseUser ObjectId; a
            // pending challenge greys the button, hides its shadow and disables it.
            bool challengeUserAlreadySent = ChallengeManager.ChallengeSentToUsers.ContainsKey((userObj as LeaderboardUser).ParseUser.ObjectId);

            challengeButtonBgd.color = challengeUserAlreadySent ? disabledBgdColor : activeChallengeColor;
            inviteBtn.gameObject.SetActive(false);

            challengeButtonShadow.SetActive(!challengeUserAlreadySent);
            challengeButton.enabled = !challengeUserAlreadySent;
        }

        // Null when the user is not a LeaderboardUser; OpenChallengeScreen passes this value on.
        attachedUser = userObj as LeaderboardUser;
    }

    public void Initialize(FacebookUser facebookUser, int unlockGateID = -1)
    {
        // Stays -1 when no gate is passed, as in GUILeaderboardControl's call.
        this.zoneUnlockGateID = unlockGateID;

        // Fixed right cell width for the invite button, replacing the score-based width.
        rightControlCell.SizeValue = 170;
        layouter.OccupiedPixels = entrySize;

        number.text = string.Empty;
        userName.text = facebookUser.userName;

        score.gameObject.SetActive(false);
        challengeButton.gameObject.SetActive(false);
        inviteBtn.gameObject.SetActive(true);

        background.color = Color.white;

        number.color = disabledTextColor;
        userName.color = disabledTextColor;

        layouter.UpdateLayout();

        this.invitableUser = facebookUser;

        if (!inviteDefaultsStored)
        {
            defaultInviteBgdColor = inviteButtonBgd.color;
            defaultInviteLabelColor = inviteButtonLabel.color;
            defaultInviteLabelText = inviteButtonLabel.text;
            inviteDefaultsStored = true;
        }
        inviteButtonBgd.color = defaultInviteBgdColor;
        inviteButtonLabel.color = defaultInviteLabelColor;
        inviteButtonLabel.text = defaultInviteLabelText;

        // Already-invited friends are matched by userName and shown greyed with "Sent".
        if (FacebookManager.InvitedFriends.Exists(delegate(FacebookUser t)
            {
                return t.userName.Equals(facebookUser.userName);
            }))
        {
            inviteButtonBgd.color = disabledBgdColor;
            inviteButtonLabel.color = disabledTextColor;

            inviteButtonLabel.text = "Sent";
        }

        // Cleared so a reused row keeps no challenge target from its previous use.
        attachedUser = null;
    }
    #endregion
}
