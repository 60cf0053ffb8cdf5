using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Catmull-Rom spline
/// </summary>
[Serializable]
public class CRSpline
{
    public Vector3[] pts;

    /// <summary>
    /// The points are copied, so later edits to the caller's array have no effect.
    /// </summary>
    public CRSpline(params Vector3[] pts)
    {
        this.pts = new Vector3[pts.Length];
        Array.Copy(pts, this.pts, pts.Length);
    }

    /// <summary>
    /// t from 0 to 1 spans all segments and needs at least four points. With 6 points, t=0.5 gives
    /// segment 1 at local 0.5. Clamping makes t=1 end segment 2 at local 1.
    /// </summary>
    public Vector3 Interp(float t)
    {
        int DataSize = pts.Length - 3;

        //In what part of the spline (what start point)
        int startPoint = Mathf.Min(Mathf.FloorToInt(t * DataSize), DataSize - 1);

        //Where are we in this part of the spline (as a value between 0 and 1)
        float tAsLocalValue = (t * DataSize) - startPoint;

        Vector3 p0 = pts[startPoint];
        Vector3 p1 = pts[startPoint + 1];
        Vector3 p2 = pts[startPoint + 2];
        Vector3 p3 = pts[startPoint + 3];

        return 0.5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (tAsLocalValue * tAsLocalValue * tAsLocalValue) +
                        (2f * p0 - 5f * p1 + 4f * p2 - p3) * (tAsLocalValue * tAsLocalValue) +
                        (-p0 + p2) * tAsLocalValue +
                        2f * p1);
    }
}
