/*
 * Marker that spawns nothing itself: when due, it raises a static event carrying itself, so a
 * listener chooses the power-up and places it at this transform, optionally using the serialized
 * per-type weights.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PowerUpLink : PrefabLink, IPowerUpLink
{
	[SerializeField] private List<PowerUpLinkWeight> weights;
	
	public LevelComponentType ForcedType { get; set; }
	public Transform TransformToSpawn { get { return this.CachedTransform; } }
	/// <summary>
	/// True for any non-null list, even an empty one.
	/// </summary>
	public bool IsContainsCustomWeights { get { return weights != null; } }
	public List<PowerUpLinkWeight> Weights { get { return weights; } }
	
	public static event Action<IPowerUpLink> OnPowerUpCanBeSpawned;
	
	protected override void OnDrawGizmos()
	{
		Gizmos.DrawSphere(CachedTransform.position + new Vector3(0, 0.5f, 0), 0.5f);
	}
	
	public override GameObject Spawn()
	{
		FireOnPowerUpCanBeSpawned();
		return null;
	}
	
	private void FireOnPowerUpCanBeSpawned()
	{
		if (OnPowerUpCanBeSpawned != null)
		{
			OnPowerUpCanBeSpawned(this);
		}
	}
}
