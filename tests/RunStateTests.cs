using UnityEngine;
using Xunit;

public class RunStateTests
{
	[Fact]
	public void GameStateMachine_StartsLaunched_PausesOnlyARun_AndPausedObjectsFollow()
	{
		TestScene.New();
		GameStateMachine machine = GameStateMachine.Instance;
		Animator hero = new GameObject("Hero").AddComponent<Animator>();
		ParticleSystem sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
		EngineHost.Build(() =>
		{
			PauseResumeOnGameComponent pauser = new GameObject("Level").AddComponent<PauseResumeOnGameComponent>();
			TestScene.Set(pauser, "animators", new[] { hero });
			TestScene.Set(pauser, "particleSystems", new[] { sparks });
		});
		sparks.Play();
		machine.CurrentState = GameState.Menu;
		machine.Pause();
		Assert.Equal(GameState.Menu, machine.CurrentState);
		Assert.Equal(1f, hero.speed);

		machine.CurrentState = GameState.IsRunning;
		machine.Pause();
		Assert.Equal(GameState.IsPaused, machine.CurrentState);
		Assert.Equal(0f, hero.speed);
		Assert.True(sparks.isPaused);

		machine.Resume();
		Assert.Equal(GameState.IsRunning, machine.CurrentState);
		Assert.Equal(1f, hero.speed);
		Assert.True(sparks.isPlaying);

		EngineHost.RunFrames(1);
		Assert.Equal(GameState.Launched, machine.CurrentState);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void InGameMessage_ClosesItselfAfterTenSeconds_UnlessHiddenFirst()
	{
		TestScene.New();
		InGameMessageInfo message = new GameObject("Message").AddComponent<InGameMessageInfo>();
		InGameMessageInfo hidden = new GameObject("Hidden").AddComponent<InGameMessageInfo>();
		int closed = 0, hiddenClosed = 0;
		message.IsShown = true;
		message.OnDestroyMessage = () => closed++;
		hidden.OnDestroyMessage = () => hiddenClosed++;

		EngineHost.RunFrames(30 * 9);
		hidden.gameObject.SetActive(false);
		Assert.Equal(0, closed);
		EngineHost.RunFrames(40);
		Assert.Equal(1, closed);
		Assert.False(message.IsShown);
		Assert.Equal(0, hiddenClosed);
	}
}
