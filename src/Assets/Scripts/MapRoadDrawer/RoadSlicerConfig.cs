using System;

// how the map roads grow: the slice angles of the road parts and the times of the growth
[Serializable]
public class RoadSlicerConfig
{
    public RoadAngles forwardAngles;
    public RoadAngles backwardAngles;
    public float unlockedRoadTime = 0.5f;
    public float roadTime = 1f;
    public float rewardSpawnDelay = 0.3f;
    public float nodeOpenDelay = 0.5f;

    public RoadAngles GetAngles(bool isForward)
    {
        return isForward ? forwardAngles : backwardAngles;
    }
}
