using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensPopupsTests
{
	[Fact]
	public void Dialog_OpenedByTheManager_ShowsLocalisedTexts_ClickAnswersOnceAndCloses()
	{
		UIManager manager = TestScene.NewUIManager();
		List<bool> answers = new List<bool>();
		manager.OpenDialogYesNO("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok", "gui.button.no", answers.Add, DialogMood.Dizzy);
		DialogPopup dialog = (DialogPopup)UIManager.GetByOpen(UIScreens.DialogPopup);
		Assert.Same(dialog, manager.CurrentScreen);
		Assert.Equal("Please check your network connection and try again.", dialog.content.text);
		Assert.Equal("Notice", dialog.title.text);
		Assert.Equal("No", dialog.noLabel.text);
		Assert.False(dialog.okBtn.activeSelf);
		Assert.True(dialog.moods[2].activeSelf);
		Assert.False(dialog.moods[0].activeSelf);
		EngineHost.RunFrames(1);

		UIHost.Click(dialog.noBtn);
		UIHost.Click(dialog.yesBtn);
		Assert.Equal(new List<bool> { false }, answers);
		Assert.False(dialog.IsShow);

		manager.OpenDialog("gui.DialogPopup.title.tips", callback: answers.Add);
		Assert.Same(dialog, UIManager.GetByOpen(UIScreens.DialogPopup));
		Assert.True(dialog.IsShow);
		Assert.Equal("Tips", dialog.content.text);
		Assert.True(dialog.okBtn.activeSelf);
		Assert.False(dialog.yesBtn.activeSelf);
		UIHost.Click(dialog.okBtn);
		Assert.Equal(new List<bool> { false, true }, answers);
	}

	[Fact]
	public void NodeBoosterReward_DescribesPlusAmount_CollectAddsToTheBoosterStock()
	{
		TestScene.New();
		GameObject headstart = new GameObject("Headstart");
		headstart.transform.parent = BoosterManager.Instance.transform;
		TestScene.Set(headstart.AddComponent<BoosterShopItem>(), "boosterType", BoosterType.Headstart);
		BoosterReward reward = new BoosterReward { RewardType = BoosterType.Headstart, Amount = 3 };

		Assert.Equal("+ 3Headstart booster", reward.RewardDescription);
		reward.CollectReward();
		reward.CollectReward();
		Assert.Equal(6, BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart).AvailableCount);
	}
}
