/*
 * Pooled level component that caches its collider and mesh bounds on Awake and tracks pool and
 * hidden state. When destroyed in play, it counts the destruction under its component type and
 * hides itself.
 */
using UnityEngine;

public class LevelComponentBase : LevelComponent, IPoolCallback
{
	public Bounds ColliderBounds { get; private set; }
	public Bounds MeshBounds { get; protected set; }
	
	[SerializeField] private MissionEventKey missionKey;
	
	protected bool isInPool = false;
	private bool isHidded = false;
	
	public virtual Vector3 ActualPosition
	{
		get
		{
			return CachedTransform.position;
		}
	}
	
	public virtual MissionEventKey MissionKey
	{
		get
		{
			return missionKey;
		}
	}

	public virtual bool IsInPool
	{
		get
		{
			return isInPool;
		}
		protected set
		{
			isInPool = value;
		}
	}

	public virtual bool IsHidden
	{
		get
		{
			return isHidded;
		}
		set
		{
			if (isHidded != value)
			{
				isHidded = value;
				// Hiding deactivates the GameObject; the guard skips redundant SetActive calls.
				this.gameObject.SetActive(!value);
			}
		}
	}
	
	public virtual void OnCreateFromPool()
	{
		IsInPool = false;
		// Leaving the pool always makes the object visible again.
		IsHidden = false;
	}
	
	public virtual void OnReturnToPool()
	{
		IsInPool = true;
	}

	public virtual void OnPop()
	{
	}
	
	public virtual void OnPush()
	{
	}

	protected virtual void Awake()
	{
		ColliderBounds = BoundsDataManager.CollidersBounds(gameObject);
		MeshBounds = BoundsDataManager.MeshRenderBounds(gameObject, false);
	}

	public bool TraceXLine(float lineX)
	{
		// The line's x is made relative to the component before it is tested against the collider
		// bounds; a line at 3 with the component at x 1 gives 2, which lies inside bounds of -1 to
		// 2.5.
		var x = lineX - ActualPosition.x;
		return x > ColliderBounds.min.x && x < ColliderBounds.max.x;
	}
	
	public override Bounds Bounds()
	{
		return BoundsDataManager.MeshRenderBounds(gameObject);
	}
	
	protected void DestroyAction()
	{
		SingletonMonoBehaviour<Statistics>.Instance.Increment( ComponentType.ToString(), 1 );
		IsHidden = true;
	}
}
