using UnityEngine;

public class DamageInfo
{
	public GunID gunId;
	public float damageValue;
	public float fullDamage;
	public Vector3 targetPosition;
	public Vector3 hitPosition;
	public bool isAoeDamage;
	public float aoeRange;
	public bool isExtraDamage;
	public bool isAoeExtraDamage;

	public DamageInfo(GunID gunId, float damageValue, float fullDamage, Vector3 targetPosition, Vector3 hitPosition, bool isAoeDamage, float aoeRange, bool isExtraDamage, bool isAoeExtraDamage)
	{
		this.gunId = gunId;
		this.damageValue = damageValue;
		this.fullDamage = fullDamage;
		this.targetPosition = targetPosition;
		this.hitPosition = hitPosition;
		this.isAoeDamage = isAoeDamage;
		this.aoeRange = aoeRange;
		this.isExtraDamage = isExtraDamage;
		this.isAoeExtraDamage = isAoeExtraDamage;
	}
}
