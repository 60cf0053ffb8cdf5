/*
 * Mission condition that passes while the actor's current track equals the serialized track
 * number.
 */
using UnityEngine;

public class MissionConditionTrack : MissionCondition
{
	[SerializeField]
	private int track;

	public int Track
	{
		get
		{
			return track;
		}
		set
		{
			track = value;
		}
	}

	public override bool IsSatisfied()
	{
		return SingletonMonoBehaviour<Actor>.Instance.CurrentTrack == track;
	}
}
