using System.Reflection;
using UnityEngine;
using Xunit;

public class RunnerActorTests
{
	static void Fire(string actorEvent)
	{
		((System.Action)typeof(Actor).GetField(actorEvent, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	static void RunFrames(ActorSpeedController speed, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame();
			speed.UpdateSpeed();
		}
	}

	[Fact]
	public void RunnerSpeed_FollowsTheCurve_FullHitStops_ResurrectRewindsByBackflow_HeadstartOverrides()
	{
		TestScene.New();
		ActorSpeedController speed = null;
		EngineHost.Build(() =>
		{
			new GameObject("GameStateMachine").AddComponent<GameStateMachine>();
			speed = new GameObject("Actor").AddComponent<ActorSpeedController>();
			TestScene.Set(speed, "speedCurve", AnimationCurve.Linear(0f, 10f, 10f, 20f));
			TestScene.Set(speed, "backFlowCurve", AnimationCurve.Linear(0f, 2f, 10f, 2f));
			TestScene.Set(speed, "headStartSpeed", 40f);
		});
		speed.AccelerationMultiplier = 1f;
		EngineHost.RunFrames(1);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;

		Fire("RunStartedEvent");
		Assert.Equal(0f, speed.CurrentSpeed);
		RunFrames(speed, 90);
		Assert.Equal(13f, speed.CurrentSpeed, 2);
		Assert.Equal(10f, speed.StartSpeed);

		Fire("FullHitEvent");
		RunFrames(speed, 30);
		Assert.Equal(0f, speed.CurrentSpeed);
		Assert.Equal(13f, speed.SpeedBeforeFullHit, 2);
		Assert.Equal(1.3f, speed.IncreasedSpeedFactor, 2);

		Fire("ResurrectEvent");
		Assert.Equal(11f, speed.CurrentSpeed, 2);
		speed.IsHeadStartEnabled = true;
		RunFrames(speed, 30);
		Assert.Equal(40f, speed.CurrentSpeed);
		speed.IsHeadStartEnabled = false;
		Assert.Equal(11f, speed.CurrentSpeed, 2);
		GameStateMachine.Instance.CurrentState = GameState.IsPaused;
		RunFrames(speed, 30);
		Assert.Equal(11f, speed.CurrentSpeed, 2);
	}

	[Fact]
	public void AnimatorQueue_AppliesBatchEveryUpdateDelta_ResetsClearables_IgnoredWhenDeadOrImmutable()
	{
		TestScene.New();
		AnimatorController controller = null;
		EngineHost.Build(() =>
		{
			GameObject go = new GameObject("Buddy");
			controller = go.AddComponent<AnimatorController>();
			controller.animator = go.AddComponent<Animator>();
			controller.clearableStates = new[] { "jump" };
			controller.updateDelta = 0.2f;
		});
		controller.EnqueueStateChange("run", true);
		controller.EnqueueStateChange("jump", true);
		EngineHost.RunFrames(1);
		Assert.True(controller.animator.GetBool("run"));
		Assert.False(controller.animator.GetBool("jump"));
		Assert.Equal(2, controller.lastQueue.Count);
		Assert.Empty(controller.stateQueue);

		controller.EnqueueStateChange("run", false);
		EngineHost.RunFrames(2);
		Assert.True(controller.animator.GetBool("run"));
		EngineHost.RunFrames(5);
		Assert.False(controller.animator.GetBool("run"));

		controller.SetImmutable();
		controller.EnqueueStateChange("slide", true);
		Assert.Empty(controller.stateQueue);
		EngineHost.RunFrames(7);
		Assert.False(controller.markedImmutable);
		controller.animator.SetBool("isDead", true);
		controller.EnqueueStateChange("slide", true);
		Assert.Empty(controller.stateQueue);
	}
}
