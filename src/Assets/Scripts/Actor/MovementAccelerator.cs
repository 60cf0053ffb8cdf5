using UnityEngine;

public class MovementAccelerator
{
    private readonly float startDistance;
    private readonly float targetDistance;
    private readonly AnimationCurve yPositionCurve;
    private readonly AnimationCurve speedMultiplierCurve;
    private readonly float initialVerticalSpeed;
    private float progress;

    public MovementAccelerator(float startDistance, float targetDistance, AnimationCurve yPositionCurve, AnimationCurve speedMultiplierCurve, float initialVerticalSpeed)
    {
        this.startDistance = startDistance;
        this.targetDistance = targetDistance;
        this.yPositionCurve = yPositionCurve;
        this.speedMultiplierCurve = speedMultiplierCurve;
        this.initialVerticalSpeed = initialVerticalSpeed;
        SpeedMultiplier = 1f;
    }

    public float YPosition { get; private set; }

    public float SpeedMultiplier { get; private set; }

    public bool ShouldUpdateYPosition
    {
        get { return yPositionCurve != null && yPositionCurve.length > 0; }
    }

    public float AccelerationEstimatedTime
    {
        get
        {
            float speed = SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed;
            return speed > 0f ? (1f - progress) * targetDistance / speed : 0f;
        }
    }

    public bool TryToUpdatePosition(float passedDistance)
    {
        progress = targetDistance > 0f ? (passedDistance - startDistance) / targetDistance : 1f;
        if (progress >= 1f)
        {
            return false;
        }
        if (ShouldUpdateYPosition)
        {
            YPosition = yPositionCurve.Evaluate(progress) + initialVerticalSpeed * (1f - progress);
        }
        if (speedMultiplierCurve != null && speedMultiplierCurve.length > 0)
        {
            SpeedMultiplier = speedMultiplierCurve.Evaluate(progress);
        }
        return true;
    }
}
