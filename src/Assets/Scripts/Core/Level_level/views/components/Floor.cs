/*
 * Finish-line floor trigger that logs a LandOn mission event the first time the player's "Bottom"
 * collider enters it while enabled, and only for platform floors.
 */
using UnityEngine;

/// <summary>
/// Control floors on finish line.
/// </summary>
public class Floor : MonoBehaviour
{
    public enum FloorType
    {
        Platform,
        ZeroFloor,
        Planet
    }

    public FloorType type = FloorType.Platform;

    private bool anyCollision = false;

    private void OnEnable()
    {
        // Each re-enable, for example after pooling, allows one more landing to be logged.
        anyCollision = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(Tags.PlayerTag) && other.gameObject.name.Equals("Bottom"))
        {
            if (!anyCollision)
            {
                if (type == FloorType.Platform)
                {
                    SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.LandOn);
                }

                anyCollision = true;
            }
        }
    }
}
