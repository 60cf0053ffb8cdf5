using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunMessagesTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void RunMessage_MadeOnceFromItsPrefab_ShownWhileRunning_HiddenAfterItsTime_PauseHoldsIt_ResetHidesAtOnce()
	{
		RunObstaclesTests.Game();
		InGameMessageController messages = null;
		EngineHost.Build(() =>
		{
			GameObject template = new GameObject("BeatenMessage");
			UITweenPosition tween = new GameObject("Tween").AddComponent<UITweenPosition>();
			tween.transform.SetParent(template.transform, false);
			tween.duration = 0.2f;
			InGameMessageInfo templateInfo = template.AddComponent<InGameMessageInfo>();
			TestScene.Set(templateInfo, "messageTween", tween);
			TestScene.Set(templateInfo, "messageType", InGameMessageType.DailyBonus);
			template.SetActive(false);
			messages = new GameObject("InGameMessageController").AddComponent<InGameMessageController>();
			TestScene.Set(messages, "timeToShowMessage", 0.5f);
			TestScene.Set(messages, "resourceMessage", new List<GUIIngameMessagesResourceLink> { new GUIIngameMessagesResourceLink(template) { messageType = InGameMessageType.DailyBonus } });
		});
		List<InGameMessageType> shown = new List<InGameMessageType>();
		InGameMessageController.OnMessageShown += shown.Add;
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FistLaunch;
		Assert.Null(messages.CreateMessageWithType(InGameMessageType.DailyBonus));
		Profile.Instance.FirstLaunchState = FirstLaunchStates.UserPassedFirstActivity;
		InGameMessageInfo info = messages.CreateMessageWithType(InGameMessageType.DailyBonus);
		Assert.Same(messages.transform, info.transform.parent);
		Assert.Null(messages.CreateMessageWithType(InGameMessageType.DailyBonus));

		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		messages.ShowMessage(info);
		Assert.True(info.IsShown);
		Assert.True(info.MessageTween.gameObject.activeSelf);
		GameStateMachine.Instance.CurrentState = GameState.IsPaused;
		EngineHost.RunFrames(60);
		Assert.True(info.IsShown);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(40);
		Assert.False(info.IsShown);
		Assert.Equal(new List<InGameMessageType> { InGameMessageType.DailyBonus }, shown);

		info = new GameObject("Again").AddComponent<InGameMessageInfo>();
		TestScene.Set(info, "messageTween", new GameObject("Tween").AddComponent<UITweenPosition>());
		TestScene.Set(messages, "<CurrentMessage>k__BackingField", info);
		messages.ShowMessage(info);
		GameStateMachine.Instance.Menu();
		Assert.False(info.IsShown);
		Assert.False(info.MessageTween.gameObject.activeSelf);
		InGameMessageController.OnMessageShown -= shown.Add;
	}
}
