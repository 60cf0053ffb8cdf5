/*
 * Runs a bear obstacle whose moving part waits at its spawn offset until the actor comes within
 * startPosition, then is reparented under the floor chunk spawner and driven toward the actor on
 * each world fixed update. Motion goes through the part's Rigidbody: z shrinks by a per-step
 * delta, and x is corrected by deltaX, which the StrafeMove coroutine accumulates for the next
 * step to apply and clear. Player collisions, hiding and pool return flip state properties whose
 * setters drive the animator, the run sound root and the shadow. Pool creation resets the timers,
 * the horn distance and the stop distance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Random = UnityEngine.Random;

public class TeddyBear : LevelComponentObstacle, ISlowDownable, INestedPrefab
{
  private const float ONE_LINE_RANGE = 2.0f;
  private const float MAX_SPEED = 60f;
  private const float MINIMUM_TIMERS_TIME = .3f;
  private const float DEFAULT_TIMERS_TIME = 1.0f;
  /// <summary>
  /// X thresholds that GetCurrentLine uses to sort a position into a lane; these are not the lane
  /// centres.
  /// </summary>
  private const float LEFT_LINE = -1f;
  private const float RIGHT_LINE = 1f;
  private const float NORMAL_SPEED = 25f;
  private const float MIN_DISTANCE_FROM_BUDDY_TO_PLAY_HORN = 10f;
  private const float MAX_DISTANCE_FROM_BUDDY_TO_PLAY_HORN = 20f;
  private const float EPSILON = .01f;

  private readonly int STRAFE_LEFT_HASH = Animator.StringToHash("StrafeLeft");
  private readonly int STRAFE_RIGHT_HASH = Animator.StringToHash("StrafeRight");
  /// <summary>
  /// Lane centre x values; the index of each entry matches the same index in openedLines.
  /// </summary>
  private readonly List<int> availableX = new List<int> { -2, 0, 2 };

  private readonly int PlayFatalityHash = Animator.StringToHash("PlayFatality");
  private readonly int IsFatalityFlippedHash = Animator.StringToHash("IsFatalityFlipped");
  private readonly int KillHash = Animator.StringToHash("Kill");
  private readonly int ShowDeathResultSceneHash = Animator.StringToHash("ShowDeathResultScene");


  [SerializeField] private Animator bearAnimator;
  [SerializeField] private Transform movingPart;
  [SerializeField, Override] private float initialZPosition = 30f;
  [SerializeField, Override] private float startPosition = 30f;
  [SerializeField, Override] private float posChangeDist = 30.0f;
  [SerializeField, Override] private float saveZoneRange = 5.0f;
  /// <summary>
  /// Lane mask with one entry per availableX slot, in left, centre, right order.
  /// </summary>
  [SerializeField, Override] private List<bool> openedLines = new List<bool>() { true, true, true };
  [SerializeField] bool isGizmosShowed;
  [SerializeField] AnimationCurve strafeX;
  [SerializeField] Transform view;
  [SerializeField] Shadow shadow;
  [SerializeField] Collider[] collidersToCheck;


  [SerializeField] GameObject runSoundRoot;

  private float phaseTime;
  private float phaseCooldownTime;
  private float speed;
  private float phaseTimer;
  private int nextXPosition;
  private float minYPosition;
  private bool isPhaseComplete;
  private bool isFatalityPlaying;
  private bool isDeathAnimationPlaying;
  /// <summary>
  /// Random z threshold, rolled once per pool cycle, at which the horn flag is raised.
  /// </summary>
  private float distanceFromBuddyToPlayHorn;
  private bool isHornAudioPlayed;
  private Rigidbody movePartRigidbody;
  private bool isMoving;
  /// <summary>
  /// posChangeDist and saveZoneRange rescaled into the floor chunk spawner's local space when the
  /// bear starts moving.
  /// </summary>
  private float globalPosChangeDist;
  private float globalSaveZoneRange;
  /// <summary>
  /// X correction queued by StrafeMove; WorldFixedUpdate subtracts it from the Rigidbody position
  /// and then resets it to zero.
  /// </summary>
  private float deltaX;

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
  public float SaveZoneRange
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
  public override bool IsHidden
  {
    get { return base.IsHidden; }
    // Only a true value does anything: it removes the gun target lock, stops the run, starts the
    // death animation and marks the obstacle destroyed. The base value is not changed here.
    set
    {
      if (value)
      {
        SingletonMonoBehaviour<GunViewController>.Instance.HideTargetLockForObstacle(this);

        IsMoving = false;
        IsDeathAnimationPlaying = true;
        IsDestroyed = true;
      }
    }
  }

  public bool IsRunning
  {
    get { return IsMoving; }
  }

  public Vector3 CurrentPosition
  {
    get { return ActualPosition; }
  }

  public Vector3 BoundsSize
  {
    get { return MeshBounds.size; }
  }

  public float TargetDistanceToStop { get; set; }

  /// <summary>
  /// Copies the lane mask and distances from the old prefab's bear and does nothing if that prefab
  /// has none. The lane list is assigned by reference, so both objects share one list.
  /// </summary>
  public void OverridePrefab(GameObject oldPrefab)
  {
    TeddyBear tb = oldPrefab.GetComponent<TeddyBear>();

    if (tb != null)
    {
      OpenedLines = tb.OpenedLines;
      InitialZPosition = tb.InitialZPosition;
      StartPosition = tb.StartPosition;
      PosChangeDist = tb.PosChangeDist;
      SaveZoneRange = tb.SaveZoneRange;
    }
  }

  bool IsMoving
  {
    get
    {
      return isMoving;
    }
    // Only a real change does anything. Starting the run fixes the speed and moves the moving part
    // under the spawner; stopping the run returns it under this object.
    set
    {
      if (isMoving != value)
      {
        isMoving = value;

        if (value)
        {
          // The speed is chosen so the bear covers initialZPosition in the time the actor needs to
          // cover startPosition. For example, 30 / (30 / 20) gives 20.
          speed = initialZPosition / (startPosition / SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed);

          var initLen = movingPart.localPosition.z;

          movingPart.parent = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.transform;
          
          // Setting the parent keeps the world position, so the new local z divided by the old one
          // gives the scale between the two spaces. For example, 30 becoming 60 gives 2, which
          // doubles both distances.
          float mult = movingPart.localPosition.z / initLen;
          globalPosChangeDist = posChangeDist * mult;
          globalSaveZoneRange = saveZoneRange * mult;
        }
        else
        {
          movingPart.parent = CachedTransform;
        }
      }
    }
  }

  /// <summary>
  /// The Rigidbody is found lazily, and default settings are applied only on the call that first
  /// finds it.
  /// </summary>
  Rigidbody MovePartRigidbody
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

  bool IsHornAudioPlayed
  {
    get
    {
      return isHornAudioPlayed;
    }
    set
    {
      if (isHornAudioPlayed != value)
      {
        isHornAudioPlayed = value;

        if (value)
        {
          if (TraceXLine(SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.x))
          {
          }
        }
      }
    }
  }

  bool IsDeathAnimationPlaying
  {
    get
    {
      return isDeathAnimationPlaying;
    }
    set
    {
      // The run sound root is always the inverse of this flag. True stops any strafe coroutine,
      // fires Kill and hides the shadow; false clears that trigger and shows the shadow again.
      isDeathAnimationPlaying = value;

      runSoundRoot.SetActive(!value);

      if (value)
      {
        StopAllCoroutines();

        bearAnimator.SetTrigger(KillHash);

        shadow.gameObject.SetActive(false);
      }
      else
      {
        bearAnimator.ResetTrigger(KillHash);

        shadow.gameObject.SetActive(true);
      }
    }
  }
  bool IsFatalityPlaying
  {
    get
    {
      return isFatalityPlaying;
    }
    set
    {
      // True stops strafing and the run sound and plays the fatality, mirrored when the actor's
      // DeathTrackId is negative. False restores the view's 180 degree yaw.
      isFatalityPlaying = value;

      if (isFatalityPlaying)
      {
        StopAllCoroutines();

        runSoundRoot.SetActive(false);

        bearAnimator.SetBool(IsFatalityFlippedHash, SingletonMonoBehaviour<Actor>.Instance.DeathTrackId < 0);

        bearAnimator.SetTrigger(PlayFatalityHash);

        shadow.gameObject.SetActive(false);
      }
      else
      {
        view.localRotation = Quaternion.Euler(0f, 180f, 0f);

        shadow.gameObject.SetActive(true);
      }
    }
  }
  bool IsPhaseComplete
  {
    get
    {
      return isPhaseComplete;
    }
    set
    {
      // Each true assignment starts a new StrafeMove coroutine.
      isPhaseComplete = value;
      if (isPhaseComplete)
      {
        StartCoroutine(StrafeMove());
      }
    }
  }
  /// <summary>
  /// True only when nextXPosition equals one of the lane centres and that lane's openedLines entry
  /// is set; any other value gives false.
  /// </summary>
  bool IsLineOpened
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


  /// <summary>
  /// The subscription is paired with OnDisable, so an inactive or pooled bear receives no world
  /// updates.
  /// </summary>
  void OnEnable()
  {
    GameManager.OnFixedUpdate += WorldFixedUpdate;
  }

  void OnDisable()
  {
    GameManager.OnFixedUpdate -= WorldFixedUpdate;
  }

  void OnDrawGizmos()
  {
    // The bands show, in order: the spawn offset ahead of the root, the trigger distance behind it
    // in magenta, and the save zone behind the moving part in green.
    if (isGizmosShowed)
    {
      Gizmos.DrawCube(
        CachedTransform.position + new Vector3(0, 0.1f, initialZPosition * 0.5f),
        new Vector3(1f, 0.1f, initialZPosition));

      Gizmos.color = Color.magenta;
      Gizmos.DrawCube(
        CachedTransform.position - new Vector3(0, 0.1f, startPosition * 0.5f),
        new Vector3(1f, 0.1f, startPosition));

      Gizmos.color = Color.green;
      Gizmos.DrawCube(
        movingPart.position - new Vector3(0, -0.5f, saveZoneRange * 0.5f),
        new Vector3(0.5f, 0.1f, saveZoneRange));
    }
  }

  public override void OnCreateFromPool()
  {
    base.OnCreateFromPool();

    IsDeathAnimationPlaying = false;
    // The moving part is put back at its spawn offset under this object.
    movingPart.localPosition = new Vector3(0, 0, initialZPosition);

    IsPhaseComplete = false;
    // The value falls as the actor speeds up and is capped at 0.3. For example, a speed of 30
    // gives 1 - 0.5 = 0.5, which the cap turns into 0.3.
    float Timers = 1f - SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed / MAX_SPEED;
    Timers = Mathf.Min(Timers, MINIMUM_TIMERS_TIME);
    phaseTime = Timers;
    phaseCooldownTime = Timers;
    phaseTimer = phaseTime;

    IsFatalityPlaying = false;

    distanceFromBuddyToPlayHorn = Random.Range(MIN_DISTANCE_FROM_BUDDY_TO_PLAY_HORN, MAX_DISTANCE_FROM_BUDDY_TO_PLAY_HORN);
    IsHornAudioPlayed = false;
    TargetDistanceToStop = SlowDownableObstacleManager.MIN_TARGET_DISTANCE;

    // N.B.: идет без остановки. Надо проигрывать только пока медведь не мертв, и прятать его саунд рут именно так
    SoundsManager.Play("BearLoop", runSoundRoot.transform);
  }

  /// <summary>
  /// The run is stopped first so the moving part is reparented back under this object before the
  /// base pool logic runs.
  /// </summary>
  public override void OnReturnToPool()
  {
    IsMoving = false;
    IsDeathAnimationPlaying = false;

    base.OnReturnToPool();
  }

  public override void SetPosition(Vector3 relativePosition, Vector3 chunkPosition, float positionScale)
  {
    // Only z is scaled. For example, a relative z of 10 with a scale of 1.5 places the bear 15
    // units past the chunk position on z.
    CachedTransform.position = new Vector3(relativePosition.x, relativePosition.y, relativePosition.z * positionScale) + chunkPosition;
  }

  public void ShowDeathResultScene()
  {
    shadow.gameObject.SetActive(false);
    // The moving part is snapped back onto the root before the result-scene trigger fires.
    movingPart.localPosition = Vector3.zero;
    bearAnimator.SetTrigger(ShowDeathResultSceneHash);
  }

  void WorldFixedUpdate()
  {
    // Nothing happens once the bear is destroyed, outside the running state, or during a fatality.
    if (!IsDestroyed && (GameStateMachine.Instance.CurrentState == GameState.IsRunning))
    {
      if (!IsFatalityPlaying)
      {
        if (!IsMoving)
        {
          // The run starts when the gap along z between this root and the actor drops below
          // startPosition.
          if (CachedTransform.position.z - SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.z < startPosition)
          {
            IsMoving = true;
          }
        }
        else
        {
          // When the part's z reaches TargetDistanceToStop, the speed is set to zero and that step
          // does no movement, collision checks or horn check.
          if (MovePartRigidbody.position.z <= TargetDistanceToStop)
          {
            speed = 0f;
          }
          else
          {
            var speedDelta = speed * Time.deltaTime + GameManager.fixedUpdateDelta;

            if (MovePartRigidbody.position.z <= globalPosChangeDist)
            {
              if (MovePartRigidbody.position.z > globalSaveZoneRange && !IsPhaseComplete)
              {
                bool isNeedToInvoke = Mathf.Abs(MovePartRigidbody.position.x - SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.x) > EPSILON;

                if (isNeedToInvoke)
                {
                  if (phaseTimer < phaseTime)
                  {
                    phaseTimer += Time.deltaTime;
                  }
                  else
                  {
                    phaseTimer = 0f;
                  }
                }
              }
            }

            // Dynamic collision is checked for every listed collider with this step's travel
            // distance, before the part moves.
            foreach (var collider in collidersToCheck)
            {
              SingletonMonoBehaviour<Actor>.Instance.collisionTracker.CheckDynamicObstacle(collider, speedDelta);
            }

            // Subtracting deltaX puts x on the strafe target StrafeMove computed, while z advances
            // by speedDelta.
            var position = new Vector3(MovePartRigidbody.position.x - deltaX, MovePartRigidbody.position.y, MovePartRigidbody.position.z - speedDelta);
            MovePartRigidbody.SmartMovePosition(position);
            deltaX = 0f;

            shadow.UpdateShadow(false);

            // The horn flag is raised at most once per pool cycle, the first time z falls to the
            // rolled distance.
            if (!IsHornAudioPlayed)
            {
              if (MovePartRigidbody.position.z <= distanceFromBuddyToPlayHorn)
              {
                IsHornAudioPlayed = true;
              }
            }
          }
        }
      }
      // The shadow is refreshed on every running step, even while the bear is idle or stopped.
      shadow.UpdateShadow(false);
    }
  }


  protected override void OnPlayerAnyCollision(Collider my, Collider other)
  {
    // Once the death animation is playing, further hits are ignored; otherwise the run stops
    // before the fatality starts.
    if (IsDeathAnimationPlaying) return;

    IsMoving = false;
    IsFatalityPlaying = true;

    SingletonMonoBehaviour<Actor>.Instance.DisplayFullCollision(this, HitType);
  }


  private IEnumerator StrafeMove()
  {
    var startXPos = MovePartRigidbody.position.x;
    var isMovingLeft = nextXPosition < MovePartRigidbody.position.x;
    // The move spans two lanes when the current lane is the mirror of the target lane, for example
    // from -2 to 2; the curve's amplitude is then doubled.
    var isMovingTwoLines = GetCurrentLine(MovePartRigidbody.position.x) == -nextXPosition;
    // The strafe lasts until the time of the curve's last key, so the curve needs at least one
    // key.
    var strafeTime = strafeX.keys[strafeX.keys.Length - 1].time;
    var timer = 0f;

    bearAnimator.SetTrigger(isMovingLeft ? STRAFE_LEFT_HASH : STRAFE_RIGHT_HASH);

    while (timer < strafeTime)
    {
      var posX = strafeX.Evaluate(timer) * (isMovingTwoLines ? 2f : 1f);
      // The difference between the current x and the target is queued for the next step. For
      // example, start 0 moving right, a curve value of 0.5 and a current x of 0.2 give -0.3, so
      // the next step moves x to 0.5.
      deltaX += MovePartRigidbody.position.x - (startXPos + (isMovingLeft ? -posX : posX));
      yield return null;
      // Curve time runs in proportion to speed over NORMAL_SPEED, so at a speed of 50 the strafe
      // plays twice as fast.
      timer += Time.deltaTime * (speed / NORMAL_SPEED);
    }

    // The last correction snaps x to the centre of the lane it now lies in.
    deltaX += MovePartRigidbody.position.x - GetCurrentLine(MovePartRigidbody.position.x);
  }

  /// <summary>
  /// Positions below -1 map to -2, above 1 map to 2, and anything in between, including exactly ±1,
  /// maps to 0.
  /// </summary>
  int GetCurrentLine(float pos)
  {
    if (pos < LEFT_LINE)
    {
      return availableX[0];
    }

    if (pos > RIGHT_LINE)
    {
      return availableX[2];
    }

    return availableX[1];
  }

  void HideBear()
  {
    gameObject.SetActive(false);
  }
}
