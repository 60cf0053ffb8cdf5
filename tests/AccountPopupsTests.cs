using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountPopupsTests
{
	[Fact]
	public void RedeemCode_OpenClearsTheInput_OkSendsTheCode_UnpaidServerAnswerShowsInvalidCode()
	{
		UIManager manager = TestScene.NewUIManager();
		RedeemCodePopup popup = new GameObject("RedeemCodePopup").AddComponent<RedeemCodePopup>();
		InputField input = new GameObject("Input").AddComponent<InputField>();
		GameObject ok = new GameObject("Ok");
		TestScene.Set(popup, "intputText", input);
		TestScene.Set(popup, "okButton", ok);
		TestScene.Set(popup, "closeButton", new GameObject("Close"));
		input.text = "old";
		popup.Open();
		Assert.Equal(string.Empty, input.text);
		EngineHost.RunFrames(1);

		input.text = "GIFT2020";
		UIHost.Click(ok);
		Assert.False(popup.IsShow);
		DialogPopup dialog = (DialogPopup)UIManager.GetByOpen(UIScreens.DialogPopup);
		Assert.Same(dialog, manager.CurrentScreen);
		Assert.Equal("This code is not valid.", dialog.content.text);
		Assert.Equal("Failed", dialog.title.text);
	}

	[Fact]
	public void ChangeNickname_EmptyOrSameNameAsks_NewNameIsSubmitted_CloseRestoresTheName()
	{
		UIManager manager = TestScene.NewUIManager();
		LLParseManagerOURS.Instance.UserNameChange = "Rambo";
		NameChangePopup popup = new GameObject("NameChangePopup").AddComponent<NameChangePopup>();
		Text name = new GameObject("Name").AddComponent<Text>();
		GameObject change = new GameObject("Change");
		GameObject close = new GameObject("Close");
		TestScene.Set(popup, "textName", name);
		TestScene.Set(popup, "imageHead", new GameObject("Head").AddComponent<RawImage>());
		TestScene.Set(popup, "buttonChangeName", change);
		TestScene.Set(popup, "buttonClose", close);
		popup.Open();
		EngineHost.RunFrames(1);
		Assert.Equal("Rambo", name.text);
		Assert.True(Profile.Instance.HasChangeName);

		UIHost.Click(change);
		DialogPopup dialog = (DialogPopup)UIManager.GetByOpen(UIScreens.DialogPopup);
		Assert.Equal("That is already your name.", dialog.content.text);
		UIHost.Click(dialog.okBtn);
		name.text = "";
		UIHost.Click(change);
		Assert.Equal("The name can't be empty.", dialog.content.text);
		UIHost.Click(dialog.okBtn);

		name.text = "Bear";
		UIHost.Click(close);
		Assert.Equal("Rambo", name.text);
		Assert.False(popup.IsShow);

		popup.Open();
		name.text = "Bear";
		UIHost.Click(change);
		Assert.False(popup.IsShow);
		Assert.Equal("Rambo", LLParseManagerOURS.Instance.UserNameStr);
	}
}
