/*
 * Moves a detached part by hand. Pulse gives it a random tilt, a velocity and a spin and starts
 * motion; then each fixed step while the game runs adds gravity, spins it, bounces it off two side
 * walls and a floor plane, and shifts it back along z by the actor's speed. Tuning values come
 * from PhysicsManager and the part's DestoyPartConfig.
 */
using UnityEngine;

public class CustomPhysicsObject : CachingMonoBehaviour
{
    [SerializeField]
    protected DestoyPartConfig partConfig;
    protected bool isPartMoving;
    protected int currentCollisionNumber;
    protected bool isAngularVelocityDampingActivated;

    protected Vector3 mainVelocity;
    protected Vector3 mainAngularVelocity;

    protected Transform cachedTransform;
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = base.transform;
            }

            return cachedTransform;
        }
    }

    public bool IsPartMoving
    {
        get { return isPartMoving; }
        set { isPartMoving = value; }
    }

    public DestoyPartConfig PartConfig
    {
        get { return partConfig; }
        set { partConfig = value; }
    }

    /// <summary>
    /// Fixed collision planes: the floor at y 0.3 and the side walls at x -3 and x 3.
    /// </summary>
    protected Plane floorPlane = new Plane(Vector3.up, Vector3.up * 0.3f);
    protected Plane leftPlane = new Plane(Vector3.left, new Vector3(-3f, 0f, 0f));
    protected Plane rightPlane = new Plane(Vector3.right, new Vector3(3f, 0f, 0f));

    void FixedUpdate()
    {
        if (isPartMoving && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            Vector3 newVelocity = mainVelocity + Physics.gravity * Time.fixedDeltaTime;
            mainVelocity = newVelocity;

            if (isAngularVelocityDampingActivated)
            {
                // Damping starts only after the first bounce; with DampingCoef 2 and a 0.02 step,
                // the spin keeps 96% of its value per step.
                mainAngularVelocity *= (1.0f - PhysicsManager.Instance.DampingCoef * Time.fixedDeltaTime);
            }
            CachedTransform.Rotate(mainAngularVelocity, Space.World);

            if (!PartConfig.IsCollisionDisabled)
            {

                float distanceToCollision;
                // A plane is hit this step when the distance along the velocity ray is within the
                // step's travel; walls count only at or below WallHeight, and the else-if chain
                // allows one bounce per step, left wall first.
                if (CachedTransform.position.y <= PhysicsManager.Instance.WallHeight &&
                    leftPlane.Raycast(new Ray(CachedTransform.position, mainVelocity), out distanceToCollision) &&
                    distanceToCollision <= mainVelocity.magnitude * Time.fixedDeltaTime)
                {
                    ChangeVelocity(leftPlane.normal, PhysicsManager.Instance.FloorReducingParams, PhysicsManager.Instance.LeftWallMatrix);
                }
                else if (CachedTransform.position.y <= PhysicsManager.Instance.WallHeight &&
                        rightPlane.Raycast(new Ray(CachedTransform.position, mainVelocity), out distanceToCollision) &&
                        distanceToCollision <= mainVelocity.magnitude * Time.fixedDeltaTime)
                {
                    ChangeVelocity(rightPlane.normal, PhysicsManager.Instance.FloorReducingParams, PhysicsManager.Instance.RightWallMatrix);
                }
                else if (currentCollisionNumber < PhysicsManager.Instance.MaxFloorCollisionNumber &&
                        mainVelocity.y < 0f &&
                        floorPlane.Raycast(new Ray(CachedTransform.position, mainVelocity), out distanceToCollision) &&
                        distanceToCollision <= mainVelocity.magnitude * Time.fixedDeltaTime)
                {
                    ChangeVelocity(floorPlane.normal, PhysicsManager.Instance.WallReducingParams, PhysicsManager.Instance.FloorMatrix);
                    currentCollisionNumber++;
                }
            }

            // Subtracting the actor's speed along forward moves the part back along z at that
            // speed.
            Vector3 offset = mainVelocity * Time.fixedDeltaTime - Vector3.forward * (Actor.Instance.SpeedController.CurrentSpeed * Time.fixedDeltaTime);
            CachedTransform.position += offset;
        }
    }

    private void ChangeVelocity(Vector3 normal, Vector3 reducingParams, Matrix4x4 matrix)
    {
        mainVelocity = Vector3.Reflect(mainVelocity, normal);

        // Going by the code, tangent is the part along the normal and normalToSurface the part in
        // the plane. For example, with the normal pointing up, velocity (2,-5,0) reflects to
        // (2,5,0) and splits into (0,5,0) and (2,0,0); reducing params (1,0.5,1) then give
        // (2,2.5,0).
        Vector3 tangent = Vector3.Project(mainVelocity, normal);
        Vector3 normalToSurface = mainVelocity - tangent;

        tangent = new Vector3(tangent.x * reducingParams.x, tangent.y * reducingParams.y, tangent.z * reducingParams.z);
        mainVelocity = tangent + normalToSurface;

        // After a bounce the spin comes from the in-plane part through the given matrix and
        // replaces the previous spin.
        mainAngularVelocity = matrix.MultiplyPoint(normalToSurface) * PhysicsManager.Instance.AngularVelocityReducingParam;
        isAngularVelocityDampingActivated = true;
    }

    virtual public void Pulse(float pulse, Vector3 direction = default(Vector3))
    {
        CachedTransform.eulerAngles += new Vector3(Random.Range(PhysicsManager.Instance.AdditionalAngleMin.x, PhysicsManager.Instance.AdditionalAngleMax.x), Random.Range(PhysicsManager.Instance.AdditionalAngleMin.y, PhysicsManager.Instance.AdditionalAngleMax.y), Random.Range(PhysicsManager.Instance.AdditionalAngleMin.z, PhysicsManager.Instance.AdditionalAngleMax.z));

        // Direction is read in local space after the random tilt, so the tilt changes the launch
        // direction; a zero combined direction normalises to zero and gives no velocity.
        mainVelocity = CachedTransform.TransformDirection((direction + PartConfig.offsetForDirection).normalized) * (pulse + PartConfig.offsetForPulse);
        mainAngularVelocity = PartConfig.coofForRotation;

        isPartMoving = true;
    }
}
