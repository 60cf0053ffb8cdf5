/*
 * Fills one slot of the game-over friend strip from a PlayerInfo whose currentType picks which
 * user object supplies the name, score and avatar. Setting Player runs Init, which also sets up
 * the FriendInvit widget. The widget's FriendState drives the button: state 0 sends a Facebook
 * invite and moves to 1, and state 2 grants a gem reward and hides the widget. IsActive shows or
 * hides the slot and drops the player when hiding it.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook;

public class GameOverFriendItem : MonoBehaviour
{

    [SerializeField]
    private Button buttonInvit;
    [SerializeField]
    private RawImage imageIcon;
	[SerializeField]
	private Text textName;
	[SerializeField]
    private Text textScore;
    [SerializeField]
    private FriendInvit fInvit;
  
    private bool isActive;
    private byte playetState;
    private PlayerInfo player;

    void Awake()
    {
		textName.gameObject.SetActive (OnLineSetting.instance.PlayyerNameON);
    }
    /// <summary>
    /// Hiding clears player, so a reused slot holds only what the next Player assignment gives it.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
            gameObject.SetActive(isActive);
            if (!isActive)
            {
                player = null;
            }
        }
    }

    void Start()
    {
        buttonInvit.onClick.AddListener(FriendInvit);
    }

   

    void FriendInfo()
    {

    }

    void FriendInvit()
    {
        // Init sets state 0 by default. It sets 1 when an invite is already recorded and 2 for
        // ranked friends with a pending reward. Clicks in state 1 or any other value do nothing.
        switch(fInvit.FriendState){
            case 0:
                if (player.FBUser != null && player.currentType == PlayerTpye.InivteFriend)
                {
                    // The state moves to 1 only when the invite callback reports completion, so a
                    // cancelled invite leaves the slot at 0.
                    player.FBUser.Invite((bool complete) =>
                        {
                            if (complete)
                            {
                                FacebookManager.SendInviteToFriend(player.PlayerName);
                                fInvit.FriendState = 1;
                            }
                        });
                }
                break;
            case 2:
                // In state 2 a press adds 20 gems, removes the name's invite record and hides the
                // widget.
                Profile.Instance.Gems = Profile.Instance.Gems + 20;
                FacebookManager.RemoveInviteToFriend(player.PlayerName);
                fInvit.gameObject.SetActive(false);
                break;
        }
    }

    public PlayerInfo Player
    {
        set {
            player = value;
            Init();
        }
    }

    /// <summary>
    /// The widget starts hidden. FBLogin entries set nothing else, so they keep whatever texts and
    /// avatar the slot showed before.
    /// </summary>
    void Init()
    {
        fInvit.gameObject.SetActive(false);
        buttonInvit.enabled = false;
        buttonInvit.enabled = true;
        switch (player.currentType)
        {
            case PlayerTpye.FBLogin:
                break;
             case PlayerTpye.InivteFriend:
                textName.text = player.FBUser.userName;
                fInvit.gameObject.SetActive(true);
                buttonInvit.enabled = true;
                player.FBUser.LoadProfilePhoto((texture) =>
                {
                    if (texture != null)
                    {
                        imageIcon.texture = texture as Texture2D;
                    }
                });
                fInvit.FriendState = 0;
                // A name already recorded with invite state 1 starts at state 1, where a click
                // does nothing, so it cannot be invited again from here.
                if (FacebookManager.InviteState.ContainsKey(player.FBUser.userName) && FacebookManager.InviteState[player.FBUser.userName] == 1)
                {
                    fInvit.FriendState = 1;
                }
                break;
                case PlayerTpye.RankFriend:
                textName.text = player.PlayerUser.Name;
                textScore.text = player.PlayerUser.TopScore.ToString();
                player.PlayerUser.LoadAvatar((Texture) =>{
                    if (Texture != null)
                    {
                        imageIcon.texture = Texture;
                    }
                });
                // Ranked friends show the widget only when their name's invite state is 2.
                if (FacebookManager.InviteState.ContainsKey(player.PlayerUser.Name) && FacebookManager.InviteState[player.PlayerUser.Name] == 2)
                {
                    fInvit.gameObject.SetActive(true);
                    buttonInvit.enabled = true;
                    fInvit.FriendState = 2;
                }
                break;
                case PlayerTpye.NewFriend:
                textName.text = player.NewUser.FriendName;
                textScore.text = player.NewUser.TopScore.ToString();
                player.NewUser.LoadAvatar((Texture2D Texture) =>
                {
                    if (Texture != null)
                    {
                        imageIcon.texture = Texture;
                    }
                });
                break;
                case PlayerTpye.RecommendFriend:
                textName.text = player.RecommendUser.FriendName;
                textScore.text = player.RecommendUser.TopScore.ToString();
                player.RecommendUser.LoadAvatar((Texture2D Texture) =>
                {
                    if (Texture != null)
                    {
                        imageIcon.texture = Texture;
                    }
                });
                break;
        }
    }
}
