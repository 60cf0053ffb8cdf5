/*
 * Marker base class that calls Spawn once its z position drops below 150, and keeps a static list
 * of markers currently taken from the pool. Subclasses override Spawn, and the Spawned flag allows
 * one attempt per pool cycle. Returning to the pool sends child pooled objects back, clears the
 * flag and disables the marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabLink : LevelComponent, IPoolCallback
{
	private bool spawned;
	private bool inPool;
	
	/// <summary>
	/// Shared across all instances; entries join on pool creation and leave on return or destroy.
	/// </summary>
	private static List<PrefabLink> allPrefabLinks = new List<PrefabLink>();
	public static List<PrefabLink> AllPrefabLinks
	{
		get
		{
			return allPrefabLinks;
		}
	}
	
	public float distToSpawn = 70;
	
	public bool Spawned
	{
		get
		{
			return spawned;
		}
		set
		{
			spawned = value;
		}
	}
	
	protected virtual void Update()
	{
		if (!spawned)
		{
			if (CachedTransform.position.z < 150)
			{
				TrySpawn();
			}
		}
	}

	protected virtual void OnDrawGizmos()
	{
		Gizmos.DrawSphere(base.transform.position, 0.5f);
	}
	
	private void OnDestroy()
	{
		AllPrefabLinks.Remove(this);
	}
	
	public virtual void OnCreateFromPool()
	{
		enabled = true;

		if (!AllPrefabLinks.Contains(this))
		{
			AllPrefabLinks.Add(this);
		}
	}
	
	public virtual void OnReturnToPool()
	{
		if (AllPrefabLinks.Contains(this))
		{
			AllPrefabLinks.Remove(this);
		}

		// Includes inactive children, so hidden spawned objects are returned too.
		foreach (var component in CachedTransform.GetComponentsInChildren<PoolableObjectInfo>(true))
		{
			GameObject go = component.gameObject;
			ObjectPoolHelper.ReturnToPool(go);
		}
		spawned = false;
		enabled = false;
	}
	
	public virtual void OnPop()
	{
	}
	
	public virtual void OnPush()
	{
	}
	
	public virtual GameObject Spawn()
	{
		return null;
	}

	protected void TrySpawn()
	{
		if (!Spawned)
		{
			// The flag is set even when Spawn returns null, so a failed spawn isn't retried until
			// the marker has been back to the pool.
			Spawn();
			Spawned = true;
		}
	}
}
