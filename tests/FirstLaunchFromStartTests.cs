using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first launch, played from a new install: FirstLaunchUI, the tutorial run and its steps, the result screen, the
// first-game guide on the map and the photo wall, and a second start.
public class FirstLaunchFromStartTests : IDisposable
{
	public void Dispose()
	{
		EngineHost.Quit();
	}

	static void RunUntil(Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i += 5) TestScene.Play("frames 5");
		Assert.True(done());
	}

	// the tutorial HUD's message, as a step shows it
	static string Message()
	{
		GameObject message = Program.Find("UIManager/TutorialHud/Message");
		return message != null ? message.GetComponent<Text>().text : null;
	}

	// a step of the tutorial: its message shows as the runner reaches it, then the player answers
	static void Step(string messageKey, string answer)
	{
		RunUntil(() => Message() == LocalisationManager.Instance.GetTextByKey(messageKey));
		TestScene.Play(answer);
	}

	// the README's first launch: after the frames it gives, the step's message shows and the player answers
	static void Answer(string messageKey, string answer)
	{
		Assert.Equal(LocalisationManager.Instance.GetTextByKey(messageKey), Message());
		TestScene.Play(answer);
	}

	static Transform Hand()
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name.StartsWith("GuideHand")) return t.parent;
		return null;
	}

	static void StartTutorial()
	{
		TestScene.StartNewInstall();
		TestScene.Play("tap GUIFirstLaunchControl/PlayButton");
	}

	[Fact]
	public void FirstLaunch_ATapStartsTheTutorialRun_SwipesAndATapAnswerItsSteps_TheRunEndsInTheResultScreen_TheGuideLeadsToThePhotoWallUpgrade()
	{
		TestScene.StartNewInstall();
		Assert.Equal(UIScreens.FirstLaunchUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(FirstLaunchStates.Started, Profile.Instance.FirstLaunchState);
		Mission tutorialMission = MissionManager.Instance.FirstLaunchNode.GetComponent<Mission>();
		Assert.Same(tutorialMission, MissionManager.Instance.CurrentMission);

		TestScene.Play("tap GUIFirstLaunchControl/PlayButton");
		Assert.Null(Program.Find("UIManager/FirstLaunchUI"));
		Assert.Equal(GameState.IsRunning, GameStateMachine.Instance.CurrentState);
		Assert.True(TutorialManager.Instance.IsActive);
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Null(Program.Find("UIManager/GameUI/Score"));
		Actor actor = Actor.Instance;
		ChunkSpawner floor = GameLayerController.Instance.floorChunkSpawner;
		Assert.Equal(new[] { "FirstLaunch1", "FirstLaunch2", "FirstLaunch3" }, floor.SpawnedChunks.GetRange(0, 3).ConvertAll(c => c.name));
		Chunk first = floor.SpawnedChunks[0];
		float start = first.transform.position.z;

		// played as the README's first launch: its frame counts meet each step's message
		TestScene.Play("frames 121");
		Assert.True(first.transform.position.z < start);
		Assert.NotNull(Program.Find("UIManager/TutorialHud/StrafeLeft"));
		Answer("tutorial.left", "swipe left");
		Assert.Equal(-1, actor.CurrentTrack);
		TestScene.Play("frames 7");
		Answer("tutorial.right", "swipe right");
		Assert.Equal(0, actor.CurrentTrack);
		Assert.True(tutorialMission.IsComplete);
		int jumps = Profile.Instance.ActionsCount;
		TestScene.Play("frames 26");
		Answer("tutorial.jump", "swipe up");
		TestScene.Play("frames 7");
		Answer("tutorial.slide", "swipe down");
		Assert.Equal(jumps + 2, Profile.Instance.ActionsCount);
		TestScene.Play("frames 62");
		Assert.NotNull(Program.Find("UIManager/GameUI/Coins"));
		Answer("tutorial.shoot", "tap UIManager/TouchButton");
		Assert.Contains(LevelComponentObstacle.AllObstacles, o => o is Trap && o.IsDestroyed);
		int frames = 0;
		for (; frames < 600 && TutorialManager.Instance.IsActive; frames += 5) TestScene.Play("frames 5");
		Assert.False(actor.isFullCollided);
		Assert.Equal(FirstLaunchStates.MissionComplete, Profile.Instance.FirstLaunchState);
		Assert.True(Profile.Instance.IsTutorialCompleted);
		Assert.Equal(MissionManager.STARS_PER_NODE, MissionManager.Instance.GetNodeCompletedStars(1));
		Assert.True(TutorialManager.IsStartBonusesGiven);
		Assert.NotNull(Program.Find("UIManager/GameUI/Score"));

		// the run goes on over the chunks that follow the first launch, until a trap ends it
		TestScene.Play("frames " + (600 - frames));
		Assert.Equal(UIScreens.GameOverUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(ObstacleHitType.Trap, actor.DeathHitType);
		Assert.True(FirstLaunchSpawner.IsFirstLaunchFlowCompleted);
		Assert.Equal(FirstLaunchStates.FullyComplete, Profile.Instance.FirstLaunchState);
		Assert.Equal(Program.Find("UIManager/GameOverUI/Offers/Home").transform, Hand());

		TestScene.Play("tap UIManager/GameOverUI/Offers/Home");
		Assert.True(UIManager.Get(UIScreens.MapUI).IsShow);
		TestScene.Play("tap UIManager/NodeRewardPopup/GetButton");
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(Program.Find("UIManager/MapUI/PhotoWallButton").transform, Hand());
		TestScene.Play("tap UIManager/MapUI/PhotoWallButton");
		Assert.Equal(UIScreens.PhotoWallUpgradeUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(Program.Find("UIManager/PhotoWallUpgradeUI/GuideUpgrade").transform, Hand());
		Assert.False(GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID));
		TestScene.Play("tap UIManager/PhotoWallUpgradeUI/GuideUpgrade");
		Assert.True(GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID));
		Assert.Null(Hand());
		TestScene.Play("frames 300");
		TestScene.Play("tap UIManager/NavigationBar/BackButton");
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);

		TestScene.Restart();
		Assert.Equal(UIScreens.MapUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal(FirstLaunchStates.FullyComplete, Profile.Instance.FirstLaunchState);
	}

	[Fact]
	public void SlideStep_ASwipeAsideInsteadOfTheSlideHitsTheSawsAcrossTheTrack()
	{
		StartTutorial();
		Step("tutorial.left", "swipe left");
		Step("tutorial.right", "swipe right");
		Step("tutorial.jump", "swipe up");
		Step("tutorial.slide", "swipe left");
		RunUntil(() => Actor.Instance.isFullCollided, 120);
		Assert.IsType<HighObstacle>(Actor.Instance.lastCollided);
	}

	[Fact]
	public void Pause_HidesTheStepsHint_ResumingShowsItAgain()
	{
		StartTutorial();
		RunUntil(() => Message() != null);
		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		Assert.Equal(GameState.IsPaused, GameStateMachine.Instance.CurrentState);
		Assert.Null(Message());
		Assert.Null(Program.Find("UIManager/TutorialHud/StrafeLeft"));
		TestScene.Play("tap UIManager/TaskPausePopup/DoneButton");
		RunUntil(() => GameStateMachine.Instance.CurrentState == GameState.IsRunning);
		Assert.Equal(LocalisationManager.Instance.GetTextByKey("tutorial.left"), Message());
		Assert.NotNull(Program.Find("UIManager/TutorialHud/StrafeLeft"));
	}

	[Fact]
	public void AMissedStep_TheFatalityWindsTheRunnerBack_TheStepAsksAgain()
	{
		StartTutorial();
		RunUntil(() => Message() != null);
		RunUntil(() => Actor.Instance.isFullCollided);
		Assert.Null(Message());
		RunUntil(() => !Actor.Instance.isFullCollided && Message() == LocalisationManager.Instance.GetTextByKey("tutorial.left"));
		Step("tutorial.left", "swipe left");
		Assert.Equal(-1, Actor.Instance.CurrentTrack);
		Step("tutorial.right", "swipe right");
	}

	[Fact]
	public void LeavingTheTutorialRun_GoesBackToFirstLaunchUI_WithoutTheResultScreen()
	{
		StartTutorial();
		RunUntil(() => Message() != null);
		TestScene.Play("tap UIManager/GameUI/Pause/PauseButton");
		TestScene.Play("tap UIManager/TaskPausePopup/QuitButton");
		TestScene.Play("tap UIManager/ExitToMapPopup/ExitButton");
		Assert.Equal(UIScreens.FirstLaunchUI, UIManager.Instance.CurrentScreen.ID);
		Assert.Null(UIManager.GetByOpen(UIScreens.GameOverUI));
		Assert.Equal(FirstLaunchStates.Started, Profile.Instance.FirstLaunchState);
	}

	[Fact]
	public void Start_TheLoadingOverlayIsGone_TheTutorialRewardIsTheNodeRewardTablesTutorialGemsWithTheDefaultCount()
	{
		TestScene.StartNewInstall();
		Assert.Null(Program.Find("UIManager/LoadFrontUI"));
		NodeReward reward = UnityEngine.Object.FindObjectOfType<TutorialReward>().ActiveReward;
		Assert.IsType<GemsReward>(reward);
		Assert.Equal(10, reward.Amount);
	}
}
