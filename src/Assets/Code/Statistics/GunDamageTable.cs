/*
 * Inspector data for one gun: its HTK key, its ID, a default hit count and hit counts per obstacle
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DamageComponent
{
	public LevelComponentType obstacle;
	public int hits;
}

public class GunDamageTable : MonoBehaviour
{
	public string gunHtkKey;
	public GunID gunID;
	public int defaultHits;
	public List<DamageComponent> damageTable = new List<DamageComponent>();
}
