/*
 * Lists the friends whose furthest reached node equals a given node, as ranked rows in a scroll
 * view titled with that node number. IniteNeighPopup filters the friends leaderboard and clones
 * one FriendItem per match into the content parent. It grows the scroll area to fit the rows.
 * CloseNeighPopup, reached through the OK button, destroys the rows and sets the height back to
 * its base value.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeighboursPopup : BaseUI 
{
	public RectTransform ScrollTransform;
	public GameObject ItemObj;
	public Transform content;
	public GameObject OKButton;
    public UnityEngine.UI.Text Title;

	LeaderboardType leaderboardType = LeaderboardType.Friends;

	public List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Row ranks are 1-based positions within the filtered list, kept in leaderboard order. The
	/// height grows by 100 per row beyond the first: from the 110 base that CloseNeighPopup sets, 3
	/// matches give 110 + 200 = 310. Scrolling is enabled only when there are more than 5 rows.
	/// </summary>
	public void IniteNeighPopup(int _Node)
	{
		UIEventListener.Get(OKButton).onClick = OkClosePopup;
		List<User> users = new List<User>();

		List<User> targetFriendsScores = GetUsersToShow(leaderboardType);

		for(int i = 0; i < targetFriendsScores.Count; i ++)
		{
			if(targetFriendsScores[i].MaxNode == _Node)
			{
				users.Add(targetFriendsScores[i]);
			}
		}

		for(int i = 0; i < users.Count; i ++)
		{
			FriendItem item = GetFriendItem();
			item.IniteFriendItem((i + 1) + "", users[i], false);
			items.Add(item.gameObject);
		}
		ScrollTransform.sizeDelta = new Vector2(ScrollTransform.sizeDelta.x, ScrollTransform.sizeDelta.y + (users.Count - 1) * 100);
		ScrollTransform.GetComponent<UnityEngine.UI.ScrollRect>().enabled = users.Count > 5;

		Title.text = LocalisationManager.Instance.GetTextByKey("gui.navigationbar.title.levelnumber") + _Node;
	}
	public void CloseNeighPopup()
	{
		for(int i = 0; i < items.Count; i ++)
		{
			Destroy(items[i]);
		}
		ScrollTransform.sizeDelta = new Vector2(ScrollTransform.sizeDelta.x, 110);
	}
	void OkClosePopup(GameObject obj)
	{
		CloseNeighPopup();
		CloseAndNoOpenPreWind(true);
	}

	/// <summary>
	/// Only Friends selects a list; any other type leaves the result null.
	/// </summary>
	protected virtual List<User> GetUsersToShow(LeaderboardType targetLeaderboardType)
	{
		List<User> targetFriendsScores = null;
		switch (targetLeaderboardType)
		{
		case LeaderboardType.Friends:
			targetFriendsScores = LeaderboardManager.Instance.FriendsScores;
			break;
		}

		return targetFriendsScores;
	}
		
	public FriendItem GetFriendItem()
	{
		// Each call creates a new clone, so rows are never reused between openings.
		FriendItem FriendObj = Instantiate(ItemObj).GetComponent<FriendItem>();
		FriendObj.transform.SetParent(content);
		// The z position is zeroed and the scale reset to one after reparenting.
		FriendObj.transform.localPosition = new Vector3(FriendObj.transform.localPosition.x, FriendObj.transform.localPosition.y, 0);
		FriendObj.transform.localScale = Vector3.one;
		FriendObj.HideFacebookLogin();
		return FriendObj;
	}

	void Update () 
	{

	}

    public override void UpdateUI()
    {

    }
}
