using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialRunTests
{
	static TutorialHudManager Hud(out GameObject jumpHint, out GameObject messageRoot)
	{
		TutorialHudManager hud = new GameObject("TutorialHud").AddComponent<TutorialHudManager>();
		jumpHint = new GameObject("JumpHint");
		jumpHint.SetActive(false);
		messageRoot = new GameObject("Message");
		messageRoot.AddComponent<Text>();
		TestScene.Set(hud, "hintObjects", new List<GameObject> { jumpHint });
		TestScene.Set(hud, "hintTypes", new List<TutorialHintType> { TutorialHintType.Jump });
		TestScene.Set(hud, "messageRoot", messageRoot);
		TestScene.Set(hud, "messageText", messageRoot.GetComponent<Text>());
		return hud;
	}

	[Fact]
	public void TutorialZone_OpensWithItsHintAtTheRunner_ClosesPastItsLength_FinalOneCompletesTheTutorial()
	{
		TestScene.New();
		TestScene.NoTaskMissions();
		TutorialLocomotionAction zone = null;
		GameObject jumpHint = null, message = null;
		EngineHost.Build(() =>
		{
			Hud(out jumpHint, out message);
			zone = new GameObject("JumpZone").AddComponent<TutorialLocomotionAction>();
			zone.transform.position = new Vector3(0f, 0f, 3f);
			TestScene.Set(zone, "hintType", TutorialHintType.Jump);
			TestScene.Set(zone, "distance", 5f);
			TestScene.Set(zone, "isFinal", true);
			TestScene.Set(zone, "hintMessage", "tutorial.jump");
		});
		List<string> told = new List<string>();
		System.Action<TutorialLocomotionAction> activated = a => told.Add("activated " + a.name);
		System.Action completed = () => told.Add("completed");
		TutorialLocomotionAction.OnActivated += activated;
		TutorialLocomotionAction.OnTutorialCompleted += completed;
		try
		{
			EngineHost.RunFrames(2);
			Assert.False(jumpHint.activeSelf);
			Assert.Empty(told);

			zone.transform.position = new Vector3(0f, 0f, -1f);
			EngineHost.RunFrames(1);
			Assert.True(jumpHint.activeSelf);
			Assert.True(message.activeSelf);
			Assert.Equal("tutorial.jump", message.GetComponent<Text>().text);
			Assert.True(zone.IsWaitingToShowHintAgain);
			Assert.Equal(new[] { "activated JumpZone" }, told);

			zone.transform.position = new Vector3(0f, 0f, -4.5f);
			EngineHost.RunFrames(1);
			Assert.True(jumpHint.activeSelf);

			zone.transform.position = new Vector3(0f, 0f, -5f);
			EngineHost.RunFrames(2);
			Assert.False(jumpHint.activeSelf);
			Assert.False(message.activeSelf);
			Assert.Equal(new[] { "activated JumpZone", "completed" }, told);
		}
		finally
		{
			TutorialLocomotionAction.OnActivated -= activated;
			TutorialLocomotionAction.OnTutorialCompleted -= completed;
		}
	}
}
