/*
 * Row component that holds serialized references to its rank, name, score and avatar UI, a login
 * item, and the PlayerInfo it represents.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItem : MonoBehaviour
{
    [SerializeField]
    private GameObject FriendItem;
	[SerializeField]
	private Text FriendRank;
	[SerializeField]
	private Text FriendName;
	[SerializeField]
	private Text FriendScore;
	[SerializeField]
	private Image FriendImage;

    [SerializeField]
    private GameObject FBLoginItem;

	public PlayerInfo CurrentPlayerInfo;




	public void SetItemText(string str, string str1)
	{
		

	}


	public void SetItemPlayerInfo(int _rank , PlayerInfo _info)
	{
	}


}
