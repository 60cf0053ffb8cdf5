using UnityEngine;
using Xunit;

public class RunPhysicsTests : System.IDisposable
{
	public void Dispose()
	{
		foreach (Actor actor in Object.FindObjectsOfType<Actor>()) Object.DestroyImmediate(actor.gameObject);
	}

	static CustomPhysicsObject NewPart(Vector3 position)
	{
		TestScene.New();
		TestScene.Set(PhysicsManager.Instance, "additionalAngleMin", Vector3.zero);
		TestScene.Set(PhysicsManager.Instance, "additionalAngleMax", Vector3.zero);
		CustomPhysicsObject part = null;
		EngineHost.Build(() =>
		{
			GameStateMachine.Instance.enabled = true;
			Actor actor = new GameObject("Actor").AddComponent<Actor>();
			TestScene.Set(actor, "speedController", actor.gameObject.AddComponent<ActorSpeedController>());
			part = new GameObject("BrokenPart").AddComponent<CustomPhysicsObject>();
			part.transform.position = position;
			part.PartConfig = new DestoyPartConfig();
		});
		EngineHost.RunFrames(1);
		return part;
	}

	[Fact]
	public void BrokenPart_FallsOnlyWhileRunning_BouncesStraightUpOffTheFloor_FallsThroughAfterThreeBounces()
	{
		CustomPhysicsObject part = NewPart(new Vector3(0f, 1f, 0f));
		part.Pulse(5f, Vector3.down);
		EngineHost.RunFrames(5);
		Assert.Equal(1f, part.transform.position.y);

		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		EngineHost.RunFrames(6);
		Vector3 velocity = TestScene.Get<Vector3>(part, "mainVelocity");
		Assert.True(velocity.y > 0f);
		Assert.True(part.transform.position.y > 0.3f);
		Assert.Equal(0f, velocity.z);
		Assert.Equal(0f, part.transform.position.z);

		EngineHost.RunFrames(200);
		Assert.Equal(3, TestScene.Get<int>(part, "currentCollisionNumber"));
		Assert.True(part.transform.position.y < 0f);
	}

	[Fact]
	public void BrokenPart_HitsTheSideWall_ComesBackSlowerAndSpinning()
	{
		CustomPhysicsObject part = NewPart(new Vector3(2.5f, 1.5f, 0f));
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		part.Pulse(10f, Vector3.right);
		EngineHost.RunFrames(4);

		Vector3 velocity = TestScene.Get<Vector3>(part, "mainVelocity");
		Assert.InRange(velocity.x, -9.99f, -0.01f);
		Assert.True(part.transform.position.x < 3f);
		Assert.NotEqual(Vector3.zero, TestScene.Get<Vector3>(part, "mainAngularVelocity"));
	}
}
