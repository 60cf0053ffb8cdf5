using UnityEngine;

public class PhysicsManager : SingletonMonoBehaviour<PhysicsManager>
{
    [SerializeField] private float dampingCoef = 2f;
    [SerializeField] private float wallHeight = 2f;
    [SerializeField] private int maxFloorCollisionNumber = 3;
    [SerializeField] private float angularVelocityReducingParam = 0.5f;
    [SerializeField] private Vector3 floorReducingParams = new Vector3(0.6f, 0.6f, 0.6f);
    [SerializeField] private Vector3 wallReducingParams = new Vector3(0.4f, 0.4f, 0.4f);
    [SerializeField] private Vector3 additionalAngleMin = new Vector3(-15f, -15f, -15f);
    [SerializeField] private Vector3 additionalAngleMax = new Vector3(15f, 15f, 15f);

    public float DampingCoef { get { return dampingCoef; } }
    public float WallHeight { get { return wallHeight; } }
    public int MaxFloorCollisionNumber { get { return maxFloorCollisionNumber; } }
    public float AngularVelocityReducingParam { get { return angularVelocityReducingParam; } }
    public Vector3 FloorReducingParams { get { return floorReducingParams; } }
    public Vector3 WallReducingParams { get { return wallReducingParams; } }
    public Vector3 AdditionalAngleMin { get { return additionalAngleMin; } }
    public Vector3 AdditionalAngleMax { get { return additionalAngleMax; } }

    // velocity along a surface turns into spin around the axis lying in the surface, across the motion
    public Matrix4x4 FloorMatrix { get { return Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(90f, Vector3.up), Vector3.one); } }
    public Matrix4x4 LeftWallMatrix { get { return Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(90f, Vector3.left), Vector3.one); } }
    public Matrix4x4 RightWallMatrix { get { return Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(90f, Vector3.right), Vector3.one); } }
}
