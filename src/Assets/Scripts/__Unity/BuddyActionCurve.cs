/*
 * Holds a pair of curves that give an x/y offset over a fixed animation time, and steps through
 * them forwards or backwards, reporting when an end is reached.
 */
using UnityEngine;

public class BuddyActionCurve : MonoBehaviour
{
    public AnimationCurve xCurve;
    public AnimationCurve yCurve;
    public float curveScale;
    public float buddySpeed = 1.0f;

    public int gizmoDetalization = 50;

    public float currentTime;
    public float currentNormalizedTime;

    public bool playBackward;

    public float blendTime = -1;
    public float animationTime = 0.2f;

    public void Reset()
    {
        currentTime = 0.0f;
        playBackward = false;
        curveScale = 1.0f;
        // A negative blendTime means unset and falls back to animationTime; Copy sets blendTime
        // before calling Reset, so a non-negative value survives.
        if(blendTime < 0.0f)
        {
            blendTime = animationTime;
        }
    }

    public Vector3 CurrentOffset()
    {
        return new Vector3(EvaluateCurrentX(), EvaluateCurrentY(), 0.0f);
    }

    public float EvaluateCurrentX()
    {
        return xCurve.Evaluate(currentTime);
    }

    public float EvaluateCurrentY()
    {
        return yCurve.Evaluate(currentTime);
    }

    public bool EvaluateStep(float dt, out float xGrowth, out float yGrowth)
    {
        bool finished = false;

        if (playBackward)
        {
            currentTime -= dt;
        }
        else
        {
            currentTime += dt;
        }

        // Computed before clamping, so it can pass 1: with animationTime 0.2, time 0.15 and dt 0.1
        // it is 1.25, while currentTime is clamped to 0.2 and finished is set.
        currentNormalizedTime = currentTime / animationTime;

        if (currentTime >= animationTime)
        {
            currentTime = animationTime;
            finished = true;
        }
        else if (playBackward && currentTime <= 0.0f)
        {
            currentTime = 0.0f;
            finished = true;
        }

        xGrowth = xCurve.Evaluate(currentNormalizedTime);
        yGrowth = yCurve.Evaluate(currentNormalizedTime);

        return finished;
    }

    public BuddyActionCurve Copy()
    {
        // The copy lives on the same GameObject and is given the same curve objects rather than
        // clones of them.
        var result = gameObject.AddComponent<BuddyActionCurve>();
        result.xCurve = xCurve;
        result.yCurve = yCurve;
        result.animationTime = animationTime;
        result.buddySpeed = buddySpeed;
        result.blendTime = blendTime;
        result.Reset();

        return result;
    }
}
