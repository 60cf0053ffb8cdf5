using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicePopupsTests
{
	static DialogPopup Dialog(UIManager manager)
	{
		DialogPopup dialog = new GameObject("DialogPopup").AddComponent<DialogPopup>();
		dialog.title = new GameObject("Title").AddComponent<Text>();
		dialog.content = new GameObject("Content").AddComponent<Text>();
		dialog.okLabel = new GameObject("Ok").AddComponent<Text>();
		dialog.okBtn = new GameObject("OkBtn");
		dialog.yesBtn = new GameObject("YesBtn");
		dialog.noBtn = new GameObject("NoBtn");
		dialog.moods = new GameObject[0];
		dialog.gameObject.SetActive(false);
		TestScene.Get<Dictionary<UIScreens, BaseUI>>(manager, "opendUIMap")[UIScreens.DialogPopup] = dialog;
		return dialog;
	}

	static InputField Field(string name)
	{
		return new GameObject(name).AddComponent<InputField>();
	}

	[Fact]
	public void PhoneNumber_ShortNumberRefused_ElevenDigitsGoToTheServer_FailureIsShown()
	{
		UIManager manager = TestScene.NewUIManager();
		DialogPopup dialog = Dialog(manager);
		InputPhoneNumberPopup popup = new GameObject("InputPhoneNumberPopup").AddComponent<InputPhoneNumberPopup>();
		InputField input = Field("Number");
		GameObject sure = new GameObject("Sure");
		TestScene.Set(popup, "m_inputField", input);
		TestScene.Set(popup, "m_sureButton", sure);
		EngineHost.RunFrames(1);
		input.text = "old";
		popup.Open();
		Assert.Equal("", input.text);

		UIHost.Type(input, "138 0013 800");
		UIHost.Click(sure);
		Assert.True(dialog.IsShow);
		Assert.Equal("您输入的手机号码不正确，请重新输入!", dialog.content.text);
		dialog.Close();

		UIHost.Type(input, "138 0013 8000");
		UIHost.Click(sure);
		EngineHost.RunFrames(2);
		Assert.True(dialog.IsShow);
		Assert.Equal("提交手机号码失败!", dialog.content.text);
		Assert.True(popup.IsShow);
	}

	[Fact]
	public void Feedback_EmptyFieldsAskForAll_OfflineSendShowsTheNetworkDialog()
	{
		UIManager manager = TestScene.NewUIManager();
		DialogPopup dialog = Dialog(manager);
		FeedbackPopup popup = new GameObject("FeedbackPopup").AddComponent<FeedbackPopup>();
		GameObject send = new GameObject("Send");
		InputField email = Field("Email");
		InputField contact = Field("Contact");
		contact.placeholder = new GameObject("Placeholder").AddComponent<Text>();
		GameObject toast = new GameObject("Toast");
		toast.transform.parent = popup.transform;
		toast.AddComponent<UITweenColor>();
		toast.AddComponent<UITweenPosition>();
		Text toastText = new GameObject("ToastText").AddComponent<Text>();
		toastText.gameObject.AddComponent<UITweenColor>();
		ShowDialog toastDialog = toast.AddComponent<ShowDialog>();
		TestScene.Set(toastDialog, "DialogText", toastText);
		TestScene.Set(popup, "SendButton", send);
		TestScene.Set(popup, "CloseButton", new GameObject("Close"));
		TestScene.Set(popup, "fieldEmail", email);
		TestScene.Set(popup, "fieldContack", contact);
		TestScene.Set(popup, "EmailError", new GameObject("EmailError"));
		TestScene.Set(popup, "DialogObj", toastDialog);
		EngineHost.RunFrames(1);
		popup.Open();

		UIHost.Type(email, "me@example.com");
		UIHost.Click(send);
		Assert.True(toast.activeSelf);
		Assert.Equal("Please fill in all fields.", toastText.text);
		Assert.False(dialog.IsShow);
		EngineHost.RunFrames(40);
		Assert.False(toast.activeSelf);

		UIHost.Type(contact, "The game is great");
		UIHost.Click(send);
		Assert.True(dialog.IsShow);
		Assert.Equal("Please check your network connection and try again.", dialog.content.text);
		Assert.False(toast.activeSelf);
	}

	[Fact]
	public void EnergyRefill_ClosingTheFirstAlertStepsTheState_ThenItCountsRunsToThree()
	{
		UIManager manager = TestScene.NewUIManager();
		EnergyRefillPopup popup = new GameObject("EnergyRefillPopup").AddComponent<EnergyRefillPopup>();
		GameObject close = new GameObject("Close");
		TestScene.Set(popup, "getButton", new GameObject("Get"));
		TestScene.Set(popup, "showVideoButton", new GameObject("Video"));
		TestScene.Set(popup, "closeButton", close);
		EngineHost.RunFrames(1);
		popup.Open();
		UIHost.Click(close);
		Assert.False(popup.IsShow);
		Assert.Equal(EnergyRefillStates.FirstEnergyAlertShowed, EnergyRefillPopup.CurrentState);

		EnergyRefillPopup.CheckEnergyState();
		Assert.Equal(EnergyRefillStates.NotEnoughForPlayFirst, EnergyRefillPopup.CurrentState);
		for (int i = 0; i < 4; i++) EnergyRefillPopup.IncreaseRunsForRefill();
		Assert.Equal(EnergyRefillStates.NotEnoughForPlayFirst, EnergyRefillPopup.CurrentState);
		Assert.Equal(4, EnergyRefillPopup.RunsAfterRefill);
		EnergyRefillPopup.IncreaseRunsForRefill();
		Assert.Equal(EnergyRefillStates.ThreeRuns, EnergyRefillPopup.CurrentState);
		Assert.Equal(0, EnergyRefillPopup.RunsAfterRefill);
		EnergyRefillPopup.IncreaseRunsForRefill();
		Assert.Equal(0, EnergyRefillPopup.RunsAfterRefill);

		EnergyRefillPopup.CheckEnergyState();
		Assert.Equal(EnergyRefillStates.NotEnoughForPlaySecond, EnergyRefillPopup.CurrentState);
		popup.Open();
		UIHost.Click(close);
		Assert.Equal(EnergyRefillStates.FirstEnergyAlertShowed, EnergyRefillPopup.CurrentState);
	}

	[Fact]
	public void HelpAndLiveAbout_CloseButtonsCloseBackToTheScreenBelow_LiveAboutStartsTheBroadcast()
	{
		UIManager manager = TestScene.NewUIManager();
		HelpPopup help = new GameObject("HelpPopup").AddComponent<HelpPopup>();
		help.ID = UIScreens.HelpPopup;
		GameObject helpClose = new GameObject("HelpClose");
		TestScene.Set(help, "buttonClose", helpClose);
		LiveAboutPopup live = new GameObject("LiveAboutPopup").AddComponent<LiveAboutPopup>();
		Button back = new GameObject("Back").AddComponent<Button>();
		TestScene.Set(live, "buttonColse", back.gameObject);
		int started = 0;
		System.Action onStart = () => started++;
		BroadCastManager.BroadCastStartEvent += onStart;
		EngineHost.RunFrames(1);

		help.Open();
		live.Open();
		Assert.Same(live, manager.CurrentScreen);
		UIHost.Click(back);
		BroadCastManager.BroadCastStartEvent -= onStart;
		Assert.Equal(1, started);
		Assert.False(live.IsShow);
		Assert.Same(help, manager.CurrentScreen);

		UIHost.Click(helpClose);
		Assert.False(help.IsShow);
	}

	[Fact]
	public void NickName_RandomButtonPutsTheNameOfARandomRow()
	{
		TestScene.New();
		InputNickNamePopup popup = new GameObject("InputNickNamePopup").AddComponent<InputNickNamePopup>();
		Button random = new GameObject("Random").AddComponent<Button>();
		InputField input = Field("NickName");
		TestScene.Set(popup, "randomButton", random);
		TestScene.Set(popup, "nickNameInput", input);
		TestScene.Set(popup, "nickNameTextAsset", new TextAsset("0,Zero,Brave Fox,x\n1,One,Swift Owl,y\n"));
		EngineHost.RunFrames(1);

		HashSet<string> names = new HashSet<string>();
		for (int i = 0; i < 40; i++)
		{
			UIHost.Click(random);
			names.Add(input.text);
		}
		Assert.Equal(new HashSet<string> { "Brave Fox", "Swift Owl" }, names);
	}
}
