using System;
using UnityEngine;

/// <summary>
/// Moves the world towards the actor: each frame the world objects step back by the distance the actor has passed (in the
/// tutorial, which counts no distance, by its speed over the frame; a reversed tutorial speed steps them forward).
/// After the world's fixed step the actor and the camera follow (their PostFixedUpdate).
/// </summary>
public class GameManager : MonoBehaviour
{
	public static event Action OnUpdate;
	public static event Action OnFixedUpdate;
	public static event Action OnPlaceNewChunks;

	public static float updateDelta;
	public static float fixedUpdateDelta;

	private static float pendingUpdateShift;
	private static float pendingFixedShift;

	private float lastUpdateDistance;
	private float lastFixedDistance;

	public static void MoveWorld(Vector3 offset)
	{
		pendingUpdateShift -= offset.z;
		pendingFixedShift -= offset.z;
	}

	private static float PassedDistance
	{
		get
		{
			Actor actor = Actor.InstanceIfExist;
			return actor != null ? actor.PassedDistance : 0f;
		}
	}

	private void Update()
	{
		updateDelta = StepDistance(ref lastUpdateDistance) + pendingUpdateShift;
		pendingUpdateShift = 0f;
		if (OnUpdate != null)
		{
			OnUpdate();
		}
		if (OnPlaceNewChunks != null)
		{
			OnPlaceNewChunks();
		}
	}

	private void FixedUpdate()
	{
		fixedUpdateDelta = StepDistance(ref lastFixedDistance) + pendingFixedShift;
		pendingFixedShift = 0f;
		if (OnFixedUpdate != null)
		{
			OnFixedUpdate();
		}
		Actor actor = Actor.InstanceIfExist;
		if (actor != null)
		{
			actor.PostFixedUpdate();
			ThirdPersonCameraControl cameraControl = SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance;
			if (actor.IsTenkEnabled)
			{
				cameraControl.PostFixedUpdateByTankAbility();
			}
			else
			{
				cameraControl.PostFixedUpdate();
			}
		}
	}

	private static float StepDistance(ref float lastDistance)
	{
		float distance = PassedDistance;
		float step = Mathf.Max(0f, distance - lastDistance);
		lastDistance = distance;
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
		{
			step += SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed * GameStateMachine.Instance.GameDeltaTime;
		}
		return step;
	}
}
