using UnityEngine;
using UnityEngine.UI;

// one friend of the node on the pre-run screen (GameStarUI): name, best score and avatar
public class PlayerData : MonoBehaviour
{
	public static bool CanBuyCoinsByAd;

	[SerializeField]
	private Text textName;
	[SerializeField]
	private Text textScore;
	[SerializeField]
	private RawImage imageIcon;

	private PlayerInfo player;

	public PlayerInfo Player
	{
		get { return player; }
		set
		{
			player = value;
			gameObject.SetActive(true);
			textName.text = player.PlayerName;
			textScore.text = player.NewUser.TopScore.ToString();
			player.NewUser.LoadAvatar((Texture2D texture) =>
				{
					if (imageIcon != null)
					{
						imageIcon.texture = texture;
					}
				});
		}
	}
}
