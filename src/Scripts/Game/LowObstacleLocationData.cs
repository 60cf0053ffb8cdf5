using UnityEngine;

[System.Serializable]
public class LowObstacleLocationData : BaseLocationData
{
    [SerializeField]
    private DestroyPhysicsControl destroyControlTemplate;
    [SerializeField]
    private GameObject destroyFxTemplate;
    [SerializeField]
    private float fatalityPositionZ;
    [SerializeField]
    private ObstacleHitType hitType;
    [SerializeField]
    private MissionEventKey missionEventKey;

    public DestroyPhysicsControl DestroyControlTemplate { get { return destroyControlTemplate; } }

    public GameObject DestroyFxTemplate { get { return destroyFxTemplate; } }

    public float FatalityPositionZ { get { return fatalityPositionZ; } }

    public ObstacleHitType HitType { get { return hitType; } }

    public MissionEventKey MissionEventKey { get { return missionEventKey; } }
}
