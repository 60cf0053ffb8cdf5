/*
 * Shows a 0..1 progress value on the ring TorMesh attached to the same object by setting the
 * ring's start and sweep angles and rebuilding it. The last value set is kept for GetProgress.
 */
using UnityEngine;


[RequireComponent(typeof(TorMesh))]
public class MeshProgressBar : MonoBehaviour
{
    #region Nested classes

    [SerializeField]
    private bool isInverted;
    public bool IsInverted
    {
        get { return isInverted; }
        set { isInverted = value; }
    }
    #endregion

    #region Properties

    private TorMesh mesh;
    #endregion

    #region Mono

    private void Awake()
    {
        mesh = GetComponent<TorMesh>();
    }
    #endregion

    float currentProgress;

    #region Public API

    /// <summary>
    /// When inverted, 0.25 gives a 90° arc starting at 0°. Otherwise the arc starts at 90° and
    /// sweeps the remaining 270°, so it shrinks as progress rises.
    /// </summary>
    public void SetProgress(float progress)
    {
        if (IsInverted)
        {
            mesh.StartAngle = 0;
            mesh.SegmentAngle = 360 * progress;
            mesh.UpdateMesh();
        }
        else
        {
            mesh.StartAngle = 360 * progress;
            mesh.SegmentAngle = 360 - mesh.StartAngle;
            mesh.UpdateMesh();
        }
        currentProgress = progress;
    }

    public float GetProgress()
    {
        return currentProgress;
    }
    #endregion

}
