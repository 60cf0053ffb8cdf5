using UnityEngine;

public class AccelerationLevelComponent : LevelComponentCollided
{
	[SerializeField] private float distance;
	[SerializeField] private AnimationCurve yPositionCurve;
	[SerializeField] private AnimationCurve speedMultiplierCurve;

	public float Distance
	{
		get { return distance; }
	}

	public AnimationCurve YPositionCurve
	{
		get { return yPositionCurve; }
	}

	public AnimationCurve SpeedMultiplierCurve
	{
		get { return speedMultiplierCurve; }
	}

	public override void OnTriggerEntered(Collider my, Collider other)
	{
		SingletonMonoBehaviour<Actor>.Instance.AccelerateMovement(this);
	}
}
