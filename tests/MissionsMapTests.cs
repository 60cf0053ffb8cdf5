using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionsMapTests
{
	[Fact]
	public void Guide_OneStepGuideEndsWhenHidden_FirstGameGuideOnlyBySetFinish_AndIsSaved()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		GuideManager guide = GuideManager.Instance;
		TestScene.Set(guide, "handPrefab", new GameObject("Hand"));
		GameObject screen = new GameObject("MapUI");
		GameObject button = new GameObject("PhotoWall");

		guide.TryShowGuide(guide.FIRST_GAME_GUIDE_ID, screen, button, true, null);
		GameObject hand = button.transform.GetChild(0).gameObject;
		Assert.True(guide.IsPlayGuide());
		guide.TryHideGuide();
		EngineHost.RunFrames(1);
		Assert.True(hand == null);
		Assert.False(guide.IsPlayGuide());
		Assert.False(guide.IsFinish(guide.FIRST_GAME_GUIDE_ID));

		guide.TryShowGuide(guide.HERO_UPGRADE_GUIDE_ID, screen, button, true, null);
		guide.TryHideGuide();
		Assert.True(guide.IsFinish(guide.HERO_UPGRADE_GUIDE_ID));
		Assert.False(guide.IsEndGuide());

		guide.SetFinish(guide.FIRST_GAME_GUIDE_ID);
		EngineHost.Reset();
		Assert.True(GuideManager.Instance.IsEndGuide());
		GuideManager.Instance.TryShowGuide(GuideManager.Instance.FIRST_GAME_GUIDE_ID, screen, button, true, null);
		Assert.False(GuideManager.Instance.IsPlayGuide());
	}

	[Fact]
	public void TutorialHud_MessageOverAShownOneFails_ShownOneHidesAfterItsTime()
	{
		EngineHost.Reset();
		TutorialHudManager hud = new GameObject("TutorialHud").AddComponent<TutorialHudManager>();
		GameObject messageRoot = new GameObject("Message");
		Text text = messageRoot.AddComponent<Text>();
		TestScene.Set(hud, "messageRoot", messageRoot);
		TestScene.Set(hud, "messageText", text);
		List<TutorialMessageEventArgs> shown = new List<TutorialMessageEventArgs>();
		System.Action<TutorialMessageEventArgs> listener = e => shown.Add(e);
		TutorialHudManager.OnMessageShown += listener;
		try
		{
			hud.ShowMessageByTime("hint.dash", 0.5f, 1f);
			hud.ShowMessageByTime("hint.chicken", 0.6f, 1f);
			EngineHost.RunFrames(25);

			Assert.Equal(2, shown.Count);
			Assert.True(shown[0].IsSuccessfullyShown);
			Assert.Equal("hint.chicken", shown[1].Message);
			Assert.False(shown[1].IsSuccessfullyShown);
			Assert.Equal("hint.dash", text.text);
			Assert.True(messageRoot.activeSelf);

			EngineHost.RunFrames(30);
			Assert.False(messageRoot.activeSelf);
		}
		finally
		{
			TutorialHudManager.OnMessageShown -= listener;
		}
	}
}
