/*
 * An explosive obstacle whose moving part waits ahead of the spawn point and flies toward the
 * player once the player gets close. While enabled, it runs on GameManager's fixed update. When
 * the player comes within startPosition of the root, IsMoving reparents the moving part to the
 * floor chunk spawner and sets its speed. Each later step moves the part toward lower z through
 * its rigidbody, lowers it along strafeY and passes its colliders to the player's collision
 * tracker. Inside the position-change window it tilts once along rotateX and rolls along
 * sameLineRotateZ when it shares the player's lane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Helicopter : ExplosiveLevelComponent, ISlowDownable, INestedPrefab
{
    #region constants

    private const float ONE_LINE_RANGE = 2f;
    /// <summary>
    /// Player speed at which the phase-time formula in OnCreateFromPool reaches zero, since 1 -
    /// 60/60 = 0.
    /// </summary>
    private const float MAX_SPEED = 60f;

    private const float MINIMUM_TIMERS_TIME = 0.3f;
    private const float DEFAULT_TIMERS_TIME = 1f;

    /// <summary>
    /// Lane boundaries used by GetCurrentLine: x below -1 is the left lane, and x above 1 is the
    /// right lane.
    /// </summary>
    private const float LEFT_LINE = -1f;
    private const float RIGHT_LINE = 1f;

    private const float EPSILON = 0.01f;
    /// <summary>
    /// Speed at which the rotation curves play in real time. At speed 50 they play twice as fast,
    /// because their timers advance by deltaTime * speed / 25.
    /// </summary>
    private const float NORMAL_SPEED = 25f;
    /// <summary>
    /// In MoveDown, the descent curve runs from z = 1.2 × globalPosChangeDist down to 0.2 ×
    /// globalPosChangeDist. With a distance of 30, that is z 36 down to z 6.
    /// </summary>
    private const float ADDITIONAL_POS_COOF = 5f;

    /// <summary>
    /// Height given to the mesh bounds in Awake, which keeps their center and their x and z sizes;
    /// BoundsSize reports these bounds.
    /// </summary>
    private const float MESH_BOUNDS_SIZE_Y = 5f;
    
    #endregion

    /// <summary>
    /// Lane x positions from left to right; openedLines holds one flag per entry at the same index.
    /// </summary>
    private readonly List<int> availableX = new List<int>()
    {
        -2, 0, 2
    };

    [SerializeField]
    private Transform movingPart; // helicopter part

    [SerializeField]
    private Transform rotatingPart;

    [SerializeField]
    private Transform frisbeePart;

    /// <summary>
    /// Local z at which the moving part waits after spawning. IsMoving picks the speed so the part
    /// covers this distance while the player covers startPosition.
    /// </summary>
    [Override]
    [SerializeField]
    private float initialZPosition = 30; // start object position

    [Override]
    [SerializeField]
    private float startPosition = 30; // helicopter moving start point

    /// <summary>
    /// Scaled into the spawner's space when movement starts; below the scaled z, the tilt and lane
    /// logic runs.
    /// </summary>
    [Override]
    [SerializeField]
    private float posChangeDist = 30; // distance for change position & rotation until collider intersect charactor

    /// <summary>
    /// Scaled the same way; at or below the scaled z, the tilt and lane logic no longer runs.
    /// </summary>
    [Override]
    [SerializeField]
    private float saveZoneRange = 5; // in local space

    [Override]
    [SerializeField]
    private List<bool> openedLines = new List<bool> { true, true, true };

    [SerializeField]
    private bool isGizmosShowed;

    [SerializeField]
    private AnimationCurve strafeX;

    [SerializeField]
    private AnimationCurve strafeY;

    [SerializeField]
    private AnimationCurve rotateX;

    [SerializeField]
    private AnimationCurve rotateZ;

    [SerializeField]
    private AnimationCurve sameLineRotateZ;

    [SerializeField]
    private Shadow animatedShadow;

    [SerializeField]
    private Collider[] collidersToCheck;

    private float phaseTime;
    private float phaseCooldownTime;
    private float speed;
    private float phaseTimer;
    private float deltaX;

    private int nextXPosition; // line to which move

    private bool isPhaseComplete;
    private bool isRotated;
    private bool isAccelerationOn;
    private bool isMoving;
    private Rigidbody movePartRigidbody;

    /// <summary>
    /// posChangeDist and saveZoneRange scaled when movement starts, then compared with the
    /// rigidbody's z.
    /// </summary>
    private float globalPosChangeDist;
    private float globalSaveZoneRange;

    /// <summary>
    /// World y of the moving part's parent at pool creation; MoveDown's curve value is added to it
    /// on every step.
    /// </summary>
    private float initialYPos;

    /// <summary>
    /// The transform that all rotation coroutines turn, set to rotatingPart on pool creation.
    /// </summary>
    private Transform helicopterPart;

    #region monobeh

    protected override void Awake()
    {
        base.Awake();
        MeshBounds = new Bounds(MeshBounds.center, new Vector3(MeshBounds.size.x, MESH_BOUNDS_SIZE_Y, MeshBounds.size.z));
    }

    private void OnEnable()
    {
        GameManager.OnFixedUpdate += WorldFixedUpdate;
    }

    private void OnDisable()
    {
        GameManager.OnFixedUpdate -= WorldFixedUpdate;
    }

    /// <summary>
    /// When enabled in the inspector, draws the waiting distance ahead of the root, the start
    /// trigger distance behind it in red and the safe zone behind the moving part in green.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (isGizmosShowed)
        {
            Gizmos.DrawCube(CachedTransform.position + new Vector3(0, 0.1f, initialZPosition * 0.5f), new Vector3(1, 0.1f, initialZPosition));

            Gizmos.color = Color.red;
            Gizmos.DrawCube(CachedTransform.position - new Vector3(0, 0.1f, startPosition * 0.5f), new Vector3(1, 0.1f, startPosition));

            Gizmos.color = Color.green;
            Gizmos.DrawCube(movingPart.position - new Vector3(0, -0.5f, saveZoneRange * 0.5f), new Vector3(0.5f, 0.1f, saveZoneRange));
        }
    }

    #endregion

    #region properties

    /// <summary>
    /// Looked up on first use; the rigidbody receives SetDefaultSettings only then, when it is
    /// found.
    /// </summary>
    private Rigidbody MovePartRigidbody
    {
        get
        {
            if (movePartRigidbody == null)
            {
                movePartRigidbody = movingPart.GetComponent<Rigidbody>();

                if (movePartRigidbody != null)
                {
                    movePartRigidbody.SetDefaultSettings();
                }
            }

            return movePartRigidbody;
        }
    }

    private bool IsMoving
    {
        get
        {
            return isMoving;
        }
        set
        {
            if (isMoving != value)
            {
                isMoving = value;
                if (value)
                {
                    // The part covers initialZPosition while the player covers startPosition. For
                    // example, 30 / (30 / 20) gives 20 at a player speed of 20.
                    speed = initialZPosition / (startPosition / (SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed));

                    var currentZPos = movingPart.localPosition.z;

                    // Assigning parent keeps the world position, so the local z changes. The ratio
                    // below converts distances into the spawner's space: local z 30 becoming 45
                    // gives 1.5 and turns a posChangeDist of 30 into 45.
                    movingPart.parent = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.transform;

                    var currentZDifference = movingPart.localPosition.z / currentZPos;
                    globalPosChangeDist = posChangeDist * currentZDifference;
                    globalSaveZoneRange = saveZoneRange * currentZDifference;
                }
                else
                {
                    // Stopping puts the moving part back under this object.
                    movingPart.parent = CachedTransform;
                }
            }
        }
    }

    private bool IsRotated
    {
        get
        {
            return isRotated;
        }

        set
        {
            // The tilt coroutine starts only on the first transition to true. OnCreateFromPool
            // clears the field directly, so the next spawn tilts again.
            if (!isRotated)
            {
                StartCoroutine(RotateX());
            }

            isRotated = value;
        }
    }

    private bool IsPhaseComplete
    {
        get
        {
            return isPhaseComplete;
        }
        set
        {
            isPhaseComplete = value;
        }
    }

    private bool IsLineOpened
    {
        get
        {
            for (int i = 0; i < availableX.Count; ++i)
            {
                if (Mathf.Abs(availableX[i] - nextXPosition) < EPSILON && openedLines[i])
                {
                    return true;
                }
            }

            return false;
        }
    }

    public override Vector3 ActualPosition
    {
        get
        {
            return movingPart.position;
        }
    }

    public List<bool> OpenedLines
    {
        get
        {
            return openedLines;
        }

        set
        {
            openedLines = value;
        }
    }

    public float SafeZoneRange
    {
        get
        {
            return saveZoneRange;
        }

        set
        {
            saveZoneRange = value;
        }
    }

    public float InitialZPosition
    {
        get
        {
            return initialZPosition;
        }

        set
        {
            initialZPosition = value;
        }
    }

    public float PhaseTime
    {
        get
        {
            return phaseTime;
        }

        set
        {
            phaseTime = value;
        }
    }

    public float PhaseCooldownTime
    {
        get
        {
            return phaseCooldownTime;
        }

        set
        {
            phaseCooldownTime = value;
        }
    }

    public float StartPosition
    {
        get
        {
            return startPosition;
        }

        set
        {
            startPosition = value;
        }
    }

    public float PosChangeDist
    {
        get
        {
            return posChangeDist;
        }

        set
        {
            posChangeDist = value;
        }
    }

    public override bool IsHidden
    {
        get
        {
            return base.IsHidden;
        }

        set
        {
            base.IsHidden = value;

            if (value)
            {
                // Hiding stops movement and so puts the moving part back under this object.
                IsMoving = false;
            }
        }
    }

    public bool IsRunning
    {
        get
        {
            return IsMoving;
        }
    }

    #region ISlowDownable

    /// <summary>
    /// The slowdown members report the moving part's world position and the mesh bounds size.
    /// </summary>
    public Vector3 CurrentPosition
    {
        get
        {
            return ActualPosition;
        }
    }

    public Vector3 BoundsSize
    {
        get
        {
            return MeshBounds.size;
        }
    }

    /// <summary>
    /// Rigidbody z at or below which the part stops moving; it is reset to the manager's minimum on
    /// each pool creation.
    /// </summary>
    public float TargetDistanceToStop
    {
        get;
        set;
    }

    #endregion

    #endregion

    #region Nested Prefab (its values)
    
    /// <summary>
    /// Copies the editor values from the old prefab's helicopter. OpenedLines receives the same
    /// list instance, not a copy.
    /// </summary>
    public override void OverridePrefab(GameObject oldPrefab)
    {
        base.OverridePrefab(oldPrefab);
        var helicopter = oldPrefab.GetComponent<Helicopter>();
        if (helicopter != null)
        {
            InitialZPosition = helicopter.InitialZPosition;
            
            StartPosition = helicopter.StartPosition;
            PosChangeDist = helicopter.PosChangeDist;
            OpenedLines = helicopter.OpenedLines;
            SafeZoneRange = helicopter.SafeZoneRange;
        }
    }

    #endregion

    #region objectpool callback

    public override void OnCreateFromPool()
    {
        base.OnCreateFromPool();

        // The part waits at the first strafeY value, initialZPosition ahead along local z.
        movingPart.localPosition = new Vector3(0, GetMaxYPos(), initialZPosition);
        initialYPos = movingPart.parent.position.y;

        IsPhaseComplete = false;
        // The field is written directly, bypassing the setter, so no tilt starts here.
        isRotated = false;

        if (frisbeePart != null)
        {
            frisbeePart.gameObject.SetActive(false);
        }

        if (rotatingPart != null)
        {
            rotatingPart.gameObject.SetActive(true);
            // Starts at the first keys of rotateX and rotateZ.
            rotatingPart.transform.eulerAngles = new Vector3(rotateX.keys[0].value, 0, rotateZ.keys[0].value);
        }

        helicopterPart = rotatingPart;

        // At speed 30 this is 1 - 30/60 = 0.5, then limited to at most 0.3. At speed 54 it is 0.1.
        var randomOffsetStep = 1f - SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed / MAX_SPEED;
        randomOffsetStep = Mathf.Min(randomOffsetStep, MINIMUM_TIMERS_TIME);

        phaseTime = randomOffsetStep;
        phaseCooldownTime = randomOffsetStep;
        phaseTimer = phaseTime;

        TargetDistanceToStop = SlowDownableObstacleManager.MIN_TARGET_DISTANCE;

        SoundsManager.Play("HelicopterLoop", movingPart);
    }

    public override void OnReturnToPool()
    {
        // The part is reparented back before the base pooling runs, so it is pooled together with
        // this object.
        IsMoving = false;
        base.OnReturnToPool();
    }

    #endregion

    #region level components delegates

    /// <summary>
    /// Only colliders on the moving part count, not ones on the root.
    /// </summary>
    public override Collider[] GetColliders()
    {
        return movingPart.GetComponentsInChildren<Collider>();
    }

    /// <summary>
    /// Any contact, not just a full one, makes the player show the full-collision reaction.
    /// </summary>
    protected override void OnPlayerAnyCollision(Collider my, Collider other)
    {
        SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
    }

    #endregion

    #region logic

    private void WorldFixedUpdate()
    {
        // Nothing moves while the obstacle is destroyed or the game is not in the running state.
        if (!IsDestroyed)
        {
            if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
            {
                #region moving and rotate
                if (!IsMoving)
                {
                    // Movement starts once the root is less than startPosition ahead of the player
                    // in z.
                    if (CachedTransform.position.z - SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.z < startPosition)
                    {
                        IsMoving = true;
                    }
                }
                else if (MovePartRigidbody.position.z <= TargetDistanceToStop)
                {
                    // At or past the stop distance, the speed is zeroed and this step makes no
                    // move and no collision checks; IsMoving stays true.
                    speed = 0;
                }
                else
                {
                    var deltaZ = speed * Time.deltaTime + GameManager.fixedUpdateDelta;
                    // The window is globalSaveZoneRange < z <= globalPosChangeDist. Inside it, the
                    // part tilts once and compares lanes with the player.
                    if (MovePartRigidbody.position.z <= globalPosChangeDist)
                    {
                        if (MovePartRigidbody.position.z > globalSaveZoneRange)
                        {
                            if (!IsRotated)
                            {
                                IsRotated = true;
                            }

                            if (!IsPhaseComplete)
                            {
                                if (Mathf.Abs(MovePartRigidbody.position.x - SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.x) > EPSILON)
                                {
                                    if (phaseTimer < phaseTime)
                                    {
                                        phaseTimer += Time.deltaTime;
                                    }
                                    else
                                    {
                                        phaseTimer = 0;
                                    }
                                }
                            }

                            if (!IsPhaseComplete)
                            {
                                // This happens once per spawn, when both x positions fall in the
                                // same lane, and starts the roll along sameLineRotateZ. For
                                // example, x 1.5 and x 2.2 both map to 2.
                                if (GetCurrentLine(MovePartRigidbody.position.x) == GetCurrentLine(SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.x))
                                {
                                    IsPhaseComplete = true;
                                    StartCoroutine(SameLineRotateZ());
                                }
                            }
                        }
                    }

                    // Each listed collider is passed with this step's deltaZ to the player's
                    // collision tracker before the part is moved.
                    foreach (var myCollider in collidersToCheck)
                    {
                        SingletonMonoBehaviour<Actor>.Instance.collisionTracker.CheckDynamicObstacle(myCollider, deltaZ);
                    }

                    // x is shifted by deltaX, which is then cleared; y follows MoveDown; z
                    // advances by deltaZ toward the player.
                    var endPosition = new Vector3(MovePartRigidbody.position.x - deltaX, initialYPos + MoveDown(), MovePartRigidbody.position.z - deltaZ);
                    MovePartRigidbody.SmartMovePosition(endPosition);

                    deltaX = 0;
                    animatedShadow.UpdateShadow(false);
                }
                #endregion
            }
        }
    }

    private IEnumerator StrafeMove()
    {
        var startXPos = MovePartRigidbody.position.x;
        var isMovingLeft = nextXPosition < MovePartRigidbody.position.x;
        var isMovingTwoLines = GetCurrentLine(MovePartRigidbody.position.x) == -nextXPosition;

        var strafeTime = strafeX.keys[strafeX.keys.Length - 1].time;
        var timer = 0f;
        while (timer < strafeTime)
        {
            var posX = strafeX.Evaluate(timer) * (isMovingTwoLines ? 2f : 1f);
            deltaX += MovePartRigidbody.position.x - (startXPos + (isMovingLeft ? -posX : posX));

            yield return null;
            timer += Time.deltaTime * (speed / NORMAL_SPEED);
        }

        deltaX += MovePartRigidbody.position.x - GetCurrentLine(MovePartRigidbody.position.x);
    }
    
    /// <summary>
    /// Drives the x angle along rotateX, with time scaled by speed / NORMAL_SPEED, then snaps the
    /// angle to the last key's value.
    /// </summary>
    private IEnumerator RotateX()
    {
        var rotateTime = rotateX.keys[rotateX.keys.Length - 1].time;
        var timer = 0f;
        while (timer < rotateTime)
        {
            helicopterPart.eulerAngles = new Vector3(rotateX.Evaluate(timer), helicopterPart.eulerAngles.y, helicopterPart.eulerAngles.z);

            yield return null;
            timer += Time.deltaTime * (speed / NORMAL_SPEED);
        }

        helicopterPart.eulerAngles = new Vector3(rotateX.keys[rotateX.keys.Length - 1].value, helicopterPart.eulerAngles.y, helicopterPart.eulerAngles.z);
    }

    private IEnumerator RotateZ()
    {
        var rotateTime = rotateZ.keys[rotateZ.keys.Length - 1].time;
        var startAngleZ = helicopterPart.transform.eulerAngles.z;
        var isMovingLeft = nextXPosition < MovePartRigidbody.position.x;

        var timer = 0f;

        
        while (timer < rotateTime)
        {
            helicopterPart.transform.eulerAngles = new Vector3(helicopterPart.eulerAngles.x, helicopterPart.eulerAngles.y, 
                                                isMovingLeft ? startAngleZ + rotateZ.Evaluate(timer) : startAngleZ - rotateZ.Evaluate(timer));
            
            yield return null;
            timer += Time.deltaTime * (speed / NORMAL_SPEED);
        }

        helicopterPart.transform.eulerAngles = new Vector3(helicopterPart.eulerAngles.x, helicopterPart.eulerAngles.y, rotateZ.keys[rotateZ.keys.Length - 1].value);
    }

    /// <summary>
    /// Sets the z angle to absolute values from sameLineRotateZ, with the same speed-scaled timer,
    /// and ends on the last key's value.
    /// </summary>
    private IEnumerator SameLineRotateZ()
    {
        var rotateTime = sameLineRotateZ.keys[sameLineRotateZ.keys.Length - 1].time;

        var timer = 0f;
        while (timer < rotateTime)
        {
            helicopterPart.transform.eulerAngles = new Vector3(helicopterPart.eulerAngles.x, helicopterPart.eulerAngles.y, sameLineRotateZ.Evaluate(timer));

            yield return null;
            timer += Time.deltaTime * (speed / NORMAL_SPEED);
        }

        helicopterPart.transform.eulerAngles = new Vector3(helicopterPart.eulerAngles.x, helicopterPart.eulerAngles.y, sameLineRotateZ.keys[sameLineRotateZ.keys.Length - 1].value);
    }

    /// <summary>
    /// Maps an x position to a lane: -1.5 gives -2, 0.7 and exactly 1 give 0, and 1.2 gives 2.
    /// </summary>
    private int GetCurrentLine(float pos)
    {
        if (pos < LEFT_LINE)
        {
            return availableX[0];
        }
        else if (pos > RIGHT_LINE)
        {
            return availableX[2];
        }

        return availableX[1];
    }

    private float GetMinYPos()
    {
        return strafeY.keys[strafeY.keys.Length - 1].value;
    }

    /// <summary>
    /// Value of the first strafeY key, which is the height the part starts at.
    /// </summary>
    private float GetMaxYPos()
    {
        return strafeY.keys[0].value;
    }

    /// <summary>
    /// With globalPosChangeDist 30: z 36 gives time 0, z 21 gives 0.5, and z 6 or lower gives 1.
    /// Only the upper end is capped, so z above 36 gives a negative time.
    /// </summary>
    private float MoveDown()
    {
        var timer = 1f - (MovePartRigidbody.position.z - (globalPosChangeDist / ADDITIONAL_POS_COOF)) / globalPosChangeDist;
        return strafeY.Evaluate(timer > 1 ? 1 : timer);
    }

    #endregion
}
