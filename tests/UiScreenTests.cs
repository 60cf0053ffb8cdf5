using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiScreenTests
{
	[Fact]
	public void FlashPopup_OpensOverTheScreen_ClosesItselfWhenTheFlashEnds_PreviousScreenIsCurrentAgain()
	{
		UIManager manager = TestScene.NewUIManager();
		HelpPopup help = new GameObject("HelpPopup").AddComponent<HelpPopup>();
		help.ID = UIScreens.HelpPopup;
		TestScene.Set(help, "buttonClose", new GameObject("Close"));
		GameObject flashObject = new GameObject("TakePictureEffectPopup");
		TakePictureEffectPopup flash = flashObject.AddComponent<TakePictureEffectPopup>();
		TweenAlpha alpha = flashObject.AddComponent<TweenAlpha>();
		alpha.duration = 0.5f;
		alpha.enabled = false;
		TestScene.Set(flash, "AlphaTween", alpha);

		help.Open();
		flash.Open();
		Assert.Same(flash, manager.CurrentScreen);
		Assert.True(flash.IsShow);
		Assert.Equal(new List<UIScreens> { UIScreens.HelpPopup }, manager.screens);

		EngineHost.RunFrames(10);
		Assert.True(flash.IsShow);
		EngineHost.RunFrames(10);
		Assert.False(flash.IsShow);
		Assert.Same(help, manager.CurrentScreen);
		Assert.Empty(UIManager.mPreWindowStack);
	}

	[Fact]
	public void Toast_ShowsTheTextOverTheParent_ThenGoesBackHiddenAfterItsTime()
	{
		TestScene.New();
		GameObject panel = new GameObject("Panel");
		GameObject holder = new GameObject("Holder");
		holder.transform.parent = panel.transform;
		GameObject toastObject = new GameObject("Toast");
		toastObject.transform.parent = holder.transform;
		toastObject.AddComponent<Image>();
		toastObject.AddComponent<UITweenColor>();
		toastObject.AddComponent<UITweenPosition>();
		Text text = new GameObject("Text").AddComponent<Text>();
		text.gameObject.AddComponent<UITweenColor>();
		text.transform.parent = toastObject.transform;
		ShowDialog toast = null;
		EngineHost.Build(() =>
		{
			toast = toastObject.AddComponent<ShowDialog>();
			TestScene.Set(toast, "DialogText", text);
		});
		EngineHost.RunFrames(1);
		Assert.False(toastObject.activeSelf);

		toast.Show(1);
		Assert.Equal("Failed", text.text);
		Assert.Same(panel.transform, toastObject.transform.parent);
		Assert.True(toastObject.activeSelf);
		EngineHost.RunFrames(30);
		Assert.True(toastObject.activeSelf);
		EngineHost.RunFrames(10);
		Assert.False(toastObject.activeSelf);
		Assert.Same(holder.transform, toastObject.transform.parent);
	}
}
