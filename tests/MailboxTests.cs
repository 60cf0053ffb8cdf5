using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MailboxTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static T Add<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	[Fact]
	public void Mailbox_EmptyShowsTheNoMessageText_ListsEachMessageWithTitleDateAndReadState_HidesSurplusRows()
	{
		RunObstaclesTests.Game();
		MessageUIPopup popup = null;
		Text noMessage = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("MessageUIPopup");
			go.AddComponent<RectTransform>();
			go.SetActive(false);
			popup = go.AddComponent<MessageUIPopup>();
			popup.ID = UIScreens.MessageUIPopup;
			popup.parentObj = new GameObject("List");
			popup.returnButton = new GameObject("Return");
			popup.textTip = Add<Text>(popup, "Tip");
			popup.messageTime = Add<Text>(popup, "Time");
			noMessage = Add<Text>(popup, "NoMessage");
			TestScene.Set(popup, "noMessageText", noMessage);
			popup.messageItem = Add<Button>(popup, "Item");
			MessageUIItem item = popup.messageItem.gameObject.AddComponent<MessageUIItem>();
			item.MessageTitle = Add<Text>(item, "Title");
			item.messageTo = Add<Text>(item, "To");
			item.messageTime = Add<Text>(item, "Time");
			item.ItemEmail = new GameObject("Email");
			item.ItemEmail.transform.SetParent(item.transform, false);
			item.ItemOpen = new GameObject("Open");
			item.ItemOpen.transform.SetParent(item.transform, false);
		});
		Assert.Empty(LLparseMessageManager.Instance.rewardItemData);
		popup.Open(false);
		EngineHost.RunFrames(1);
		Assert.True(noMessage.gameObject.activeSelf);
		Assert.True(popup.textTip.gameObject.activeSelf);
		Assert.Empty(popup.ItemObj);
		UIHost.Click(popup.returnButton);
		Assert.False(popup.IsShow);

		LLparseMessageManager.Instance.rewardItemData = new List<RewardItem>
		{
			new RewardItem { id = "7", type = "1", startTime = "86400" },
			new RewardItem { id = "8", type = "3", title = "Welcome gift", startTime = "0" },
		};
		LLparseMessageManager.Instance.SaveRewardPointData("8");
		popup.Open(false);
		Assert.False(noMessage.gameObject.activeSelf);
		Assert.False(popup.textTip.gameObject.activeSelf);
		Assert.Equal(2, popup.ItemObj.Count);
		Assert.All(popup.ItemObj, i => Assert.Same(popup.parentObj.transform, i.transform.parent));
		Assert.Equal("Message", popup.ItemObj[0].MessageTitle.text);
		Assert.Equal("1970-1-2", popup.ItemObj[0].messageTime.text);
		Assert.Equal("Send to:To:", popup.ItemObj[0].messageTo.text);
		Assert.True(popup.ItemObj[0].ItemEmail.activeSelf);
		Assert.False(popup.ItemObj[0].IsOpen);
		Assert.Equal("Welcome gift", popup.ItemObj[1].MessageTitle.text);
		Assert.True(popup.ItemObj[1].ItemOpen.activeSelf);
		Assert.False(popup.ItemObj[1].ItemEmail.activeSelf);

		LLparseMessageManager.Instance.rewardItemData.RemoveAt(0);
		popup.Open(false);
		Assert.Equal("Welcome gift", popup.ItemObj[0].MessageTitle.text);
		Assert.False(popup.ItemObj[1].gameObject.activeSelf);
	}
}
