/*
 * Holds inspector-set tuning values for magnetizable components and exposes them read-only: a
 * duration, a z factor for a middle point, and minimum and maximum bounds for a rotation angle and
 * for the middle point's height. Nothing here checks that each minimum is below its maximum.
 */
using UnityEngine;

public class MagnetizableComponentData : ScriptableObject
{
    [SerializeField]
    private float duration;

    [SerializeField]
    private float middlePointZFactor;

    [SerializeField]
    private float minRotationAngle;

    [SerializeField]
    private float maxRotationAngle;

    [SerializeField]
    private float minMiddlePointHeight;

    [SerializeField]
    private float maxMiddlePointHeight;

    public float Duration
    {
        get { return this.duration; }
    }

    public float MiddlePointZFactor
    {
        get { return this.middlePointZFactor; }
    }

    public float MinRotationAngle
    {
        get { return this.minRotationAngle; }
    }

    public float MaxRotationAngle
    {
        get { return this.maxRotationAngle; }
    }

    public float MinMiddlePointHeight
    {
        get { return this.minMiddlePointHeight; }
    }

    public float MaxMiddlePointHeight
    {
        get { return this.maxMiddlePointHeight; }
    }
}
