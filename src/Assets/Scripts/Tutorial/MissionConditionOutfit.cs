/*
 * Mission condition that passes while the weapon currently shown by the gun view controller has
 * the serialized gun ID.
 */
using UnityEngine;

public class MissionConditionOutfit : MissionCondition
{
	[SerializeField]
	private GunID outfit;

	public GunID Outfit
	{
		get
		{
			return outfit;
		}
		set
		{
			outfit = value;
		}
	}

	public override bool IsSatisfied()
	{
		return SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId == outfit;
	}
}
