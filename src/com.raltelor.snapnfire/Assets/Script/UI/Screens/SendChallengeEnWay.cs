/*
 * Fills a challenge screen with a leaderboard user's avatar, name, score, rank, progress and send
 * reward, and wires its send and back buttons. Start looks up both buttons by child path, so the
 * prefab must keep those paths. ShowChallengeScreen sets the texts at once, while the avatar is
 * applied later through a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendChallengeUI : BaseUI {

	private GameObject SendChallengeButton;
	private GameObject BackButton;

	public Image UserIconSprite;
    public Text UserName;
    public Text UserTopScore;
    public Text UserPosition;
    public Text UserLevel;
    public Text RewardNum;

    void Start()
	{
		SendChallengeButton = transform.FindChild("ChallengeInfo/SendButton").gameObject;
		BackButton = transform.FindChild("ChallengeTitle/ReturnBtn").gameObject;

		UIEventListener.Get(SendChallengeButton).onClick = SendChallengeMessage;
		UIEventListener.Get(BackButton).onClick = BackMainScreen;
	}

	public void ShowChallengeScreen(LeaderboardUser user)
	{		
		Texture2D texture = null;
		// The avatar may arrive after the texts are set; a null texture leaves the current sprite
		// in place.
		user.LoadAvatar((Texture Texture) =>
	    {
	        if(Texture != null)
	        {
                texture = (Texture2D)Texture;
                // The rect keeps the current sprite's position but takes the new texture's full
                // size, with the pivot centred.
                Rect rect = new Rect(UserIconSprite.sprite.textureRect.position , new Vector2(texture.width, texture.height));
                Sprite avatarSprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
                UserIconSprite.sprite = avatarSprite;
	        }
	    });

        UserName.text = user.Name;
        UserTopScore.text = user.TopScore + string.Empty;

        UserPosition.text = LeaderboardManager.Instance.GetUserPositionFromScoreBoard(user).ToString();
        // Progress reads as reached node over node count, for example 12/40.
        UserLevel.text = user.MaxNode + "/" + MissionManager.Instance.Nodes.Length;
        RewardNum.text = "+" + ChallengeManager.Instance.RewardConfig.sendCoinReward;

	}

	private void SendChallengeMessage(GameObject obj)
	{
        // Both handlers open the map screen with the same argument.
        UIManager.Get(UIScreens.MapUI).Open(true);
    }

	private void BackMainScreen(GameObject obj)
	{
		UIManager.Get(UIScreens.MapUI).Open(true);
	}

	public override void UpdateUI()
	{

	}
}
