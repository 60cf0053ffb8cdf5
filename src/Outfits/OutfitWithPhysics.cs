/*
 * Physics add-on that lets an outfit fly off its holder and later snap back. Initialize records
 * the current parent after a short delay. Drop picks a direction, gives the object an impulse
 * through Pulse and detaches it. Raise stops the motion and reparents the object with a zeroed
 * local transform. Drop must follow an Initialize whose delayed step has already run, or Raise has
 * no stored parent to return to.
 */
using UnityEngine;

public class OutfitWithPhysics : CustomPhysicsObject
{
    #region Constants
    private const float DROP_FORCE = 7f;
    private const float RAY_DISTANCE = 2f;
    private const float RAY_BACK_OFFSET = 1.5f;
    #endregion
    #region Private fields
    private Transform parentTransform;

    /// <summary>
    /// Первоначальная позиция обмундирования.
    /// </summary>
    private Vector3 initialPosition;
    /// <summary>
    /// Первоначальный поворот обмундирования.
    /// </summary>
    private Quaternion initialRotation;
    /// <summary>
    /// Первоначальный масштаб обмундирования.
    /// </summary>
    private Vector3 initialScale;
    private RaycastHit info;
    #endregion
    #region Public methods
    public void Initialize()
    {
        // Cancels any capture still pending from an earlier call, so only the latest one runs, 0.2
        // s later.
        Scheduler.Instance.UnscheduleAllMethodForTarget(this);
        const float waitTime = 0.2f;
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            parentTransform = CachedTransform.parent;
            CachedTransform.parent = parentTransform;
        }, waitTime);
    }

    public void Drop()
    {
        bool inForwardDirection = DropInForwardDirection();
        int forwardDirection = inForwardDirection ? 1 : -1;
        // If the actor last hit an obstacle, its type overrides the raycast: the listed types
        // throw the outfit backward and any other type throws it forward.
        LevelComponentObstacle infoHitCollide = Actor.Instance.lastCollided;
        if (infoHitCollide != null)
        {
            if (infoHitCollide.HitType == ObstacleHitType.Bar ||
                infoHitCollide.HitType == ObstacleHitType.ExplosiveFuelTank ||
                infoHitCollide.HitType == ObstacleHitType.FuelTank ||
                infoHitCollide.HitType == ObstacleHitType.HighStumble ||
                infoHitCollide.HitType == ObstacleHitType.MarketCart ||
                infoHitCollide.HitType == ObstacleHitType.PinkBear ||
                infoHitCollide.HitType == ObstacleHitType.Rockets ||
                infoHitCollide.HitType == ObstacleHitType.SawHigh ||
                infoHitCollide.HitType == ObstacleHitType.ShootingTarget ||
                infoHitCollide.HitType == ObstacleHitType.Stumble ||
                infoHitCollide.HitType == ObstacleHitType.TreasureChest ||
                infoHitCollide.HitType == ObstacleHitType.Truck ||
                infoHitCollide.HitType == ObstacleHitType.Wall)
                forwardDirection = -1;
              else
                forwardDirection = 1;
        }
        // With direction 1, the vector (0, 0.3, 1) is normalized and scaled by 7, giving about (0,
        // 2.01, 6.71).
        Pulse(DROP_FORCE, Vector3.forward * forwardDirection + Vector3.up * 0.3f);
        // Detaching lets the object move freely in world space; Raise reattaches it to
        // parentTransform.
        CachedTransform.parent = null;
    }

    public virtual void Raise()
    {
        // Motion is cleared before the transform is reset under parentTransform.
        isPartMoving = false;
        ReturnToInitialPosition();
    }

    public override void Pulse(float pulse, Vector3 direction = default(Vector3))
    {
        mainVelocity = direction.normalized * pulse;
        // Spin of magnitude 5 about a random axis; the two fields below reset the base object's
        // motion state.
        mainAngularVelocity = Random.onUnitSphere * 5f;
        currentCollisionNumber = -1;
        isPartMoving = true;
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Возвращает объекты в первоначальное положение.
    /// </summary>
    private void ReturnToInitialPosition()
    {
        CachedTransform.parent = parentTransform;
        CachedTransform.localPosition = Vector3.zero;
        CachedTransform.localRotation = Quaternion.identity;
        CachedTransform.localScale = Vector3.one;
    }

    private bool DropInForwardDirection()
    {
        // The ray starts 1.5 units behind and runs 2 units along +Z, so it checks from 1.5 behind
        // to 0.5 ahead. No hit means the outfit may fall forward.
        bool  result = !Physics.Raycast(CachedTransform.position - Vector3.forward * RAY_BACK_OFFSET, Vector3.forward, RAY_DISTANCE);
        return result;
    }

    /// <summary>
    /// Resets the object to the local origin under its current parent, without changing that
    /// parent.
    /// </summary>
    private void RetrunGunPos()
    {
        gameObject.transform.parent = CachedTransform.parent;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
    }
    #endregion
}
