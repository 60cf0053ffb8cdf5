/*
 * Drives a pooled train of carriages that waits until the actor is within startDistance along z,
 * then moves every carriage sideways and back toward the actor on each GameManager fixed step.
 * OnCreateFromPool picks a random direction and lays the carriages out from the positions captured
 * in Awake. The first step in range sets the speed, starts the ride sound and reparents the
 * carriages to the floor chunk spawner; OnReturnToPool parents them back under trainRoot. Update
 * shows smoke only while the first carriage is near the centre in x. DestroyCarriage reverses the
 * speed of the shot carriage and of the free carriages after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainHolder : LevelComponent, IPoolCallback, INestedPrefab {

    #region сonstants 

    /// <summary>
    /// The horn threshold is drawn from this range each time the train is taken from the pool.
    /// </summary>
    private const float MIN_DISTANCE_FROM_BUDDY_TO_PLAY_HORN = 8f;
    private const float MAX_DISTANCE_FROM_BUDDY_TO_PLAY_HORN = 16f;
    private const int SIDES_LIMIT = 4;

    #endregion

    [SerializeField]
    private ParticleSystem smoke;

    [Override]
    [SerializeField]
    private float trainInitialPosition;

    [SerializeField]
    [Override]
    private float startDistance;

    [SerializeField]
    private float carriagesSpeedCoof;

    [SerializeField]
    private float unconnectedSlowCoof = 4f;

    [SerializeField]
    private List<TrainCarriage> carriages;

    [SerializeField]
    private Transform trainRoot;

    private List<Vector3> carriagesLocalPositions = new List<Vector3>();

    private int moveSide = 0;

    private bool isSpeedSet;

    private float speed;

    private bool isParticlesPaused;

    private float distanceFromBuddyToPlayHorn;

    private bool isHornAudioPlayed;

    public bool IsDestroyed { get; set; }

    public List<TrainCarriage> Carriages {
        get {
            return carriages;
        }
    }

    /// <summary>
    /// The horn sounds only when this flips from false to true; setting false just re-arms it. It
    /// plays from the first carriage when there is more than one, otherwise from the holder.
    /// </summary>
    private bool IsHornAudioPlayed {
        get {
            return isHornAudioPlayed;
        }
        set {
            if (isHornAudioPlayed != value) {
                isHornAudioPlayed = value;
                if (value) {
                    Transform source = CachedTransform;
                    if (carriages.Count > 1) {
                        source = carriages[0].CachedTransform;
                    }

                    SoundsManager.Play("TrainHorn", source);
                }
            }
        }
    }

    public bool IsSpeedSet {
        get {
            return isSpeedSet;
        }
        set {
            isSpeedSet = value;
            if (isSpeedSet) {
                // The sideways speed covers trainInitialPosition in the time the actor needs to
                // cover startDistance, scaled by carriagesSpeedCoof. For example 10 / (40 / 20) *
                // 1 gives 5.
                speed = (trainInitialPosition / (startDistance / SingletonMonoBehaviour<Actor>.Instance.SpeedController.CurrentSpeed)) * carriagesSpeedCoof;
                foreach (TrainCarriage carriage in carriages) {
                    carriage.CurrentSpeed = speed;
                }
            }
        }
    }

    public bool IsParticlesPaused {
        get {
            return isParticlesPaused;
        }
        set {
            // Stop or Play runs on every assignment, even an unchanged one, so Update only assigns
            // when the state differs.
            if (value) {
                smoke.Stop();
            } else {
                smoke.Play();
            }

            isParticlesPaused = value;
        }
    }

    public bool IsShooted { get; private set; }

    public bool IsDestroyedInDash { get; set; }

    public float TrainInitialPosition {
        get {
            return trainInitialPosition;
        }
    }

    public float StartDistance {
        get {
            return startDistance;
        }
    }

    public void OnCreateFromPool() {
        IsParticlesPaused = true;

        // The int overload of Random.Range excludes its upper bound, so side is 0 or 1.
        int side = Random.Range(0, 2);

        moveSide = (side == 0) ? -1 : 1;
        for (int i = 0; i < carriages.Count; i++) {
            // side 1 turns each carriage 180 degrees around y, so it faces its direction of
            // travel.
            carriages[i].CachedTransform.localRotation = Quaternion.Euler(Vector3.up * side * 180);
            // Each carriage is shifted by trainInitialPosition to the chosen side of its layout
            // position. This relies on Awake having filled carriagesLocalPositions in the same
            // order.
            carriages[i].CachedTransform.localPosition = Vector3.right * moveSide * trainInitialPosition + carriagesLocalPositions[i];
        }

        // When moving in +1, positions are swapped end to end so the carriage order is reversed.
        // With 5 carriages, 0 swaps with 4 and 1 with 3, and 2 stays put.
        if (moveSide == 1) {
            int count = carriages.Count / 2;
            for (int i = 0; i < count; i++) {
                Vector3 trainCarriagePosition = carriages[i].CachedTransform.localPosition;

                carriages[i].CachedTransform.localPosition = carriages[carriages.Count - 1 - i].CachedTransform.localPosition;
                carriages[carriages.Count - 1 - i].CachedTransform.localPosition = trainCarriagePosition;
            }
        }

        distanceFromBuddyToPlayHorn = Random.Range(MIN_DISTANCE_FROM_BUDDY_TO_PLAY_HORN, MAX_DISTANCE_FROM_BUDDY_TO_PLAY_HORN);

        // Setting false does not recompute speed; that happens only when it becomes true in
        // WorldFixedUpdate.
        IsSpeedSet = false;
        IsShooted = false;
        IsDestroyedInDash = false;
        IsDestroyed = false;
        IsHornAudioPlayed = false;
    }

    /// <summary>
    /// Undoes the reparenting to the floor chunk spawner done when the train started.
    /// </summary>
    public void OnReturnToPool() {
        for (int i = 0; i < carriages.Count; i++) {
            carriages[i].CachedTransform.parent = trainRoot;
        }
    }

    public void OnPop() {
    }

    public void OnPush() {
    }

    public void OverridePrefab(GameObject oldPrefab) {
        TrainHolder oldTrain = oldPrefab.GetComponent<TrainHolder>();
        if (oldTrain != null) {
            startDistance = oldTrain.StartDistance;
            trainInitialPosition = oldTrain.TrainInitialPosition;
        }
    }

    /// <summary>
    /// Captures the prefab layout once, before any pool placement shifts the carriages.
    /// </summary>
    private void Awake() {
        for (int i = 0; i < carriages.Count; i++) {
            carriagesLocalPositions.Add(carriages[i].CachedTransform.localPosition);
        }
    }

    protected virtual void OnEnable() {
        GameManager.OnFixedUpdate += WorldFixedUpdate;
    }

    protected virtual void OnDisable() {
        GameManager.OnFixedUpdate -= WorldFixedUpdate;
    }

    private void Update() {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning) {
            // Smoke is off while the first carriage is more than 4 units from x = 0 on either
            // side.
            if (carriages[0].CachedTransform.position.x > 4f || carriages[0].CachedTransform.position.x < -4f) {
                if (!IsParticlesPaused) {
                    IsParticlesPaused = true;
                }
            } else {
                if (IsParticlesPaused) {
                    IsParticlesPaused = false;
                }
            }
        }
    }

    private void WorldFixedUpdate() {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning) {
            if ((CachedTransform.position.z - SingletonMonoBehaviour<Actor>.Instance.CachedTransform.position.z) < startDistance) {
                if (!IsSpeedSet) {
                    // This block runs once per activation, because IsSpeedSet stays true until the
                    // next pool creation.
                    IsSpeedSet = true;
                    SoundsManager.Play("TrainRide", carriages[0].CachedTransform);
                    foreach (TrainCarriage carriage in carriages) {
                        carriage.CachedTransform.parent = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.transform;
                    }
                }

                foreach (TrainCarriage carriage in carriages) {
                    // Each carriage moves back along z by fixedUpdateDelta and sideways by its own
                    // CurrentSpeed. A carriage given a negative speed by DestroyCarriage therefore
                    // drifts the opposite way.
                    carriage.CachedRigidbody.SmartMovePosition(carriage.CachedRigidbody.position - Vector3.forward * GameManager.fixedUpdateDelta + (moveSide * carriage.CurrentSpeed * Time.deltaTime * Vector3.left));
                }

                // This compares the holder's world z, not its gap to the actor, with the random
                // threshold.
                if (CachedTransform.position.z <= distanceFromBuddyToPlayHorn) {
                    IsHornAudioPlayed = true;
                }
            }
        }
    }

    /// <summary>
    /// Every carriage whose IsSpeedSet is still false is marked set, so later calls leave it alone.
    /// Only the shot carriage and those after it in the list are given a reversed speed of -speed /
    /// unconnectedSlowCoof; earlier ones keep their speed.
    /// </summary>
    public void DestroyCarriage(TrainCarriage carriage) {
        IsShooted = true;

        bool needToSlow = false;
        for (int i = 0; i < carriages.Count; i++) {
            if (!carriages[i].IsSpeedSet) {
                if (carriages[i] == carriage) {
                    needToSlow = true;
                    carriages[i].CurrentSpeed = -speed / unconnectedSlowCoof;
                }

                if (needToSlow) {
                    carriages[i].CurrentSpeed = -speed / unconnectedSlowCoof;
                }

                carriages[i].IsSpeedSet = true;
            }
        }
    }
}
