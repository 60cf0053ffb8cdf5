/*
 * Satisfied only while a GameLayerController exists and its current location type equals the
 * configured area type.
 */
using UnityEngine;

public class MIssionConditionCurrentDecor : MissionCondition
{
	[SerializeField]
	private DecorLocationType areaType;

	public DecorLocationType AreaType
	{
		get { return areaType; }
		set { areaType = value; }
	}

	public override bool IsSatisfied()
	{
		return GameLayerController.InstanceIfExist && areaType == GameLayerController.Instance.CurrentLocationType;		
	}
}
