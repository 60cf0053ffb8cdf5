using UnityEngine;
using Xunit;

public class ObstacleFatalityTests
{
	[Fact]
	public void FatalityView_FullHitSwapsToTheFatalityAndPlaysIt_ReuseShowsTheOriginalAgain()
	{
		TestScene.New();
		LevelComponentObstacle obstacle = null;
		GameObject original = null, fatality = null;
		Animator animator = null;
		EngineHost.Build(() =>
		{
			obstacle = new GameObject("KillVector").AddComponent<LevelComponentObstacle>();
			original = new GameObject("Original");
			fatality = new GameObject("Fatality");
			original.transform.parent = obstacle.transform;
			fatality.transform.parent = obstacle.transform;
			fatality.SetActive(false);
			animator = fatality.AddComponent<Animator>();
			FatalityView view = obstacle.gameObject.AddComponent<FatalityView>();
			TestScene.Set(view, "originalView", original);
			TestScene.Set(view, "fatalityView", fatality);
			TestScene.Set(view, "fatalityViewAnimator", animator);
		});

		obstacle.OnFullHit();
		Assert.False(original.activeSelf);
		Assert.True(fatality.activeSelf);
		Assert.True(animator.enabled);
		Assert.True(animator.GetBool("PlayFatality"));
		Assert.False(animator.GetBool("IsFatalityFlipped"));

		obstacle.gameObject.SetActive(false);
		obstacle.gameObject.SetActive(true);
		Assert.True(original.activeSelf);
		Assert.False(fatality.activeSelf);
		Assert.False(animator.enabled);
	}

	[Fact]
	public void HighSaw_FullHitSlowsTheWheelsToAStopAndFadesItsLoop_ReuseRestoresSpeedAndWheel()
	{
		TestScene.New();
		LevelComponentObstacle obstacle = null;
		Animation turn = null;
		Transform wheel = null;
		AudioObject loop = null;
		EngineHost.Build(() =>
		{
			obstacle = new GameObject("HighSaw").AddComponent<LevelComponentObstacle>();
			wheel = new GameObject("Wheel").transform;
			wheel.parent = obstacle.transform;
			wheel.localPosition = new Vector3(0f, 2f, 0f);
			turn = wheel.gameObject.AddComponent<Animation>();
			turn.clip = new AnimationClip { name = "Turn" };
			HighSawComponent saw = new GameObject("Saw").AddComponent<HighSawComponent>();
			saw.transform.parent = obstacle.transform;
			TestScene.Set(saw, "wheelTransform", wheel);
			TestScene.Set(saw, "turnAnimations", new[] { turn });
			TestScene.Set(saw, "turnsDecreasingFactor", 1f);
			loop = new GameObject("SawLoop").AddComponent<AudioObject>();
			loop.transform.parent = obstacle.transform;
		});
		loop.Play(new AudioClip { length = 2f }, true, false);

		obstacle.OnFullHit();
		EngineHost.RunFrames(8);
		Assert.InRange(turn["Turn"].speed, 0.6f, 0.8f);
		Assert.InRange(loop.Source.volume, 0.3f, 0.7f);
		EngineHost.RunFrames(30);
		Assert.Equal(0f, turn["Turn"].speed);
		Assert.True(loop == null);

		wheel.localPosition = new Vector3(0f, 0.5f, 1f);
		obstacle.gameObject.SetActive(false);
		obstacle.gameObject.SetActive(true);
		Assert.Equal(1f, turn["Turn"].speed);
		Assert.Equal(new Vector3(0f, 2f, 0f), wheel.localPosition);
	}
}
