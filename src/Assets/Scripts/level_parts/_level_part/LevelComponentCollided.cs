/*
 * Level component that receives collider trigger callbacks through empty virtual hooks for
 * subclasses to fill. On a full hit it first shifts the world so that the component's z lines up
 * with its fatality position. Only then does it raise OnPlayerFullCollisionEvent.
 */
using UnityEngine;
using System;

public class LevelComponentCollided : LevelComponentBase, ICollisionHandler
{
	[SerializeField] protected float fatalityPositionZ;
	[SerializeField] bool shouldApplyFatalityPositionZ = true;
	
	protected virtual float FatalityPositionZ
	{
		get
		{
			return fatalityPositionZ;
		}
	}

	public event Action OnPlayerFullCollisionEvent;

	public virtual void OnTriggerEntered(Collider my, Collider other)
	{
	}
	
	public virtual void OnTriggerStayed(Collider my, Collider other)
	{
	}
	
	public virtual void OnTriggerExited(Collider my, Collider other)
	{
	}

	public virtual void OnFullHit()
	{
		SetFatalityPosition();
		FireOnPlayerFullCollisionEvent();
	}

	protected virtual void OnPlayerAnyCollision(Collider my, Collider other)
	{
	}

	protected virtual void OnPlayerHalfCollision(Collider my, Collider other)
	{
	}

	protected virtual void OnPlayerFullCollision(Collider my, Collider other)
	{
	}

	private void SetFatalityPosition()
	{
		if (shouldApplyFatalityPositionZ)
		{
			// The offset is target minus actual z; with a fatality position of 2 and an actual z
			// of 5, the world moves by -3. Skipped when shouldApplyFatalityPositionZ is off.
			GameManager.MoveWorld(new Vector3(0, 0, FatalityPositionZ - ActualPosition.z));
		}
	}

	private void FireOnPlayerFullCollisionEvent()
	{
		if (OnPlayerFullCollisionEvent != null)
		{
			OnPlayerFullCollisionEvent();
		}
	}
}
