/*
 * Draws a 0.25-radius gizmo sphere at each keyframe, with its time on z and its value on x, or on
 * y when YCoord is set.
 */
using UnityEngine;

public class CurveDrawer : MonoBehaviour
{
    public AnimationCurve curve;
    public bool YCoord;

    void OnDrawGizmos()
    {
        int keysLength = curve.keys.Length;
        for (int i = keysLength - 1; i > -1; i--)
        {
            Keyframe keyframe = curve.keys[i];
            Gizmos.DrawSphere(
                transform.position + new Vector3(YCoord ? 0f : keyframe.value, YCoord ? keyframe.value : 0f, keyframe.time),
                0.25f);
        }
    }
}
