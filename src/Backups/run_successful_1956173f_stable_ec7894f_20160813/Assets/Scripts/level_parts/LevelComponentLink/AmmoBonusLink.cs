/*
 * Single-prefab marker that spawns only when the current weapon is due ammo, a 0–99 roll is at
 * most probability, and ammo isn't locked.
 */
using UnityEngine;

public class AmmoBonusLink : SinglePrefabLink
{
	[Range(0, 100)]
	[SerializeField] private float probability;

	public override GameObject Spawn ()
	{
		// With probability 30, rolls 0 to 30 pass: 31 of 100.
		if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsTimeToSpawnAmmoBonus &&
			Random.Range(0, 100) <= probability &&
		    SingletonMonoBehaviour<LockedLevelContentManager>.Instance.IsLevelComponentCanBeSpawned(LevelComponentType.Ammo))
		{
			return base.Spawn ();
		}
		return null;
	}
}
