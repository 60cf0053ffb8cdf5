/*
 * Message inbox popup that builds one list row per entry in LLparseMessageManager.rewardItemData.
 * Type "1" entries become reward rows and type "2" entries become friend rows, each cloned from a
 * template in messageListObject. The list is rebuilt only after the manager raises
 * RewardDatachange, so reopening without new data keeps the existing rows. Rows remove themselves
 * from messageListData when handled, which lets the batch button drain the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessagePopup : BaseUI
{

	/// <summary>
	/// Starts true so the first Open builds the list.
	/// </summary>
	bool isChange = true;
	[SerializeField]
	private Button processButton;
	[SerializeField]
	private Button closeButton;

	public RectTransform content;
	/// <summary>
	/// Row templates: index 0 for reward rows and index 1 for friend rows.
	/// </summary>
	public List<MessageItemBase> messageListObject = new List<MessageItemBase>();
	public List<MessageItemBase> messageListData = new List<MessageItemBase>();
	public List<Friends> friendsData = new List<Friends>();
	public enum ItemType
	{
		Friends,
	}
	public class Friends
	{
		public string name;
		public string message;
		public Texture2D ico;
	}

	void Start()
	{
		processButton.onClick.AddListener(OnBatchProcess);
		closeButton.onClick.AddListener(OnCloseWind);
		LLparseMessageManager.Instance.RewardDatachange += OnChange;
	}
	void OnChange()
	{
		isChange = true;

	}
	void OnCloseWind()
	{
		CloseAndNoOpenPreWind();
	}

	public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		SetItem();
	}

	/// <summary>
	/// Rebuilds only when the data has changed. It clears the list and destroys the old child rows
	/// before creating new ones.
	/// </summary>
	public void SetItem()
	{

		if (!isChange)
			return;
		isChange = false;
		messageListData.Clear();
		foreach (Transform child in content.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var item in LLparseMessageManager.Instance.rewardItemData)
		{
			switch (item.type)
			{
				case "1":
					MessageRewardItem rewardItem = (Instantiate(messageListObject[(int)ItemType.Friends].gameObject)).GetComponent<MessageRewardItem>();
					// After reparenting, the scale is reset to one so each row keeps its template
					// size inside content.
					rewardItem.transform.parent = content;
					rewardItem.transform.localScale = Vector3.one;
					rewardItem.gameObject.SetActive(true);
					rewardItem.nameString = item.content.nick;
					rewardItem.id = item.id;
					rewardItem.FriendIconUrl = item.content.head;
					if (!string.IsNullOrEmpty(item.content.head))
					{
						rewardItem.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;


					}
					else
					{
						rewardItem.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;

					}

					rewardItem.message = LocalisationManager.Instance.GetTextByKey("gui.messagepopup.RewardTitle").Replace("%tag_target%", item.content.nick);
					//获得兰布利  兰布利是否已经买过 没买：红钻区域显示出来
					if (item.awardContent.ContainsKey("2001"))
					{
						if (!SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID.Rambo).IsBought)
						{
							rewardItem.getButton.gameObject.SetActive(true);
							rewardItem.haveGetButton.gameObject.SetActive(false);
							rewardItem.ranboGameObject.SetActive(true);
						}
						else
						{
							rewardItem.ranboGameObject.SetActive(false);
							// An award value of "0" shows haveGetButton instead of getButton.
							rewardItem.getButton.gameObject.SetActive(item.award != "0");
							rewardItem.haveGetButton.gameObject.SetActive(item.award == "0");
						}
					}
					else
					{
						rewardItem.getButton.gameObject.SetActive(item.award != "0");
						rewardItem.haveGetButton.gameObject.SetActive(item.award == "0");
						rewardItem.ranboGameObject.SetActive(false);
					}

					// The award must contain key "1001"; the indexer throws if it is missing.
					rewardItem.awardContent = item.awardContent["1001"].ToString();
					// The gem area is shown only for Chinese.
					if (LocalisationManager.Instance.languageType != LanguageType.Chinese)
					{

						rewardItem.gemGameObject.SetActive(false);
					}
					rewardItem.UpdateData();
					messageListData.Add(rewardItem);
					break;
				case "2":
					//示好数据
					MessageFriendsItem friendsItem = (Instantiate(messageListObject[(int)ItemType.Friends + 1].gameObject)).GetComponent<MessageFriendsItem>();

					friendsItem.transform.parent = content;
					friendsItem.transform.localScale = Vector3.one;

					friendsItem.gameObject.SetActive(true);
					friendsItem.nameString = item.content.nick;
					friendsItem.FriendIconUrl = item.content.head;
					if (!string.IsNullOrEmpty(item.content.head))
					{
						friendsItem.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;

					}
					else
					{
						friendsItem.icoTexture2D = NewFriendManager.Instance.GetDefaultAvatar() as Texture2D;

					}

					friendsItem.message = LocalisationManager.Instance.GetTextByKey("gui.messagepopup.FriendsTitle").Replace("%tag_target%", item.content.nick);
					friendsItem.UpdateData();
					messageListData.Add(friendsItem);
					break;
				default:
					break;
			}

		}
		// Height is 125 per row. For example, 4 rows give a height of 500, with width 0.
		content.sizeDelta = new Vector2(0, messageListData.Count * 125);
	}

	public override void UpdateUI()
	{
	}
	/// <summary>
	/// Handles rows from the end. The loop ends only because each OnItemEvent removes its row from
	/// messageListData through MessageItemBase.
	/// </summary>
	void OnBatchProcess()
	{
		while (messageListData.Count > 0)
		{
			messageListData[messageListData.Count - 1].OnItemEvent();
		}
	}
}
