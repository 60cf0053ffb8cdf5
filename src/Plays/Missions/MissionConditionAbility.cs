/*
 * Satisfied while the AbilityManager's ability of the configured type reports IsActived.
 */
using UnityEngine;

public class MissionConditionAbility : MissionCondition
{
	[SerializeField]
	private AbilityType ability;

	public AbilityType Ability
	{
		get { return ability; }
		set { ability = value; }
	}

	public override bool IsSatisfied()
	{
		return AbilityManager.Instance.GetAbilityOfType(ability).IsActived;
	}
}
