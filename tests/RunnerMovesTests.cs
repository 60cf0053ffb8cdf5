using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerMovesTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static void Swipe(string touchEvent)
	{
		((Action<TouchInfo>)typeof(TouchManager).GetField("TouchBeganEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))(new TouchInfo(Vector2.zero));
		((Action)typeof(TouchManager).GetField(touchEvent, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	[Fact]
	public void Runner_AHalfHitCallsTheBotForFiveSeconds_ASecondHitMeanwhileKillsHim_AStrafeTouchNeverCounts()
	{
		Actor actor = RunObstaclesTests.Game();
		int halfHits = 0;
		Action halfHit = () => halfHits++;
		Actor.HalfHitEvent += halfHit;
		try
		{
			BuddyBotActor bot = SingletonMonoBehaviour<BuddyBotActor>.Instance;
			Transform botRoot = new GameObject("RealBot").transform;
			botRoot.SetParent(bot.transform, false);
			TestScene.Set(bot, "realBotRoot", botRoot);
			actor.trackWidth = 2.5f;
			TestScene.Set(actor, "currentTrack", -1);
			GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
			GameStateMachine.Instance.CurrentState = GameState.IsRunning;
			actor.DisplayHalfCollision(null, ObstacleHitType.Strafe);
			EngineHost.RunFrames(1);
			Assert.Equal(0, halfHits);

			actor.DisplayHalfCollision(null, ObstacleHitType.Pedestrian);
			EngineHost.RunFrames(1);
			Assert.Equal(1, halfHits);
			Assert.Equal(ObstacleHitType.Pedestrian, actor.LastHalfHitType);
			Assert.False(TestScene.Get<bool>(actor, "isFullCollided"));
			Assert.True(bot.IsVisible);
			Assert.Equal(-2.5f, botRoot.localPosition.x);
			EngineHost.RunFrames(140);
			Assert.True(bot.IsVisible);
			EngineHost.RunFrames(20);
			Assert.False(bot.IsVisible);

			actor.DisplayHalfCollision(null, ObstacleHitType.Pedestrian);
			EngineHost.RunFrames(1);
			actor.DisplayHalfCollision(null, ObstacleHitType.GlassWall);
			EngineHost.RunFrames(1);
			Assert.Equal(2, halfHits);
			Assert.True(TestScene.Get<bool>(actor, "isFullCollided"));
			Assert.Equal(ObstacleHitType.GlassWall, actor.DeathHitType);
		}
		finally
		{
			Actor.HalfHitEvent -= halfHit;
		}
	}

	[Fact]
	public void ComboHud_ShowsFromTwoWithTheThresholdLookGrowing_MultiplierTextFollows_HidesOnResetToStart()
	{
		Actor actor = RunObstaclesTests.Game();
		MultiplierManager multiplier = null;
		GUIComboView view = null;
		GameObject root = null;
		Transform size = null;
		Image background = null;
		Text combo = null, player = null;
		EngineHost.Build(() =>
		{
			multiplier = MultiplierManager.Instance;
			TestScene.Set(multiplier, "maxMultiplier", 30);
			GameObject go = new GameObject("ComboView");
			go.SetActive(false);
			view = go.AddComponent<GUIComboView>();
			root = new GameObject("Root");
			root.SetActive(false);
			size = new GameObject("Size").transform;
			background = go.AddComponent<Image>();
			combo = new GameObject("Combo").AddComponent<Text>();
			player = new GameObject("Player").AddComponent<Text>();
			TestScene.Set(view, "comboBounce", go.AddComponent<UITweenPosition>());
			TestScene.Set(view, "comboShow", go.AddComponent<UITweenScale>());
			TestScene.Set(view, "rotationAnimation", go.AddComponent<UITweenRotation>());
			TestScene.Set(view, "playerCombo", player);
			TestScene.Set(view, "comboLabel", combo);
			TestScene.Set(view, "titleLabel", new GameObject("Title").AddComponent<Text>());
			TestScene.Set(view, "comboViewRoot", root);
			TestScene.Set(view, "sizeRoot", size);
			TestScene.Set(view, "comboBackground", background);
			TestScene.Set(view, "comboProgress", new GameObject("Progress").AddComponent<Image>());
			TestScene.Set(view, "mediumTreshold", 5);
			TestScene.Set(view, "preMaxTreshold", 10);
			TestScene.Set(view, "maximumTreshold", 15);
			TestScene.Set(view, "mediumBackgroundColor", Color.yellow);
			TestScene.Set(view, "maximumBackgroundColor", Color.red);
			go.SetActive(true);
		});
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		multiplier.IncreaseCurrentMultiplier(1);
		Assert.False(root.activeSelf);
		Assert.Equal("X1", player.text);
		multiplier.IncreaseCurrentMultiplier(1);
		Assert.True(root.activeSelf);
		Assert.Equal("X2", combo.text);
		Assert.Equal(0.5f, size.localScale.x);
		multiplier.IncreaseCurrentMultiplier(4);
		Assert.Equal("X6", combo.text);
		Assert.Equal(0.75f, size.localScale.x);
		Assert.Equal(Color.yellow, background.color);
		multiplier.IncreaseCurrentMultiplier(10);
		Assert.Equal(1f, size.localScale.x);
		Assert.Equal(Color.red, background.color);
		Assert.Equal("X16", player.text);

		actor.ResetToStart();
		Assert.False(root.activeSelf);
	}

	static void Run(Actor actor, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			actor.PostFixedUpdate();
		}
	}
}
