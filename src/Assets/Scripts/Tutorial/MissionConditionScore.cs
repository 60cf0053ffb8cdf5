/*
 * Mission condition that passes only when the profile's current score strictly exceeds the
 * serialized score, so equality fails.
 */
using UnityEngine;

public class MissionConditionScore : MissionCondition
{
	[SerializeField]
	private int score;

	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
		}
	}

	public override bool IsSatisfied()
	{
		return score < Profile.Instance.CurrentScore;
	}
}
