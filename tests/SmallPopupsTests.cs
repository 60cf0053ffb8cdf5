using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallPopupsTests
{
	static Text Label(string name)
	{
		return new GameObject(name).AddComponent<Text>();
	}

	[Fact]
	public void Dialog_YesNoAnswersTheCallbackOnce_OkShowsOnlyOk_AndTheMoodFace()
	{
		UIManager manager = TestScene.NewUIManager();
		TestPopup dialog = new GameObject("TestPopup").AddComponent<TestPopup>();
		dialog.title = Label("Title");
		dialog.content = Label("Content");
		dialog.yesLabel = Label("Yes");
		dialog.noLabel = Label("No");
		dialog.okLabel = Label("Ok");
		dialog.okBtn = new GameObject("OkBtn");
		dialog.yesBtn = new GameObject("YesBtn");
		dialog.noBtn = new GameObject("NoBtn");
		dialog.DialogBtn = new GameObject("DialogBtn");
		dialog.moods = new[] { new GameObject("Common"), new GameObject("Happy"), new GameObject("Dizzy") };

		List<bool> answers = new List<bool>();
		dialog.OpenYesNo("Quit the run?", "Quit", "Yes!", "No!", answers.Add, DialogMood.Dizzy);
		Assert.Same(dialog, manager.CurrentScreen);
		Assert.Equal("Quit the run?", dialog.content.text);
		Assert.Equal("Yes!", dialog.yesLabel.text);
		Assert.False(dialog.okBtn.activeSelf);
		Assert.True(dialog.yesBtn.activeSelf && dialog.noBtn.activeSelf);
		Assert.True(dialog.moods[2].activeSelf);
		Assert.False(dialog.moods[0].activeSelf);
		dialog.OnClickNoBtn();
		dialog.OnClickYesBtn();
		Assert.Equal(new List<bool> { false }, answers);
		Assert.False(dialog.IsShow);

		dialog.OpenOK("Saved", "Info", "Fine", answers.Add, DialogMood.Happy);
		Assert.Equal("Fine", dialog.okLabel.text);
		Assert.True(dialog.okBtn.activeSelf);
		Assert.False(dialog.yesBtn.activeSelf || dialog.noBtn.activeSelf);
		Assert.True(dialog.moods[1].activeSelf);
		Assert.False(dialog.moods[2].activeSelf);
		dialog.OnClickYesBtn();
		Assert.Equal(new List<bool> { false, true }, answers);
	}

	[Fact]
	public void NewRigBadge_OnlyTheTeachRigIsNew_UntilSeen()
	{
		TestScene.New();
		NewRigControl rigs = NewRigControl.Instance;
		Assert.True(rigs.IsNewRig(GunID.Teach));
		Assert.False(rigs.IsNewRig(GunID.Shotgun));
		Assert.Equal(GunID.Teach, rigs.GetFirstNewRig());
		rigs.SetNewRig();
		Assert.False(rigs.IsNewRig(GunID.Teach));
		EngineHost.Reset();
		Assert.False(NewRigControl.Instance.IsNewRig(GunID.Teach));
	}

	[Fact]
	public void ScreenRecord_ButtonHiddenWithoutTheSdk_StartedRecordingIsStoppedAndDiscarded()
	{
		TestScene.New();
		ScreenRecordManager record = ScreenRecordManager.Instance;
		Assert.False(record.ShowScreenRecordButton);

		record.CurrentState = RecordState.startRecord;
		record.OverScreenRecord();
		Assert.Equal(RecordState.stopRecord, record.CurrentState);
		Assert.True(record.ShowPlayButton());
		record.IniteScreenRecord();
		Assert.Equal(RecordState.idleRecord, record.CurrentState);
		Assert.False(record.ShowPlayButton());

		record.CurrentState = RecordState.startRecord;
		record.IniteScreenRecord();
		Assert.Equal(RecordState.idleRecord, record.CurrentState);
	}
}
