/*
 * SmartMovePosition sets the body's position directly; SetDefaultSettings makes a body kinematic
 * with discrete collision detection and no interpolation.
 */
using UnityEngine;

public static class RigidBodyExtention
{
	public static void SmartMovePosition(this Rigidbody body, Vector3 newPosition)
	{
		body.position = newPosition;
	}

	public static void SetDefaultSettings(this Rigidbody body)
	{
		body.collisionDetectionMode = CollisionDetectionMode.Discrete;
		body.interpolation = RigidbodyInterpolation.None;
		body.isKinematic = true;
	}
}
