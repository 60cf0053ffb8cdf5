/*
 * Drives the player character of a lane-based runner. It turns move gestures into jumps, slides
 * and lane changes, moves the character each physics step along x and y, and turns obstacle
 * contacts into half hits or deaths. Gesture handlers set the target track, animator triggers and
 * flags. PostFixedUpdate then runs UpdatePosition, which raycasts for the highest land under the
 * character, eases x toward the target lane, and takes y from the jump height, an accelerator
 * curve, or a gravity fall. Update adds up distance and running time and logs mission progress
 * while the game state is IsRunning. Power-up setters (head start, market cart, monster truck,
 * Tenk, super gun) switch animator triggers, effects, run sound and gun state together, and most
 * members reach the animator through rigController.CurrentRig.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;
using ExtensionMethods;

/// <summary>
/// Other systems reach the single scene instance through
/// SingletonMonoBehaviour&lt;Actor&gt;.Instance. Nearly every member reads or writes the animator
/// of rigController.CurrentRig, so this code depends on a rig having been created first.
/// </summary>
public class Actor : SingletonMonoBehaviour<Actor> {

    /// <summary>
    /// Full layer-0 state paths that StrafeLeft and StrafeRight check to decide whether to set the
    /// strafe trigger.
    /// </summary>
    private const string STATE_STRAFE_RIGHT_NAME = "Strafe.StrafeRight";
    private const string STATE_STRAFE_LEFT_NAME = "Strafe.StrafeLeft";
    private const string STATE_RUN_NAME = "Base.Run";

    /// <summary>
    /// Clip names for the legacy Animation components: Down and Down2 play on downAnimation, and
    /// Jump plays on this object's own Animation.
    /// </summary>
    private const string DOWN_KEY = "Down";
    private const string DOWN_TWO_KEY = "Down2";
    private const string JUMP_KEY = "Jump";
    private const int SLIDE_STATES_COUNT = 2;

    /// <summary>
    /// fallSpeed goes back to this value on each jump, landing and full collision; UpdatePosition
    /// then adds gravity * dt to it while the character is airborne.
    /// </summary>
    public const float INITIAL_FALL_SPEED = 8.0f;

    /// <summary>
    /// Animator parameter hashes are computed once per instance, so SetTrigger, SetBool and
    /// SetInteger calls do not hash the name each time. Each string must match the animator
    /// controller's parameter name exactly.
    /// </summary>
    public readonly int AnimationStateIdHash = Animator.StringToHash("AnimationStateId");
    public readonly int EnterInActionHash = Animator.StringToHash("EnterInAction");
    public readonly int ShootHash = Animator.StringToHash("Shoot");
    public readonly int ResetHash = Animator.StringToHash("Reset");
    public readonly int ResetOnMapHash = Animator.StringToHash("ResetOnMap");
    public readonly int StartDashHash = Animator.StringToHash("StartDash");
    public readonly int StopDashHash = Animator.StringToHash("StopDash");
    public readonly int IsTutorialActiveHash = Animator.StringToHash("IsTutorialActive");
    public readonly int AppearOnMapHash = Animator.StringToHash("AppearOnMap");
    public readonly int DisappearOnMapHash = Animator.StringToHash("DisappearOnMap");

    public readonly int IsSlidingHash = Animator.StringToHash("isSliding");
    public readonly int IsHalfHitHash = Animator.StringToHash("isHalfHit");
    public readonly int IsFullHitHash = Animator.StringToHash("isFullHit");
    public readonly int IsDeadHash = Animator.StringToHash("isDead");

    public readonly int JumpHash = Animator.StringToHash("Jump");
    public readonly int JumpIdHash = Animator.StringToHash("JumpId");
    public readonly int ResetJumpHash = Animator.StringToHash("ResetJump");

    public readonly int StartHash = Animator.StringToHash("Start");

    public readonly int HipsRotationHash = Animator.StringToHash("HipsRotation");
    public readonly int EnableHeadstartHash = Animator.StringToHash("EnableHeadstart");
    public readonly int DisableHeadstartHash = Animator.StringToHash("DisableHeadstart");
    public readonly int EnableMonsterTruckHash = Animator.StringToHash("EnableMonster");
    public readonly int DisableMonsterTruckHash = Animator.StringToHash("DisableMonster");
    public readonly int MarketCartdownHash = Animator.StringToHash("MarketCartdown");
    public readonly int FallingFromSecondFloorHash = Animator.StringToHash("SecondFloorFalling");
    readonly int SLIDE_ID_PARAM_NAME_HASH = Animator.StringToHash("SlideId");
    readonly int IsStrafingHash = Animator.StringToHash("isStrafing");
    readonly int StrafeIdHash = Animator.StringToHash("StrafeID");
    readonly int PlayLandAnimationHash = Animator.StringToHash("PlayLandAnimation");
    readonly int HitTypeHash = Animator.StringToHash("HitType");
    readonly int FinishHash = Animator.StringToHash("Finish");

    /// <summary>
    /// Index of the animator layer whose weight IsGunLayerActivated sets to 1 or 0.
    /// </summary>
    const int ANIMATOR_GUN_LAYER = 1;

    /// <summary>
    /// Default for maxHalfHitsAmount, and the fallback passed to the remote half-hit switch. With
    /// 1, the first half hit already fills the count, so the next half hit inside HALF_HIT_TIME
    /// becomes a full collision.
    /// </summary>
    const int DEFAULT_MAX_HALF_HITS_AMOUNT = 1;
    /// <summary>
    /// Seconds, counted in the game state machine's delta time, that UpdateHalfHits waits before
    /// clearing the half-hit count.
    /// </summary>
    const float HALF_HIT_TIME = 5f;
    /// <summary>
    /// On death, ClearCoins returns to the pool every coin whose world z lies between -6 and 6.
    /// </summary>
    const float DISTANCE_TO_HIDE_COINS = 6f;
    /// <summary>
    /// A landed character above this y counts as on the second floor for mission logging.
    /// </summary>
    const float SECOND_FLOOR = 2f;
    /// <summary>
    /// Used only divided by four: a step up of more than 0.5 over heightBeforeJump can log the
    /// JumpOnBarDouble mission event.
    /// </summary>
    const float HEIGHT_RAYCAST_DISTANCE = 2f;

    const float BODY_HORIZONTAL_BOUNDS = 0.275f;

    /// <summary>
    /// Local y given to the global ground collider on every ground-height reset.
    /// </summary>
    const float DEFAULT_GROUND_COLLIDER_HEIGHT = -0.5f;

    const float DEFAULT_SPEED_ACCELERATION_MULTIPLIER = 1f;
    const float DEFAULT_ANIMATOR_SPEED = 1f;

    /// <summary>
    /// JumpId values for the animator. An ordinary jump sends 0, and AccelerateMovement picks 1, 2
    /// or 3 from the level component type.
    /// </summary>
    private const int ORDINARY_JUMP_ID = 0;
    private const int VENTILATOR_JUMP_ID = 1;
    private const int SPRING_JUMP_ID = 2;
    private const int ACCELERATOR_JUMP_ID = 3;

    /// <summary>
    /// StrafeID and SlideId values for the animator. GetStrafeId also maps track -1 to the left id
    /// and track 1 to the right id.
    /// </summary>
    private const int STRAFE_RIGHT_ANIMATION_ID = 1;
    private const int STRAFE_LEFT_ANIMATION_ID = 2;
    private const int DOWN_ANIMATION_ID = 1;
    private const int DOWN_TWO_ANIMATION_ID = 2;

    /// <summary>
    /// Outermost targets a strafe may set. Once a lane move finishes, UpdateXPostion clamps the
    /// track to half these bounds, so the resting lanes are -1, 0 and 1.
    /// </summary>
    public const int LEFT_TRACK = -2;
    public const int RIGHT_TRACK = 2;

    /// <summary>
    /// Tolerance in world units for treating the character as standing on the land height.
    /// </summary>
    const float LAND_OFFSET = 0.05f;
    const float LAND_RAYCAST_DISTANCE = 40f;

    /// <summary>
    /// Land raycasts start 20 units above the character and 0.15 behind it, and reach 40 units
    /// down, so land up to 20 units above or below the character is found.
    /// </summary>
    readonly Vector3 LandRaycastPosition = new Vector3(0, 20, -0.15f);

    /// <summary>
    /// Static events raised at the matching moments of a run: setup, start, reset, resurrection,
    /// hits, actions, lane changes, landings and every step of movement.
    /// </summary>
    public static event Action InitRunEvent;
    public static event Action RunStartedEvent;
    public static event Action ResetToStartEvent;
    public static event Action ResetMissionToStartEvent;
    public static event Action ResurrectEvent;
    public static event Action ActorActionEvent;
    public static event Action HalfHitEvent;
    public static event Action FullHitEvent;
    public static event Action<ObstacleHitType, int> BuddyDeathEvent;
    public static event Action JumpEvent;
    public static event Action StrafeLeftEvent;
    public static event Action StrafeRightEvent;
    public static event Action SlideEvent;
    public static event Action<Collider> LandEvent;
    public static event Action ActorMovedEvent;
    public static event Action<bool> OnAccelerated;

    [SerializeField]
    ActorSpeedController speedController;

    [SerializeField]
    BuddyGunCreator gunsCreator;

    /// <summary>
    /// A touch-began sets this while running, and each handled gesture clears it, so IsProcessEvent
    /// lets through at most one action per touch.
    /// </summary>
    public bool isNewTouch;

    bool isLanded = false;
    public bool IsLanded {
        get
        {
            return isLanded;
        }
        set
        {
            // Only a change of state does anything. Landing clears animatedHeightValue, which the
            // snap-down branch of UpdatePosition requires to be near zero.
            if (isLanded != value) {
                isLanded = value;
                if (value) {
                    animatedHeightValue = 0;
                }
            }
        }
    }

    bool isGunLayerActivated;

    /// <summary>
    /// A mid-air down gesture sets this. While it is set, UpdatePosition starts a Down2 slide as
    /// soon as the character is within 0.1 of the land height, then clears it.
    /// </summary>
    public bool isForcedDown;
    public bool isFullCollided;
    public bool isInvincible;
    /// <summary>
    /// Every LateUpdate sets this true, and a strafe or down gesture sets it false, so
    /// IsProcessEvent accepts at most one such gesture per frame.
    /// </summary>
    public bool isResetOnLateUpdate;

    /// <summary>
    /// Height offset added to heightBeforeJump while the Jump clip plays; this class only ever
    /// resets it to zero.
    /// </summary>
    public float animatedHeightValue = 0;
    /// <summary>
    /// Base height for jumps and accelerator curves. UpdatePosition also moves it up when the
    /// character is pushed onto higher flat land.
    /// </summary>
    public float heightBeforeJump = 0;
    /// <summary>
    /// Added to fallSpeed once per second of airborne time in UpdatePosition; a positive value
    /// makes the fall speed up.
    /// </summary>
    public float gravity;
    /// <summary>
    /// Fall speed set at once by a mid-air down gesture, replacing whatever speed the fall had.
    /// </summary>
    public float forceDownSpeed;

    public float queuedJumpLifeTime = 0;

    public float fallSpeed = INITIAL_FALL_SPEED;
    /// <summary>
    /// horizontalSpeed / trackWidth is the fraction of a lane change completed per second. For
    /// example, 10 and 2 give 5, so a lane move lasts 0.2 s.
    /// </summary>
    public float horizontalSpeed;
    public float trackWidth;

    bool isHeadstartEnabled;
    bool isMonsterTruckEnabled;
    bool isTenkEnabled;
    bool isMarketCartEnabled;

 
    bool isRunSoundPlayed;

    /// <summary>
    /// Half hits taken in the current window; UpdateHalfHits clears it, and IsHalfCollided compares
    /// it with maxHalfHitsAmount.
    /// </summary>
    int currentHalfHitsAmount;
    int maxHalfHitsAmount;

    bool isGamePaused;

    /// <summary>
    /// Key of the last fatality sound, kept so StopFatalitySound, called from Reset, can stop that
    /// sound.
    /// </summary>
    string fatalitySoundKey;

    /// <summary>
    /// Set when GameUI is shown. Run time and meters are logged for missions only after that.
    /// </summary>
    bool isBoostersShown;

    GameStateMachine cachedGameStateMachine;

    /// <summary>
    /// Non-null only during an accelerator, spring or ventilator ride. The MovAccelerator setter
    /// keeps isAccelerated in step with it.
    /// </summary>
    MovementAccelerator movAccelerator;
    bool isAccelerated;

    /// <summary>
    /// Last speed pushed to the animator. It starts at 0, so the first AnimatorSpeed write of 1
    /// reaches the animator.
    /// </summary>
    float animatorSpeed;

    bool isFallAnimationPlaying;

    Collider globalGroundCollider;

    [SerializeField]
    SlowMotion slowMotion;

    [SerializeField]
    MarketCart marketCart;

    [SerializeField]
    CharacterRigController rigController;

    bool isSuperGunEnable = false;

    Transform cachedTransform;
    /// <summary>
    /// X at which the current lane move started; UpdateXPostion lerps from here to the target lane
    /// centre.
    /// </summary>
    public float previousPos;
    /// <summary>
    /// Target lane index. Strafes move it between -2 and 2, and collisions, bounces and clamps in
    /// UpdateXPostion can rewrite it.
    /// </summary>
    int currentTrack = 0;
    /// <summary>
    /// Seconds since the current lane move started; multiplied by horizontalSpeed / trackWidth, it
    /// gives the lerp fraction.
    /// </summary>
    float horizontalMoveTime = 0;

    RaycastHit info;

    /// <summary>
    /// Seconds and meters built up since the last mission log; both are flushed once more than a
    /// second has passed.
    /// </summary>
    float timeTresholdToUpdateMissions;

    float passedMeters;

    /// <summary>
    /// Gates all gesture handling through IsProcessEvent. InitRun and ResetToStart clear it;
    /// GameUI.OnShown and the TouchActive setter can set it.
    /// </summary>
    bool touchActive;

    /// <summary>
    /// Obstacle of the last full collision, or null; RunBegan clears it.
    /// </summary>
    public LevelComponentObstacle lastCollided;

    /// <summary>
    /// Normalized slide-clip time after which IsEndOfSlideAnimation reports the slide as ending;
    /// 0.6 means 60% of the way through the clip.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
	float endTimeForSlideAnimation = 0.6f;

    /// <summary>
    /// Legacy Animation that plays the Down and Down2 slide clips; IsSliding is true while it is
    /// playing.
    /// </summary>
    public UnityEngine.Animation downAnimation;
    public GameObject switchCharactersRoot;
    public Transform rootColliders;

    public Transform magnet;
    public Shadow shadow;
    public BuddyCollisionTracker collisionTracker;

    /// <summary>
    /// Resolved through the current rig on every access, so after a rig swap it returns the new
    /// rig's animator.
    /// </summary>
    public Animator Animator {
        get { return rigController.CurrentRig.Animator; }
    }

    public CharacterRigController RigController {
        get { return rigController; }
    }

    public BuddyGunCreator GunsCreator {
        get {
            return gunsCreator;
        }
    }

    /// <summary>
    /// Reads a remote game config value with DEFAULT_MAX_HALF_HITS_AMOUNT as the fallback. Any
    /// value above zero lets DisplayHalfCollision start its coroutine; zero or less makes half hits
    /// do nothing.
    /// </summary>
    bool IsHalfHitAvailible {
        get {
            return SwrveCustomResourceManager.GetValue(SwrveCustomResourceManager.GAME_CONFIG_RES_KEY, "game.config.half_hit_availible", DEFAULT_MAX_HALF_HITS_AMOUNT) > 0;
        }
    }

    /// <summary>
    /// Bone transforms are looked up on the current rig's avatar on every access, so they follow
    /// rig swaps.
    /// </summary>
    public Transform Chest {
        get {
            return rigController.CurrentRig.Avatar.GetBoneTransform(HumanBodyBones.Chest);
        }
    }

    public Transform BudHips {
        get {
            return rigController.CurrentRig.Avatar.GetBoneTransform(HumanBodyBones.Hips);
        }
    }

    public MarketCart MarketCart {
        get {
            return marketCart;
        }
    }

    GameStateMachine CachedGameStateMachine {
        get {
            // Looks up GameStateMachine.Instance on first use and returns the cached reference
            // after that.
            if (cachedGameStateMachine == null) {
                cachedGameStateMachine = GameStateMachine.Instance;
            }
            return cachedGameStateMachine;
        }
    }

    /// <summary>
    /// True for a step in which UpdatePosition pushed the character up onto a slope collider;
    /// LateUpdate passes it to the shadow.
    /// </summary>
    public bool IsSlopeCollision {
        get ;
        private set;
    }

    MovementAccelerator MovAccelerator {
        get {
            return movAccelerator;
        }
        // Only a change does anything. isAccelerated follows the new value, and losing the
        // accelerator raises OnAccelerated(false). OnAccelerated(true) is raised only by
        // AccelerateMovement for accelerator components. Swapping one accelerator for another
        // raises neither.
        set {
            if (movAccelerator != value) {
                movAccelerator = value;
                isAccelerated = (movAccelerator != null);
                if (!isAccelerated) {
                    FireOnAcceleratedEvent(false);
                }
            }
        }
    }

    public float MovAcceleratorEstimatedTime {
        get {
            // Zero when no ride is active.
            return movAccelerator == null ? 0f : movAccelerator.AccelerationEstimatedTime;
        }
    }

    /// <summary>
    /// True while either the Dash or the SecondWind ability is active. While it is true, jumps and
    /// down gestures are ignored, full collisions return early, half hits are dropped, and lateral
    /// raycast hits fire their TriggerListeners directly.
    /// </summary>
    public bool IsImmortalRunEnabled {
        get {
            Ability[] arr = new Ability[] { SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility, SingletonMonoBehaviour<AbilityManager>.Instance.SecondWindAbility };

            bool enabled = false;
            foreach (Ability ability in arr) {
                enabled |= ability.IsActived;
            }
            return enabled;
        }
    }

    /// <summary>
    /// Plays or stops the Run sound only when the flag changes, so repeated sets neither restart
    /// nor re-stop it.
    /// </summary>
    public bool IsRunSoundPlayed {
        get { return isRunSoundPlayed; }
        private set {
            if(isRunSoundPlayed != value) {
                isRunSoundPlayed = value;

                if (isRunSoundPlayed) {
                    SoundsManager.Play("Run");
                } else {
                    SoundsManager.Stop("Run");
                }
            }
        }
    }

    int CurrentHalfHitsAmount {
        get {
            return currentHalfHitsAmount;
        }
        // Outside the tutorial, a count of 0 hides the helper bot. A count of exactly
        // maxHalfHitsAmount shows it and restarts the UpdateHalfHits timer. The coroutine is
        // started by name, so StopCoroutine with the same name can cancel a running timer first.
        // The timer starts only when the count reaches the max.
        set {
            currentHalfHitsAmount = value;

            if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsActive) {
                
                if (currentHalfHitsAmount == 0) {
                    SingletonMonoBehaviour<BuddyBotActor>.Instance.Disappear();
                } else if (currentHalfHitsAmount == maxHalfHitsAmount) {
                    var botAppearType = BotAppearType(LastHalfHitType) ;
                    SingletonMonoBehaviour<BuddyBotActor>.Instance.Appear(botAppearType);
                    StopCoroutine("UpdateHalfHits");
                    StartCoroutine("UpdateHalfHits");
                }
            }
        }
    }


    /// <summary>
    /// GlassWall hits make the bot appear as Banner; every other obstacle type gives SideStrafe.
    /// </summary>
    private BuddyBotActorAppearType BotAppearType(ObstacleHitType hitType) {

        BuddyBotActorAppearType botAppearType = BuddyBotActorAppearType.SideStrafe;
        switch (hitType) {
            case ObstacleHitType.GlassWall: { botAppearType = BuddyBotActorAppearType.Banner;} break;            
        }
        return botAppearType;
    }

    /// <summary>
    /// With the default max of 1, the first half hit sets the count to 1 and this becomes true. A
    /// second half hit before UpdateHalfHits clears the count is then treated as a full collision.
    /// </summary>
    bool IsHalfCollided {
        get {
            return currentHalfHitsAmount >= maxHalfHitsAmount;
        }
    }

    bool IsHeadstartEnabled {
        get {
            return isHeadstartEnabled;
        }
        // Turning it on shows the cart and rainbow effect, and clears a pending DisableHeadstart
        // before firing EnableHeadstart. Turning it off hides the cart and speed effect. While the
        // flag is set, the gun is hidden and deactivated and the run sound is muted. Unlike most
        // flag setters here, it acts on every write, not only on a change.
        set {
            isHeadstartEnabled = value;

            if (isHeadstartEnabled) {

                SingletonMonoBehaviour<FullScreenFXManager>.Instance.PlayRainbowFx();
                marketCart.Show();

                Animator.ResetTrigger(DisableHeadstartHash);
                Animator.SetTrigger(EnableHeadstartHash);

            } else {

                marketCart.Hide();
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.HideSpeedFx();

            }
            speedController.IsHeadStartEnabled = isHeadstartEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.IsActive = !isHeadstartEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(!isHeadstartEnabled);
            IsRunSoundPlayed = (!isHeadstartEnabled);
        }
    }

    bool IsMarketCartEnabled {
        get {
            return isMarketCartEnabled;
        }
        // Runs the same sequence as IsHeadstartEnabled but writes
        // speedController.IsMarketCartEnabled. OnEnable subscribes both setters' handlers to the
        // same MarketCarttPowerUp events, so the two flags change together.
        set {
            isMarketCartEnabled = value;

            if (isMarketCartEnabled) {
                
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.PlayRainbowFx();
                marketCart.Show();

                Animator.ResetTrigger(DisableHeadstartHash);
                Animator.SetTrigger(EnableHeadstartHash);

            } else {
                
                marketCart.Hide();
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.HideSpeedFx();
            }
            speedController.IsMarketCartEnabled = isMarketCartEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.IsActive = !isMarketCartEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(!isMarketCartEnabled);
            IsRunSoundPlayed = !isMarketCartEnabled;
        }
    }

    public bool IsMonsterTruckEnabled {
        get {
            return isMonsterTruckEnabled;
        }
        // Starts or stops the Truck audio and the monster-truck animator triggers. It also marks
        // the current weapon as dropped and disables the gun for the whole mode. Every write
        // reapplies all of this, including the audio call.
        set {
            isMonsterTruckEnabled = value;
            
            if (isMonsterTruckEnabled) {

                AudioManager.Instance.PlayAudio("Truck", true);
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.PlayRainbowFx();
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.ShowSpeedFx();

                Animator.ResetTrigger(DisableMonsterTruckHash);
                Animator.SetTrigger(EnableMonsterTruckHash);

            } else {

                AudioManager.Instance.StopAudio("Truck");

                Animator.SetTrigger(DisableMonsterTruckHash);
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.HideSpeedFx();
            }
            SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsWeaponDropped = isMonsterTruckEnabled;
            speedController.IsMonsterTruckEnabled = isMonsterTruckEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.IsActive = !isMonsterTruckEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(!isMonsterTruckEnabled);
            IsRunSoundPlayed = !isMonsterTruckEnabled;
        }
    }

    public bool IsTenkEnabled {
        get {
            return isTenkEnabled;
        }
        // Turning it on clears isFullCollided and moves the character from lane -1 or 1 toward the
        // middle lane. The collision tracker and the speed controller receive the flag too, and
        // the gun is off for the whole mode.
        set {
            isTenkEnabled = value;

            if (isTenkEnabled) {
                
                AudioManager.Instance.PlayAudio("Truck", true);
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.PlayRainbowFx();

                Animator.ResetTrigger(DisableMonsterTruckHash);
                Animator.SetTrigger(EnableMonsterTruckHash);

                isFullCollided = false;
                // isTenkEnabled is already true here, so Strafe() returns early. The track,
                // camera, animator and events change, but previousPos and the lane-move timer are
                // not restarted.
                StrafeMiddle();
            } else {
                
                AudioManager.Instance.StopAudio("Truck");

                Animator.SetTrigger(DisableMonsterTruckHash);
                SingletonMonoBehaviour<FullScreenFXManager>.Instance.HideSpeedFx();
            }
            collisionTracker.IsTenkAblilityEnabled = isTenkEnabled;
            speedController.IsTankEnabled = isTenkEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.IsActive = !isTenkEnabled;
            SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(!isTenkEnabled);
            IsRunSoundPlayed = !isTenkEnabled;
        }
    }

    /// <summary>
    /// Only tracks -1 and 1 move. Track 0 and the outer targets ±2 stay as they are. The forced
    /// strafe sets the strafe trigger whatever the current animator state is.
    /// </summary>
    void StrafeMiddle() {
        switch (CurrentTrack) {
            case -1:
                StrafeRight(true);
            break;
            case 1:
                StrafeLeft(true);
            break;
            default:
                break;
        }
    }

    public bool IsSuperGunEnable {
        get {
            return isSuperGunEnable;
        }

        // Acts only on a change. Starting hides the current weapon and switches the rig to the
        // super gun through BuddyRig; ending restores the weapon. The string trigger names are
        // hashed on each call.
        set {
            if (isSuperGunEnable != value) {
                isSuperGunEnable = value;

                if (isSuperGunEnable) {

                    SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsActive = false;
                    Animator.ResetTrigger("OverSuperGun");
                    Animator.SetTrigger("StartSuperGun");
                    Animator.GetComponent<BuddyRig>().SetRambGun();

                } else {

                    SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.IsActive = true;
                    Animator.SetTrigger("OverSuperGun");
                    Animator.GetComponent<BuddyRig>().RambGunOver();
                }

                SingletonMonoBehaviour<GunViewController>.Instance.IsActive = !isSuperGunEnable;
                SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(!isSuperGunEnable);
            }
        }
    }

    public bool IsStrafing {
        get;
        private set;
    }

    public ObstacleHitType DeathHitType {
        get;
        private set;
    }

    public ObstacleHitType LastHalfHitType {
        get;
        private set;
    }

    public int DeathTrackId {
        get;
        private set;
    }

    public float ActualHeight {
        get;
        private set;
    }

    /// <summary>
    /// Follows the legacy slide clip, not the animator's isSliding trigger.
    /// </summary>
    public bool IsSliding {
        get {
            return downAnimation.isPlaying;
        }
    }

    /// <summary>
    /// True while the legacy Jump clip plays on this object's Animation. UpdatePosition checks it
    /// to choose the jump height over the accelerator or gravity paths.
    /// </summary>
    public bool IsJumping {
        get {
            return Animation.IsPlaying(JUMP_KEY);
        }
    }

    public bool IsGamePaused {
        get {
            return isGamePaused;
        }
        // Sets speed 0 when pausing and 1 when resuming on the actor, bot, camera and cart
        // animators. The value is not compared with the current one, so each write sets every
        // speed again.
        set {
            int newSpeed = value ? 0 : 1;

            AnimatorSpeed = newSpeed;
            SingletonMonoBehaviour<BuddyBotActor>.Instance.Animator.speed = newSpeed;
            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.Animator.speed = newSpeed;
            marketCart.MarketCartAnimator.speed = newSpeed;
            isGamePaused = value;
        }
    }

    public bool IsEndOfSlideAnimation {
        get {
            // The clip state is looked up by the clip's own name. Example: with
            // endTimeForSlideAnimation 0.6, a slide 70% through its clip returns true, and a slide
            // at 50% returns false.
            return IsSliding && downAnimation[downAnimation.clip.name].normalizedTime >= endTimeForSlideAnimation;
        }
    }

    float AnimatorSpeed {
        get {
            return animatorSpeed;
        }
        set {
            // Skips the animator write when the new speed equals the cached one within
            // float.Epsilon.
            if (Math.Abs(animatorSpeed - value) > float.Epsilon) {
                animatorSpeed = value;
                Animator.speed = animatorSpeed;
            }
        }
    }

    bool IsFallAnimationPlaying {
        get {
            return isFallAnimationPlaying;
        }
        // Acts only on a change. The gun layer is off while the fall plays, and the waiting flag
        // is cleared either way. Starting sets the SecondFloorFalling trigger, stops the run sound
        // and plays a voice line. Ending sets the land trigger only while running and not dead,
        // and skips the shake and landing sounds during Dash or SecondWind.
        set {
            if (isFallAnimationPlaying != value) {
                isFallAnimationPlaying = value;

                IsGunLayerActivated = !value;
                IsWaitingToPlayFallAnimation = false;

                if (value) {
                    Animator.ResetTrigger(PlayLandAnimationHash);
                    Animator.SetTrigger(FallingFromSecondFloorHash);
                    IsRunSoundPlayed = false;
                    VoiceoverManager.Instance.Play("fall_from_steep");
                } else if (!isFullCollided && CachedGameStateMachine.CurrentState == GameState.IsRunning) {
                    Animator.ResetTrigger(FallingFromSecondFloorHash);
                    Animator.SetTrigger(PlayLandAnimationHash);
                    if (!SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived && !SingletonMonoBehaviour<AbilityManager>.Instance.SecondWindAbility.IsActived) {
                        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.SmallShake();
                        SoundsManager.PauseCategory("HeroSpeech");
                        SoundsManager.Play("LandOn");
                        SoundsManager.Play("FallEnd");
                    }
                }
            }
        }
    }

    /// <summary>
    /// When this is armed, UpdatePosition starts the fall animation the next time a fall takes the
    /// character below its lowest recorded height.
    /// </summary>
    public bool IsWaitingToPlayFallAnimation {
        get;
        set;
    }

    /// <summary>
    /// Looks up the legacy Animation on this GameObject on every access; it is separate from the
    /// rig's Animator.
    /// </summary>
    private Animation Animation {
        get {
            return GetComponent<Animation>();
        }
    }

    public Collider GlobalGroundCollider {
        get {
            // Fetched from GameLayerController on first use and cached after that.
            if (globalGroundCollider == null) {
                globalGroundCollider = SingletonMonoBehaviour<GameLayerController>.Instance.GlobalGroundCollider;
            }
            return globalGroundCollider;
        }
    }

    /// <summary>
    /// Meters along the run, integrated from the current speed in UpdatePassedDistance; accelerator
    /// rides are sampled against it.
    /// </summary>
    public float PassedDistance {
        get;
        private set;
    }

    public float RunningTime {
        get;
        private set;
    }

    public ActorSpeedController SpeedController {
        get {
            return speedController;
        }
    }

    public bool IsGunLayerActivated {
        get {
            return isGunLayerActivated;
        }
        set {
            // Writes the layer weight only when the flag changes, so the cached field must match
            // the animator. Awake sets the field to true without touching the animator.
            if (isGunLayerActivated != value) {
                isGunLayerActivated = value;
                Animator.SetLayerWeight(ANIMATOR_GUN_LAYER, value ? 1f : 0f);
            }
        }
    }

    protected override void Awake() {
        base.Awake();
        // Sets the backing field rather than the property, so no animator layer weight is written
        // here.
        isGunLayerActivated = true;
    }

    void Start() {
        // Initialize runs in Start, after every Awake, so the other singletons it calls are
        // already registered.
        Initialize();
    }

    public Transform CachedTransform {
        get {
            // Caches the transform on first use.
            if (cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public Vector3 Position {
        get {
            return CachedTransform.position;
        }
        private set {
            CachedTransform.position = value;
        }
    }

    public SlowMotion SlowMotion {
        get {
            return slowMotion;
        }
    }

    public bool IsCameraSpeedAccelerated {
        get {
            // True while airborne, during an accelerator ride, or once mayhem has started.
            return !IsLanded || isAccelerated || SingletonMonoBehaviour<MayhemMeterManager>.Instance.IsMayhemStarted;
        }
    }

    public int CurrentTrack
    {
        get
        {
            return currentTrack;
        }
    }

    #region Actions
    
    /// <summary>
    /// Prepares a new run. It shows the game outfits, raises InitRunEvent, targets the middle lane,
    /// clears the death type, fires the Start trigger, and resets the acceleration multiplier and
    /// the AirStrike retain count.
    /// </summary>
    public void InitRun() {
        isBoostersShown = false;
        touchActive = false;
        rigController.CurrentRig.ShowOutfits(Outfit.OutfitVisibility.Game);

        if (InitRunEvent != null) {
            InitRunEvent();
        }

        currentTrack = 0;
        DeathHitType = ObstacleHitType.None;
        Animator.SetTrigger(StartHash);
        SoundsManager.Play("RunStart");
        SpeedController.AccelerationMultiplier = 1;

        AirStrikeAbility.AirstrikeDisabledRetainCount = 0;
    }

    /// <summary>
    /// Stops any ride first, while isAccelerated still reflects it, so its animator and layer state
    /// are undone before Reset. The position goes to the origin, and the ground-height handler then
    /// lifts the character to the current ground height. Passing false for isNeedResetSessionState
    /// keeps the profile and mission state.
    /// </summary>
    public void ResetToStart(bool isNeedResetSessionState = true) {
        StopMovementAcceleration();
        IsFallAnimationPlaying = false;
        Animator.ResetTrigger(DisableHeadstartHash);
        touchActive = false;
        Position = Vector3.zero;
        Reset();
        RunningTime = 0;
        currentTrack = 0;
        SingletonMonoBehaviour<GunViewController>.Instance.IsActive = true;
        if (ResetToStartEvent != null) {
            ResetToStartEvent();
        }
        Handler_GameLayerController_OnResetGroundHeight();

        IsRunSoundPlayed = false;

        if (isNeedResetSessionState) {
            if (ResetMissionToStartEvent != null) {
                ResetMissionToStartEvent();
            }
            Profile.Instance.ResetState();
        }

        Coin.ClearMagnetizableCoins();
    }

    /// <summary>
    /// A lighter revive used by the tutorial. It resets actor state and restores outfits, the gun
    /// layer and the run sound, but keeps the track and death type and raises no event.
    /// </summary>
    public void ResurrectByTutorial() {
        Reset();
        SingletonMonoBehaviour<GunViewController>.Instance.ShowCurrentOutfits(false);
        IsGunLayerActivated = true;
        IsRunSoundPlayed = true;
    }

    /// <summary>
    /// Reset zeroes PassedDistance, so the distance is saved first and restored afterwards; a death
    /// at 850 m resumes at 850 m. The run continues in the middle lane with the gun and run sound
    /// back on. autoAbility then decides the follow-up: Dash may add mayhem points, and SecondWind
    /// starts its meter.
    /// </summary>
    public void Resurrect(AbilityType autoAbility = AbilityType.Dash) {
        float prevPassedDistance = PassedDistance;

        Reset();
        currentTrack = 0;
        DeathHitType = ObstacleHitType.None;
        PassedDistance = prevPassedDistance;
        if (ResurrectEvent != null) {
            ResurrectEvent();
        }
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Revive, MissionEventKey.Player);
        SingletonMonoBehaviour<GunViewController>.Instance.ShowCurrentOutfits(false);
        IsGunLayerActivated = true;
        SingletonMonoBehaviour<GunViewController>.Instance.IsActive = true;

        IsRunSoundPlayed = true;

        ActivateAutoAbility(autoAbility);
    }

    /// <summary>
    /// Changes how many half hits fit before the next one is fatal. The current count is left
    /// alone, so lowering the max can make IsHalfCollided true at once.
    /// </summary>
    public void SetMaxHalfHitsAmount(int amount) {
        maxHalfHitsAmount = amount;
    }

    public void ResetMaxHalfHitsAmount() {
        SetMaxHalfHitsAmount(DEFAULT_MAX_HALF_HITS_AMOUNT);
    }

    void PlayRunSound() {
        // Starts the run sound only while running, not dead, and not playing the Jump clip.
        if (CachedGameStateMachine.CurrentState == GameState.IsRunning && !isFullCollided && !IsJumping) {
            IsRunSoundPlayed = true;
        }
    }

    private void ResetBudHips() {
        BudHips.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns the actor to a neutral, unlanded, uncollided state without moving it. Writing
    /// CurrentHalfHitsAmount through the property hides the helper bot outside the tutorial. The
    /// gun layer and gun controller are switched off here, and callers such as Resurrect switch
    /// them back on.
    /// </summary>
    public void Reset() {
        AnimatorSpeed = DEFAULT_ANIMATOR_SPEED;

        CurrentHalfHitsAmount = 0;

        // Both legacy animations are rewound and stopped, so IsJumping and IsSliding read false
        // afterwards.
        Animation.Rewind();
        downAnimation.Rewind();
        Animation.Stop();
        downAnimation.Stop();
        IsLanded = false;

        isNewTouch = false;
        isForcedDown = false;
        isFullCollided = false;
        animatedHeightValue = 0;
        heightBeforeJump = 0;
        PassedDistance = 0;

        Animator.SetBool(IsDeadHash, false);
        Animator.ResetTrigger(IsSlidingHash);
        ResetJumpInAnimator();
        Animator.ResetTrigger(IsStrafingHash);
        IsGunLayerActivated = false;

        SingletonMonoBehaviour<GunViewController>.Instance.ResetToRun();
        SingletonMonoBehaviour<GunViewController>.Instance.IsActive = false;

        SlowMotion.Stop();

        StopFatalitySound();

        IsSlopeCollision = false;
    }

    /// <summary>
    /// Starts the running phase. It clears the last obstacle, hides the helper bot, raises
    /// RunStartedEvent, refreshes the outfits and starts the run sound.
    /// </summary>
    void RunBegan() {
        lastCollided = null;
        SingletonMonoBehaviour<BuddyBotActor>.Instance.Disappear();
        if (RunStartedEvent != null) {
            RunStartedEvent();
        }
        SingletonMonoBehaviour<GunViewController>.Instance.ShowCurrentOutfits(false);

        IsRunSoundPlayed = true;
    }

    /// <summary>
    /// Starts a ride whose y and speed multiplier follow the component's curves over a distance
    /// measured from the current PassedDistance.
    /// </summary>
    public void AccelerateMovement(AccelerationLevelComponent accelerator) {
        float targetDistance = accelerator.Distance;

        Chunk currentChunk = SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.CurrentChunk;
        if (currentChunk != null) {
            // The ride distance scales with the current chunk; a distance of 10 in a chunk of
            // scale 1.5 lasts 15 meters.
            targetDistance *= currentChunk.ChunkScale;
        }

        // Stopping the Jump clip makes IsJumping false, so UpdatePosition follows the ride curve
        // instead of the jump height.
        if (Animation.IsPlaying(JUMP_KEY)) {
            Animation.Stop(JUMP_KEY);
        }

        // Ride heights are measured from the component's y. The last argument is how far the
        // character is above it, clamped at zero; for example, 1.2 over a pad at 1.0 gives 0.2.
        heightBeforeJump = accelerator.ActualPosition.y;
        float initialVerticalSpeed = Mathf.Max(Position.y - heightBeforeJump, 0f);

        MovAccelerator = new MovementAccelerator(PassedDistance, targetDistance, accelerator.YPositionCurve, accelerator.SpeedMultiplierCurve, initialVerticalSpeed);

        // Ventilator and spring rides only pick their jump ids, and the ventilator also hides the
        // gun layer and plays a start sound unless a voice line is playing. Only accelerator types
        // raise OnAccelerated(true). Any other component type gets no animator jump.
        switch (accelerator.ComponentType) {
            case LevelComponentType.Ventilator:
                SetUpJumpInAnimator(VENTILATOR_JUMP_ID);
                IsGunLayerActivated = false;
                if (!VoiceoverManager.Instance.IsVoicePlaying) {
                    SoundsManager.Play("VentilatorStart");
                }
                break;
            case LevelComponentType.Spring:
                SetUpJumpInAnimator(SPRING_JUMP_ID);

                break;
            case LevelComponentType.Accelerator:
            case LevelComponentType.AcceleratorDanger:
                SetUpJumpInAnimator(ACCELERATOR_JUMP_ID);
                FireOnAcceleratedEvent(true);
                break;
        }
    }

    /// <summary>
    /// Builds the outfit rig first, because every later step, including ResetToStart, goes through
    /// rigController.CurrentRig's animator. It also restores the default half-hit max before the
    /// reset.
    /// </summary>
    public void Initialize() {
        rigController.CreateOutfitForID(Profile.Instance.GetCurrentOutfitID());

        maxHalfHitsAmount = DEFAULT_MAX_HALF_HITS_AMOUNT;

        OutfitViewController.Instance.Initialize();

        SingletonMonoBehaviour<GunViewController>.Instance.Initialize();
        ResetToStart();
        marketCart.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the rig for the current outfit on a weapon change, provided a current weapon
    /// exists; the changed gun argument is not used.
    /// </summary>
    private void CreateCurrentWeaponRig(ShootingGun obj) {
        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon != null) {
            rigController.CreateOutfitForID(Profile.Instance.GetCurrentOutfitID());
        }
    }

    private void CreateCurrentOutfitRig(OutfitID id) {
        rigController.CreateOutfitForID(id);
    }

    /// <summary>
    /// Every subscription here has a matching removal in OnDisable, and the two lists must change
    /// together. Each MarketCarttPowerUp event drives both the headstart handler and the
    /// market-cart handler, and Dash and SecondWind share the same NotificationCenter handlers.
    /// </summary>
    private void OnEnable() {
        TouchManager.MoveUpEvent += HandleMoveUpEvent;
        TouchManager.MoveDownEvent += HandleMoveDownEvent;
        TouchManager.MoveLeftEvent += HandleMoveLeftEvent;
        TouchManager.MoveRightEvent += HandleMoveRightEvent;
        TouchManager.TouchBeganEvent += HandleTouchBeganEvent;
        
        GameStateMachine.GameResetEvent += GameStateMachine_GameResetEvent;

        MarketCarttPowerUp.HeadStartStart += HeadstartPowerup_HeadStartStart;
        MarketCarttPowerUp.HeadStartEnd += HeadstartPowerup_HeadStartEnd;
        MarketCarttPowerUp.HeadStartBeforeEnd += HeadstartPowerup_HeadStartBeforeEnd;

        MarketCarttPowerUp.HeadStartStart += MarketCartStart;
        MarketCarttPowerUp.HeadStartEnd += MarketCartEnd;
        MarketCarttPowerUp.HeadStartBeforeEnd += MarketCartStartBeforeEnd;


        GameUI.OnShown += GUIQuickPurchasesController_OnShown;

        // Notification names combine a prefix with the AbilityType name, so the sender must format
        // the same string for the handler to run.
        NotificationCenter.Add(string.Format("OnActivated_{0}", AbilityType.Dash), DashAbility_OnActivated);
        NotificationCenter.Add(string.Format("OnStopped_{0}", AbilityType.Dash), DashAbility_OnStopped);

        NotificationCenter.Add(string.Format("OnActivated_{0}", AbilityType.SecondWind), DashAbility_OnActivated);
        NotificationCenter.Add(string.Format("OnStopped_{0}", AbilityType.SecondWind), DashAbility_OnStopped);

        GameLayerController.OnResetGroundHeight += Handler_GameLayerController_OnResetGroundHeight;

        GameStateMachine.OnGameResumed += GameStateMachine_OnGameResumed;
        GUIMapLevelsControllerNew.OnMapOpen += ResumeActorAnimator;
        MapUI.OnMapUIOpen += ResumeActorAnimator;

        GameStateMachine.OnGamePaused += PauseActorAnimator;

        GunViewController.OnWeaponChanged += CreateCurrentWeaponRig;
        OutfitViewController.OnOutfitChanged += CreateCurrentOutfitRig;
        rigController.OnNewRigCreated += RigController_OnNewRigCreated;
    }

    /// <summary>
    /// Mirrors OnEnable one for one, so a disabled actor receives no gestures or game events.
    /// </summary>
    private void OnDisable() {
        TouchManager.MoveUpEvent -= HandleMoveUpEvent;
        TouchManager.MoveDownEvent -= HandleMoveDownEvent;
        TouchManager.MoveLeftEvent -= HandleMoveLeftEvent;
        TouchManager.MoveRightEvent -= HandleMoveRightEvent;
        TouchManager.TouchBeganEvent -= HandleTouchBeganEvent;
        
        GameStateMachine.GameResetEvent -= GameStateMachine_GameResetEvent;

        MarketCarttPowerUp.HeadStartStart -= HeadstartPowerup_HeadStartStart;
        MarketCarttPowerUp.HeadStartEnd -= HeadstartPowerup_HeadStartEnd;
        MarketCarttPowerUp.HeadStartBeforeEnd -= HeadstartPowerup_HeadStartBeforeEnd;

        MarketCarttPowerUp.HeadStartStart -= MarketCartStart;
        MarketCarttPowerUp.HeadStartEnd -= MarketCartEnd;
        MarketCarttPowerUp.HeadStartBeforeEnd -= MarketCartStartBeforeEnd;
        

        GameUI.OnShown -= GUIQuickPurchasesController_OnShown;

        NotificationCenter.Remove(string.Format("OnActivated_{0}", AbilityType.Dash), DashAbility_OnActivated);
        NotificationCenter.Remove(string.Format("OnStopped_{0}", AbilityType.Dash), DashAbility_OnStopped);

        NotificationCenter.Remove(string.Format("OnActivated_{0}", AbilityType.SecondWind), DashAbility_OnActivated);
        NotificationCenter.Remove(string.Format("OnStopped_{0}", AbilityType.SecondWind), DashAbility_OnStopped);

        GameLayerController.OnResetGroundHeight -= Handler_GameLayerController_OnResetGroundHeight;

        GameStateMachine.OnGameResumed -= GameStateMachine_OnGameResumed;
        GUIMapLevelsControllerNew.OnMapOpen -= ResumeActorAnimator;
        MapUI.OnMapUIOpen -= ResumeActorAnimator;

        GameStateMachine.OnGamePaused -= PauseActorAnimator;

        GunViewController.OnWeaponChanged -= CreateCurrentWeaponRig;
        OutfitViewController.OnOutfitChanged -= CreateCurrentOutfitRig;
        rigController.OnNewRigCreated -= RigController_OnNewRigCreated;
    }

    /// <summary>
    /// Does nothing unless a ride is active. Passing true fires the land trigger instead of
    /// ResetJump; a normal end of the ride and a landing both pass true.
    /// </summary>
    void StopMovementAcceleration(bool playLandAnimation = false) {
        if (isAccelerated) {
            IsGunLayerActivated = true;
            ResetJumpInAnimator(playLandAnimation);
            MovAccelerator = null;
            SpeedController.AccelerationMultiplier = 1f;
        }
    }

    void RigController_OnNewRigCreated() {
        // Points the shadow at the new rig's hips whenever the rig controller creates a rig.
        shadow.targetBody = rigController.CurrentRig.Avatar.GetBoneTransform(HumanBodyBones.Hips);
    }

    /// <summary>
    /// Also handles SecondWind stopping. It restores the weapon and normal speed, stops slow
    /// motion, and restarts the run sound only while the game is running.
    /// </summary>
    void DashAbility_OnStopped() {
        SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(true);
        SpeedController.DisableDashSpeed();
        Animator.ResetTrigger(StopDashHash);
        SlowMotion.Stop();
        if (CachedGameStateMachine.CurrentState == GameState.IsRunning) {
            IsRunSoundPlayed = true;
        }
    }

    void FireOnAcceleratedEvent(bool value) {
        if (OnAccelerated != null) {
            OnAccelerated(value);
        }
    }

    /// <summary>
    /// Also handles SecondWind starting. It switches to dash speed, resets shooting, hides the
    /// weapon and helper bot, fires StartDash and mutes the run sound.
    /// </summary>
    void DashAbility_OnActivated() {
        SpeedController.EnableDashSpeed();
        SingletonMonoBehaviour<GunViewController>.Instance.ResetShootingParams();
        SingletonMonoBehaviour<GunViewController>.Instance.ActivateWeapon(false);

        Animator.ResetTrigger(StopDashHash);
        Animator.SetTrigger(StartDashHash);

        SingletonMonoBehaviour<BuddyBotActor>.Instance.Disappear();

        IsRunSoundPlayed = false;
    }

    void GUIQuickPurchasesController_OnShown() {
        // Showing GameUI opens the gesture gate and enables mission logging of run time and
        // meters. The gun is activated unless the head start is on.
        isBoostersShown = true;
        touchActive = true;
        if (!IsHeadstartEnabled) {
            SingletonMonoBehaviour<GunViewController>.Instance.IsActive = true;
        }
    }

    /// <summary>
    /// Puts the rig's animator object back at its local origin and identity rotation and restores
    /// the hips scale before the full reset.
    /// </summary>
    void GameStateMachine_GameResetEvent() {
        Animator.gameObject.transform.localPosition = Vector3.zero;
        Animator.gameObject.transform.localRotation = Quaternion.identity;
        ResetBudHips();
        ResetToStart();
    }

    #endregion

    #region Life cycle

    /// <summary>
    /// Runs only in IsRunning, so pauses and menus freeze speed, distance and hips-rotation
    /// updates.
    /// </summary>
    void Update() {

        if (CachedGameStateMachine.CurrentState == GameState.IsRunning) {
            SpeedController.UpdateSpeed();
            UpdatePassedDistance();
            UpdateHipsRotation();
            // Copies the actor animator's RunTime float to the current rig's own animator
            // parameter every frame.
            rigController.CurrentRig.SetFloatAnimatorParam(BuddyRig.RunTimeHash, Animator.GetFloat(BuddyRig.RunTimeHash));
        }
    }

    void UpdatePassedDistance()
	{
        // After a full collision, and during the tutorial, distance, time and mission counters do
        // not grow and ActorMovedEvent is not raised.
        if (!isFullCollided && !SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
        {
            RunningTime += Time.deltaTime;
            PassedDistance += SpeedController.CurrentSpeed * Time.deltaTime;

            const float MISSION_UPDATE_TIME = 1f;

			timeTresholdToUpdateMissions += Time.deltaTime;
			passedMeters += SpeedController.CurrentSpeed * Time.deltaTime;

            MissionManager missionManager = SingletonMonoBehaviour<MissionManager>.Instance;
            // At speed 10 and 60 fps, the sum first passes one second after 61 frames, at about
            // 1.017 s and 10.17 m, and both values are logged together.
            if (timeTresholdToUpdateMissions > MISSION_UPDATE_TIME) {
                if (isBoostersShown) {
                    missionManager.LogEvent(MissionEventType.Run, timeTresholdToUpdateMissions, MissionEventKey.Time);
                    missionManager.LogEvent(MissionEventType.Run, passedMeters, MissionEventKey.Meter);
                }

                // During the head start, slide and second-floor missions are not credited.
                // Second-floor progress needs the character landed above SECOND_FLOOR.
                if (!IsHeadstartEnabled) {
                    if (IsSliding) {
                        missionManager.LogEvent(MissionEventType.Slide, passedMeters, MissionEventKey.Meter);
                    }

                    if (IsLanded) {
                        if (Position.y > SECOND_FLOOR) {
                            missionManager.LogEvent(MissionEventType.SecondFloor, timeTresholdToUpdateMissions, MissionEventKey.Time);
                            missionManager.LogEvent(MissionEventType.SecondFloor, passedMeters, MissionEventKey.Meter);
                        }
                    }
                }

                // Anything past one second is dropped with the reset rather than carried into the
                // next window.
                timeTresholdToUpdateMissions = 0f;
                passedMeters = 0f;
            }

            if (ActorMovedEvent != null) {
                ActorMovedEvent();
            }
        }
    }

    /// <summary>
    /// Counts the game state machine's delta instead of Time.deltaTime. After HALF_HIT_TIME, the
    /// count drops to 0 through the property, which hides the helper bot.
    /// </summary>
    IEnumerator UpdateHalfHits() {
        float timer = 0;
        while (timer < HALF_HIT_TIME) {
            yield return null;
            timer += CachedGameStateMachine.GameDeltaTime;
        }
        CurrentHalfHitsAmount = 0;
    }

    /// <summary>
    /// For hips rotated only about the vertical axis, rotation.y is sin(θ/2), so the value is 0.5 -
    /// θ/π. Facing forward gives 0.5, a turn of +90° gives 0, and -90° gives 1.
    /// </summary>
    void UpdateHipsRotation() {
        float rotation = 0.5f - (2 * Mathf.Asin(BudHips.rotation.y)) / Mathf.PI;
        Animator.SetFloat(HipsRotationHash, rotation);
    }

    void LateUpdate() {

        // Reopens the one-gesture-per-frame gate that strafes and down gestures close.
        isResetOnLateUpdate = true;
        shadow.UpdateShadow(IsSlopeCollision);
    }

    /// <summary>
    /// Public entry point for movement. While running, it moves the character, then advances any
    /// ride and applies its speed multiplier.
    /// </summary>
    public void PostFixedUpdate() {

        if (CachedGameStateMachine.CurrentState == GameState.IsRunning) {
            UpdatePosition(Time.deltaTime);

            if (isAccelerated) {
                // TryToUpdatePosition returns false once the ride is over; the character then gets
                // the land animation and a multiplier of 1 again.
                if (MovAccelerator.TryToUpdatePosition(PassedDistance)) {
                    float speedMultiplier = MovAccelerator.SpeedMultiplier;
                    SpeedController.AccelerationMultiplier = speedMultiplier;
                } else {
                    StopMovementAcceleration(true);
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the x for this step. Within a lane move it eases from previousPos toward
    /// currentTrack * trackWidth and can bounce back off a side obstacle; after the move it snaps
    /// to the clamped lane centre.
    /// </summary>
    float UpdateXPostion(float currentX, float dt, Collider landCollider) {

        float newXPos = currentX;

        // Lateral movement is frozen after a full collision unless the Tenk mode is on.
        if (!isFullCollided || isTenkEnabled) {
            
            horizontalMoveTime += dt;

            float moveLerpDynamic = horizontalSpeed / trackWidth;

            // Example: horizontalSpeed 10 and trackWidth 2 give 5 per second, so the move is over
            // after 0.2 s, and the else branch takes over on the next step.
            bool isHorizontalMoveAllowed = horizontalMoveTime * moveLerpDynamic < 1;
            if (isHorizontalMoveAllowed) {

                currentTrack = Mathf.Clamp(currentTrack, LEFT_TRACK, RIGHT_TRACK);
                newXPos = Mathf.Lerp(previousPos, currentTrack * trackWidth, MathUtil.EaseOutQuad(0f, 1f, horizontalMoveTime * moveLerpDynamic));

                float deltaX = newXPos - Position.x;
                int sign = deltaX > 0 ? 1 : -1;
                Vector3 moveDirection = Vector3.right * sign;

                // Sweeps the capsule between the collision tracker's points, with its bottom
                // raised by 0.4, sideways by exactly this step's x change, so only what this step
                // would pass through is found.
                RaycastHit[] hits = Physics.CapsuleCastAll(collisionTracker.BottomPoint.position + Vector3.up * 0.4f, collisionTracker.TopPoint.position, collisionTracker.Radius, moveDirection, Mathf.Abs(deltaX));
                List<RaycastHit> hitList = new List<RaycastHit>(hits);

                // While standing on a slope, other slope colliders do not block. Floor-tagged and
                // IgnoreHorizontalMovement colliders never block, and after sorting the nearest
                // remaining hit comes first.
                if (landCollider != null && landCollider.IsSlope()) {
                    hitList.RemoveAll(t => t.collider.IsSlope());
                }

                hitList.RemoveAll(t => t.collider.CompareTag(Tags.FloorTag) || t.collider.CompareTag(Tags.IgnoreHorizontalMovement));
                hitList.Sort((a, b) => a.distance.CompareTo(b.distance));

                // During Dash or SecondWind, each hit's TriggerListener is fired directly with a
                // null collider; this loop uses the unfiltered array, so floor and slope hits are
                // included.
                if (IsImmortalRunEnabled) {
                    foreach (RaycastHit hit in hits) {
                        TriggerListener trigger = hit.collider.GetComponent<TriggerListener>();
                        if (trigger != null) {
                            trigger.OnTriggerEnter(null);
                        }
                    }
                }

                if (hitList != null && hitList.Count > 0) {

                    if (hitList[0].collider != GlobalGroundCollider) {
                        if (!hitList[0].collider.CompareTag(Tags.IgnoreHorizontalMovement)) {

                            // A bounce happens outside mayhem, or during mayhem only when pushing
                            // outward at track ±2. In both cases the obstacle must lie on the side
                            // the character is moving toward.
                            bool isValid = !SingletonMonoBehaviour<MayhemMeterManager>.Instance.IsMayhemStarted;
                            isValid |= SingletonMonoBehaviour<MayhemMeterManager>.Instance.IsMayhemStarted && ((currentTrack == Actor.RIGHT_TRACK && sign > 0) || (currentTrack == Actor.LEFT_TRACK && sign < 0));

                            float signObstacle = hitList[0].collider.transform.position.x - currentX;
                            isValid &= (signObstacle > 0 && sign > 0) || (signObstacle < 0 && sign < 0);

                            if (isValid) {
                                if (sign > 0) {
                                    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveToLeftTrack(true);
                                    FireStrafeLeft();
                                } else {
                                    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveToRightTrack(true);
                                    FireStrafeRight();
                                }
                                // Bounce example: while moving right from track 0 to 1, an
                                // obstacle hit at distance 0.5 puts x at +0.45 from here, sets the
                                // target back to 0, and restarts the move from this x.
                                currentTrack = currentTrack - sign;
                                previousPos = Position.x;
                                horizontalMoveTime = 0;
                                newXPos = Position.x + (deltaX > 0 ? hitList[0].distance : -hitList[0].distance) * 0.9f;
                            }
                        }
                    }
                }
            } else {
                // Clamping to -1..1 means a target of ±2, set by a strafe past the outer lane,
                // lasts only for the move window; x then snaps to the outer lane centre.
                IsStrafing = false;
                currentTrack = Mathf.Clamp(currentTrack, LEFT_TRACK / 2, RIGHT_TRACK / 2);

                newXPos = currentTrack * trackWidth;
                previousPos = newXPos;
            }
        }

        return newXPos;
    }

    /// <summary>
    /// Works out this step's land height and landing state, takes x from UpdateXPostion, picks y
    /// from the jump, the ride or gravity, then snaps y onto land the character has sunk into.
    /// IsLanded is set last from the final position.
    /// </summary>
    void UpdatePosition(float time) {

        Collider landCollider;
		float landHeight = GetLandHeight(out landCollider);
        // Landing state before this step's move; it decides between falling and standing.
        bool isLanded = (Mathf.Abs(Position.y - landHeight) < LAND_OFFSET);

		float targetXPosition = UpdateXPostion(Position.x, time, landCollider);

        float targetYPosition = Position.y;

        // During the Jump clip, y follows the jump offset; after a full collision, y stays where
        // it is.
        if (IsJumping) {
            if (!isFullCollided) {
                targetYPosition = heightBeforeJump + animatedHeightValue;
            }
        } else {
            // A ride only drives y while its ShouldUpdateYPosition is true. Otherwise the
            // character falls or stands as usual, even while accelerated.
            if (isAccelerated && MovAccelerator.ShouldUpdateYPosition) {
                targetYPosition = heightBeforeJump + MovAccelerator.YPosition;

                ActualHeight = targetYPosition;
            } else {
                if (!isLanded) {
                    // Example: fallSpeed 8, gravity 20 and a 0.02 s step give fallSpeed 8.4 and a
                    // drop of 0.168.
                    fallSpeed += gravity * time;
                    float deltaPosition = fallSpeed * time;
                    targetYPosition = Position.y - deltaPosition;
                    // ActualHeight keeps the lowest y reached in this fall, so the waiting fall
                    // animation starts only when the character actually goes down.
                    if (targetYPosition < ActualHeight) {
                        ActualHeight = targetYPosition;

                        if (IsWaitingToPlayFallAnimation) {
                            IsFallAnimationPlaying = true;
                        }
                    }
                } else {
                    ActualHeight = targetYPosition;
                    IsFallAnimationPlaying = false;
                }
            } 
        }

        // Is slope
        IsSlopeCollision = false;

        // Ends a forced dive: once within 0.1 of land, the Down2 slide starts and its sound plays.
        if (Mathf.Abs(landHeight - targetYPosition) < 0.1f && isForcedDown) {
            SoundsManager.Play("SlideRoll");
            Slide(DOWN_TWO_KEY);
            isForcedDown = false;
        }

		// Если у Бадди высота ниже, чем высота зоны в которую он попадает
        if (landHeight > targetYPosition) {

            if (landCollider.IsSlope()) {
                IsSlopeCollision = true;
            } else {
                // Example: heightBeforeJump 0 and a step up to y 2.0 over a ground height of 0.3
                // passes both tests (2.0 > 0.5 and 1.7 > 1.5) and logs JumpOnBarDouble.
                if (Position.y - heightBeforeJump > HEIGHT_RAYCAST_DISTANCE / 4) {
                    if (Position.y - SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight > 1.5f) {
                        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.JumpOnBarDouble);
                    }
                }

                heightBeforeJump = Position.y;
            }

            // Lands on the collider that pushed the character up, ends any ride with the land
            // animation, and cancels the fall animation.
            LandOn(landCollider);
            targetYPosition = landHeight;
            ActualHeight = targetYPosition;
            StopMovementAcceleration(true);
            IsFallAnimationPlaying = false;

        } else if (landHeight < SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight && animatedHeightValue < float.Epsilon) {
            targetYPosition = landHeight;
            ActualHeight = targetYPosition;
        }

        Position = new Vector3(targetXPosition, targetYPosition, Position.z);

        // Uses the snapped position, so a step that ends on land reads as landed.
        IsLanded = Mathf.Abs(Position.y - landHeight) < LAND_OFFSET;
    }

    #endregion

    #region Animator control

    /// <summary>
    /// Clears the land and reset triggers before setting JumpId and the Jump trigger, so a leftover
    /// trigger from an earlier landing or reset cannot cancel the new jump.
    /// </summary>
    void SetUpJumpInAnimator(int jumpId) {
        Animator.ResetTrigger(PlayLandAnimationHash);
        Animator.ResetTrigger(ResetJumpHash);

        Animator.SetInteger(JumpIdHash, jumpId);

        Animator.ResetTrigger(ResetJumpHash);
        Animator.SetTrigger(JumpHash);
    }

    /// <summary>
    /// Clears a pending Jump, then either plays the land animation or returns to the run pose
    /// without it.
    /// </summary>
    void ResetJumpInAnimator(bool playLandAnimation = false) {
        Animator.ResetTrigger(JumpHash);
        Animator.SetTrigger(playLandAnimation ? PlayLandAnimationHash : ResetJumpHash);
    }

    #endregion

    #region Actions
    /// <summary>
    /// Lets other systems open or close the gesture gate that IsProcessEvent checks.
    /// </summary>
    public bool TouchActive
    {
        get
        {
            return touchActive;
        }
        set
        {
            touchActive = value;
        }
    }

    /// <summary>
    /// Ignored after a full collision and during Dash or SecondWind. It resets the fall speed and
    /// jump offset, records the take-off height, and plays the legacy Jump clip, which
    /// UpdatePosition follows while it plays.
    /// </summary>
    public void Jump() {
        if (isFullCollided || IsImmortalRunEnabled) {
            return;
        }

        IsRunSoundPlayed = false;
        SoundsManager.Play(JUMP_KEY);
        SetUpJumpInAnimator(ORDINARY_JUMP_ID);
        IsLanded = false;
        fallSpeed = INITIAL_FALL_SPEED;
        animatedHeightValue = 0;
        heightBeforeJump = Position.y;
        // Starts the clip one frame's time in rather than at zero.
        Animation[JUMP_KEY].time = Time.deltaTime;
        Animation.Play(JUMP_KEY);

        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Jump);
        JumpEvent();
        if (ActorActionEvent != null) {
            ActorActionEvent();
        }
    }

    private void HandleMoveUpEvent() {
        // No jumps in the head start, market cart or Tenk modes. A jump cancels a running slide,
        // and it happens only while landed, so the touch is used up even when the character is
        // airborne.
        if (IsProcessEvent && !IsHeadstartEnabled && !IsMarketCartEnabled && !IsTenkEnabled) {
            isNewTouch = false;
            if (downAnimation.isPlaying) {
                downAnimation.Stop();
                downAnimation.Rewind();
                downAnimation.transform.localScale = Vector3.one;
            }
            if (IsLanded) {
                Jump();
                Profile.Instance.ActionsCount++;
            }
        }
    }

    /// <summary>
    /// In the market cart, a down gesture only fires the cart trigger. Otherwise, a landed
    /// character slides, and an airborne one starts a forced dive, which UpdatePosition ends with a
    /// Down2 slide on touchdown.
    /// </summary>
    private void HandleMoveDownEvent() {
        if (IsMarketCartEnabled) {
            Animator.SetTrigger(MarketCartdownHash);
        } else if (IsProcessEvent && !IsImmortalRunEnabled && !IsHeadstartEnabled) {
            isNewTouch = false;
            isResetOnLateUpdate = false;
            if (IsLanded) {
                Animator.SetInteger(SLIDE_ID_PARAM_NAME_HASH, DOWN_ANIMATION_ID);
                Animator.SetTrigger(IsSlidingHash);
                Slide(DOWN_KEY);
                Profile.Instance.ActionsCount++;
            } else if (!isForcedDown && !isAccelerated) {
                fallSpeed = forceDownSpeed;
                isForcedDown = true;
                IsFallAnimationPlaying = false;

                if (Animation.IsPlaying(JUMP_KEY)) {
                    Animation.Stop(JUMP_KEY);
                }
                Animator.SetInteger(SLIDE_ID_PARAM_NAME_HASH, DOWN_TWO_ANIMATION_ID);
                Animator.SetTrigger(IsSlidingHash);

                StopMovementAcceleration();
                if (ActorActionEvent != null) {
                    ActorActionEvent();
                }
            }
        }
    }

    private void HandleMoveLeftEvent() {
        // Lane changes are locked in the Tenk mode, which keeps the middle lane.
        if (IsProcessEvent && !IsTenkEnabled) {
            isNewTouch = false;
            StrafeLeft();
        }
    }

    /// <summary>
    /// Moves the target one lane left, down to -2. The camera, events, bot and mission counts
    /// follow even when the strafe trigger is not set.
    /// </summary>
    public void StrafeLeft(bool forceStrafe = false) {
        if (currentTrack > LEFT_TRACK)
        {
            Profile.Instance.ActionsCount++;
            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveToLeftTrack();
            FireStrafeLeft();
            currentTrack--;
            isResetOnLateUpdate = false;

            Animator.SetInteger(StrafeIdHash, STRAFE_LEFT_ANIMATION_ID);

            AnimatorStateInfo currentAnimationState = Animator.GetCurrentAnimatorStateInfo(0);
            // && binds tighter than ||, so the trigger fires when the animator is running or
            // strafing the other way outside Dash, SecondWind and head start, or whenever
            // forceStrafe is true.
            if ((currentAnimationState.IsName(STATE_RUN_NAME) || currentAnimationState.IsName(STATE_STRAFE_RIGHT_NAME))
                && (!IsImmortalRunEnabled && !IsHeadstartEnabled) || forceStrafe) {
                Animator.SetTrigger(IsStrafingHash);
            }

            Strafe();
            if (ActorActionEvent != null) {
                ActorActionEvent();
            }
            SingletonMonoBehaviour<BuddyBotActor>.Instance.StrafeLeft();
        }
    }

    private void HandleMoveRightEvent() {
        if (IsProcessEvent && !IsTenkEnabled)
        {
            isNewTouch = false;
            StrafeRight();
        }
    }

    /// <summary>
    /// Mirrors StrafeLeft, moving the target one lane right, up to 2.
    /// </summary>
    public void StrafeRight(bool forceStrafe = false) {
        if (currentTrack < RIGHT_TRACK)
        {
            Profile.Instance.ActionsCount++;
            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveToRightTrack();
            FireStrafeRight();
            currentTrack++;
            isResetOnLateUpdate = false;

            Animator.SetInteger(StrafeIdHash, STRAFE_RIGHT_ANIMATION_ID);

            AnimatorStateInfo currentAnimationState = Animator.GetCurrentAnimatorStateInfo(0);
            // The same precedence as in StrafeLeft: a forced strafe always sets the trigger.
            if (( currentAnimationState.IsName(STATE_RUN_NAME) || currentAnimationState.IsName(STATE_STRAFE_LEFT_NAME))
                && ( !IsImmortalRunEnabled && !IsHeadstartEnabled) || forceStrafe) {
                
                Animator.SetTrigger(IsStrafingHash);

            }

            Strafe();
            if (ActorActionEvent != null) {
                ActorActionEvent();
            }
            SingletonMonoBehaviour<BuddyBotActor>.Instance.StrafeRight();
        }
    }

    private void HandleTouchBeganEvent(TouchInfo touch) {
        // Arms a new touch only while running, so touches in menus do not carry into the run.
        if (CachedGameStateMachine.CurrentState == GameState.IsRunning) {
            isNewTouch = true;
        }
    }

    bool IsProcessEvent {
        get {
            // All five conditions must hold: the gate is open, the game is running, the character
            // is not dead, no gesture has been used this frame, and the touch has not been used.
            return touchActive && CachedGameStateMachine.CurrentState == GameState.IsRunning && !isFullCollided && isResetOnLateUpdate && isNewTouch;
        }
    }

    /// <summary>
    /// Restarts the lane move from the current x, so UpdateXPostion eases from here. It is skipped
    /// after a full collision and in the Tenk mode.
    /// </summary>
    void Strafe() {
        if (isFullCollided || isTenkEnabled) {
            return;
        }
        IsStrafing = true;
        previousPos = Position.x;
        horizontalMoveTime = 0.0f;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.SwitchLine);
        SoundsManager.Play("Strafe");
    }


    /// <summary>
    /// Static, so code outside the actor can announce a lane change without going through an
    /// instance.
    /// </summary>
    public static void FireStrafeLeft()
    {
        if (StrafeLeftEvent != null) {
            StrafeLeftEvent();
        }
    }

    public static void FireStrafeRight()
    {
        if (StrafeRightEvent != null) {
            StrafeRightEvent();
        }
    }

    /// <summary>
    /// Jumps the target straight to the outer track and moves the camera there, without strafe
    /// animation, events or a new lane-move start.
    /// </summary>
    public void ForceStrifeLeft() {
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveCameraToLeftTrack();
        currentTrack = LEFT_TRACK;
    }

    public void ForceStrifeRight() {
        SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveCameraToRightTrack();
        currentTrack = RIGHT_TRACK;
    }

    /// <summary>
    /// Crossfades into the clip when a slide is already running; otherwise it resets the clip's
    /// scale and plays it from the start. Either way it logs a slide, mutes the run sound and
    /// raises the slide events.
    /// </summary>
    void Slide(string animName) {
        if (isFullCollided) {
            return;
        }

        if (downAnimation.isPlaying) {
            downAnimation.Stop();
            downAnimation.Rewind();
            downAnimation.CrossFade(animName);
        } else {
            downAnimation.transform.localScale = Vector3.one;
            downAnimation.Stop();
            downAnimation.Rewind();
            downAnimation.Play(animName);
        }

        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Slide);
        IsRunSoundPlayed = false;
        SoundsManager.Play("Slide");
        SlideEvent();
        if (ActorActionEvent != null) {
            ActorActionEvent();
        }
    }

    public void PlayFinishAnimation() {
        // Tells the speed controller the finish is active and fires the Finish trigger.
        speedController.FinishEnabled = true;
        Animator.SetTrigger(FinishHash);
    }

    #endregion

    #region Collisions

    /// <summary>
    /// Does nothing when the remote switch disables half hits; otherwise the hit is judged at the
    /// end of the frame.
    /// </summary>
    public void DisplayHalfCollision(LevelComponentObstacle other, ObstacleHitType obstacle) {
        if (IsHalfHitAvailible) {
            StartCoroutine(HalfCollisionCoroutine(other, obstacle));
        }
    }

    IEnumerator HalfCollisionCoroutine(LevelComponentObstacle other, ObstacleHitType obstacle) {

        // Waiting to the end of the frame lets a full collision from the same frame set
        // isFullCollided first, and that drops this half hit.
        yield return new WaitForEndOfFrame();

        // Half hits do not count while dead, in debug immortal mode, during Dash, SecondWind or
        // any vehicle mode, or for a Strafe hit type.
        if (!isFullCollided && !SingletonMonoBehaviour<DebugGUI>.Instance.immortal
            && !IsImmortalRunEnabled && !IsHeadstartEnabled && !IsMarketCartEnabled
            && !IsMonsterTruckEnabled && !IsTenkEnabled && obstacle != ObstacleHitType.Strafe) {

            LastHalfHitType = obstacle;
            StopMovementAcceleration();
            IsFallAnimationPlaying = false;

            // The voice line plays only for a half hit that is not about to be fatal.
            if (!IsHalfCollided) {
                VoiceoverManager.Instance.Play("halfhit");
            }

            if (IsHalfCollided) {

                DisplayFullCollision(other, obstacle);
            } else {

                if (HalfHitEvent != null) {
                    HalfHitEvent();
                }

                Animator.SetTrigger(IsHalfHitHash);
                Animator.SetInteger(HitTypeHash, (int)obstacle);

                SingletonMonoBehaviour<BuddyBotActor>.Instance.UpdatePositionForTrack(GetCorrectTrackId(other, obstacle));
                // Increasing through the property shows the bot and starts the UpdateHalfHits
                // timer once the max is reached.
                CurrentHalfHitsAmount++;
                SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.SmallShake();

                SingletonMonoBehaviour<BuddyBotActor>.Instance.PlayHalfHitVoice();
            }
        }
    }

    /// <summary>
    /// Kills the character: it fixes the death track and variation, plays the fatality, raises the
    /// death events outside the tutorial, and stops abilities, weapon and animations. Repeated
    /// calls while dead, or while invincible, only reset the fall speed.
    /// </summary>
    public void DisplayFullCollision(LevelComponentObstacle obstacle, ObstacleHitType hitType) {
        // && binds tighter than ||, so a destroyed obstacle, debug immortality, Dash or
        // SecondWind, any vehicle mode, or a tutorial step with reversed speed each skip the
        // collision.
        if (SingletonMonoBehaviour<DebugGUI>.Instance.immortal || IsImmortalRunEnabled
            || obstacle != null && obstacle.IsDestroyed || ((IsMarketCartEnabled || IsMonsterTruckEnabled || IsTenkEnabled ||
                (SingletonMonoBehaviour<TutorialManager>.Instance.IsActive && SingletonMonoBehaviour<TutorialManager>.Instance.CurrentAction.IsSpeedReversed)))) {
            return;
        }
        
        fallSpeed = INITIAL_FALL_SPEED;

        if (!isFullCollided && !isInvincible) {
            StopMovementAcceleration();
            IsFallAnimationPlaying = false;

            if (SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.CurrentChunk != null && obstacle != null) {
                DlogManager.DlogPlayerCollision(SingletonMonoBehaviour<GameLayerController>.Instance.floorChunkSpawner.CurrentChunk.name, string.Format("{0}-{1}", obstacle.ComponentType.ToString(), obstacle.transform.localPosition.ToString()));
            }

            if (obstacle != null) {
                Profile.Instance.AddCollision(obstacle.ComponentType);
            }
        
            lastCollided = obstacle;
            // For example, a hit from an obstacle at x 2.0 while targeting lane 0 makes the death
            // track 1, and the camera moves right to that lane.
            DeathTrackId = GetCorrectTrackId(obstacle, hitType);
            if (DeathTrackId != currentTrack) {
                if (DeathTrackId < currentTrack) {
                    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveToLeftTrack(false);
                } else {
                    SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.MoveToRightTrack(false);
                }
                currentTrack = DeathTrackId;
            }
            isFullCollided = true;
            IsRunSoundPlayed = false;

            // An airborne high-saw hit above y 1 uses the Pedestrian variation for the fatality,
            // animator, sound and events; other hit types pass through unchanged.
            ObstacleHitType forVariation = ObstacleHitType.None;
            
            if (forVariation != ObstacleHitType.Truck) {
                forVariation = (hitType == ObstacleHitType.SawHigh && IsLanded == false && Position.y > 1f) ? ObstacleHitType.Pedestrian : hitType;
            }

            // Snaps x to the centre of the death lane and z to zero, so the fatality plays in
            // place.
            Position = new Vector3(DeathTrackId * trackWidth, Position.y, 0);
            
            // Obstacles get their own full-hit reaction. Strafe hits, and hits without an
            // obstacle, choose the strafe animation from the death track instead.
            if (hitType != ObstacleHitType.Strafe && obstacle != null) {
                obstacle.OnFullHit();
            } else {
                Animator.SetInteger(StrafeIdHash, GetStrafeId(DeathTrackId));
            }

            IsGunLayerActivated = false;

            RigController.PlayFatality(forVariation, DeathTrackId < 0);
            Animator.SetBool(IsDeadHash, true);
            Animator.SetTrigger(IsFullHitHash);
            Animator.SetInteger(HitTypeHash, (int)forVariation);

            DeathHitType = forVariation;

            if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsActive) {
                if (FullHitEvent != null) {
                    FullHitEvent();
                }
                if (BuddyDeathEvent != null) {
                    BuddyDeathEvent(forVariation, DeathTrackId);
                }

                LogDieEvent(hitType);
                SingletonMonoBehaviour<BuddyBotActor>.Instance.PlayDeathAnimation(forVariation, DeathTrackId);

                if (forVariation != ObstacleHitType.Truck) {
                    ClearCoins();
                }

            } else {

                // In the tutorial, the run stops without death events. Speed resets, gestures
                // close, and the hint and music pause.
                speedController.ResetSpeed();
                TouchActive = false;
                SingletonMonoBehaviour<TutorialManager>.Instance.CurrentAction.HideHint();
                SingletonMonoBehaviour<TutorialManager>.Instance.PauseMusic();

            }

            PlayFatalitySound(forVariation);

            SingletonMonoBehaviour<AbilityManager>.Instance.StopAbilities(AbilityType.ScoreMultiplierPerc);

            SingletonMonoBehaviour<GunViewController>.Instance.DropWeaponImmediately();

            // Both legacy animations are stopped and rewound, so IsJumping and IsSliding read
            // false while dead.
            Animation.Stop();
            Animation.Rewind();
            downAnimation.Stop();
            downAnimation.Rewind();
            downAnimation.transform.localScale = Vector3.one;
            StopCoroutine("CollisionCoroutine");

            rigController.CurrentRig.StopAnimatedOutfitsAnimations();
        }
    }

    private void ClearCoins() {
        // Iterates a snapshot array, so the source collection can change while coins are returned
        // to the pool.
        Coin[] coins = Coin.AllCoins.ToArray();
        foreach (Coin coin in coins) {
            if(coin.CachedTransform.position.z >= -DISTANCE_TO_HIDE_COINS && coin.CachedTransform.position.z <= DISTANCE_TO_HIDE_COINS ) {
                ObjectPoolHelper.ReturnToPool(coin.gameObject);
            }
        }
    }

    /// <summary>
    /// Always resets the fall speed. The landing event and land animation run only on a first
    /// touchdown, or on every contact with a slope; the run sound restarts only when alive and not
    /// sliding.
    /// </summary>
    void LandOn(Collider other) {
        fallSpeed = INITIAL_FALL_SPEED;

        if (!IsLanded || other.IsSlope()) {
            if (LandEvent != null) {
                LandEvent(other);
            }

            IsLanded = true;
            if (!isFullCollided && !IsSliding) {
                IsRunSoundPlayed = true;
            }
            ResetJumpInAnimator(true);
        }
    }

    /// <summary>
    /// Maps x to a lane by range: between 1 and 2.5 gives 1, between -2.5 and -1 gives -1, and
    /// anything else gives 0. For example, 2 gives 1, while 3 and exactly 1 both give 0.
    /// </summary>
    public int GetTrackId(float xPosition) {
        int trackId = 0;
        if(xPosition > 1 && xPosition < 2.5f ) {
            trackId = 1;
        }
        if (xPosition < -1 && xPosition > -2.5f) {
            trackId = -1;
        }
        return trackId;
    }

    public int GetStrafeId(int trackId) {
        // For track 0 the current StrafeID parameter is kept.
        int strafeId = Animator.GetInteger(StrafeIdHash);
        if(trackId == -1) {
            strafeId = STRAFE_LEFT_ANIMATION_ID;
		} else if( trackId == 1) {
            strafeId = STRAFE_RIGHT_ANIMATION_ID;
        }
        return strafeId;
    }
    #endregion

    #region Other

    /// <summary>
    /// Adds whole meters to the run distance.
    /// </summary>
    public void IncreasePassedDistance(int distance) {
        PassedDistance += distance;
    }

    // Keyboard
    void ProcessKeyboardInput() {
        // Each arrow key simulates a touch-began followed by the matching gesture, so the
        // new-touch check in IsProcessEvent passes.
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            HandleTouchBeganEvent(null);
            HandleMoveUpEvent();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            HandleTouchBeganEvent(null);
            HandleMoveDownEvent();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            HandleTouchBeganEvent(null);
            HandleMoveLeftEvent();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            HandleTouchBeganEvent(null);
            HandleMoveRightEvent();
        }
    }

    /// <summary>
    /// Puts the global ground collider at its default local height and sets the actor's world y to
    /// the current ground height.
    /// </summary>
    public void Handler_GameLayerController_OnResetGroundHeight() {
        GlobalGroundCollider.transform.localPosition = Vector3.up * DEFAULT_GROUND_COLLIDER_HEIGHT;
        CachedTransform.SetGlobalPositionY(SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight);
    }

    /// <summary>
    /// Mutes the run sound and sets every driven animator to speed 0.
    /// </summary>
    void PauseActorAnimator() {
        IsRunSoundPlayed = false;
        IsGamePaused = true;
    }

    /// <summary>
    /// Restarts the run sound before resuming the animators.
    /// </summary>
    void GameStateMachine_OnGameResumed() {
        IsRunSoundPlayed = true;
        ResumeActorAnimator();
    }

    /// <summary>
    /// Also runs when a map opens: it sets animator speed back to 1 and shows the shop outfit set.
    /// </summary>
    void ResumeActorAnimator() {
        IsGamePaused = false;
        rigController.CurrentRig.ShowOutfits(Outfit.OutfitVisibility.Shop);
    }

    /// <summary>
    /// Turns the head start on through its setter and shows the speed effect.
    /// </summary>
    public void HeadstartPowerup_HeadStartStart() {
        IsHeadstartEnabled = true;

        SingletonMonoBehaviour<FullScreenFXManager>.Instance.ShowSpeedFx();
    }

    public void HeadstartPowerup_HeadStartEnd() {
        IsHeadstartEnabled = false;
    }

    /// <summary>
    /// Fires the exit trigger and cart exit animation just before the head start ends, then shows
    /// the speed effect with these settings.
    /// </summary>
    public void HeadstartPowerup_HeadStartBeforeEnd() {
        Animator.SetTrigger(DisableHeadstartHash);
        marketCart.PlayHeadstartExitAnimation();
        SingletonMonoBehaviour<FullScreenFXManager>.Instance.ShowSpeedFx(0.5f, 0f, 1f);
    }

    /// <summary>
    /// Turns the market cart on through its setter and shows the speed effect.
    /// </summary>
    public void MarketCartStart() {
        IsMarketCartEnabled = true;

        SingletonMonoBehaviour<FullScreenFXManager>.Instance.ShowSpeedFx();
    }

    /// <summary>
    /// Plays the same exit sequence as HeadstartPowerup_HeadStartBeforeEnd.
    /// </summary>
    public void MarketCartStartBeforeEnd() {
        Animator.SetTrigger(DisableHeadstartHash);
        marketCart.PlayHeadstartExitAnimation();
        SingletonMonoBehaviour<FullScreenFXManager>.Instance.ShowSpeedFx(0.5f, 0f, 1f);
    }

    public void MarketCartEnd() {
        IsMarketCartEnabled = false;
    }

    /// <summary>
    /// Restores the gun animator layer through the property.
    /// </summary>
    void EnableGunLayer() {
        IsGunLayerActivated = true;
    }

    #endregion

    /// <summary>
    /// Keeps the chosen key even when it is empty, so StopFatalitySound skips it on the next Reset.
    /// </summary>
    void PlayFatalitySound(ObstacleHitType obstacleHitType) {
        fatalitySoundKey = SoundKeys.Buddy.GetFatalitySoundKey(obstacleHitType);
        if (!string.IsNullOrEmpty(fatalitySoundKey)) {
            SoundsManager.Play(fatalitySoundKey);
        }
    }

    void StopFatalitySound() {
        if (!string.IsNullOrEmpty(fatalitySoundKey)) {
            SoundsManager.Stop(fatalitySoundKey);
        }
    }

    /// <summary>
    /// Strafe hits and hits without an obstacle die in the current lane. A train uses the
    /// character's own x, and any other obstacle uses its own x, mapped through GetTrackId.
    /// </summary>
    public int GetCorrectTrackId(LevelComponentObstacle obstacle, ObstacleHitType hitType) {
        int trackId = 0;
        if (hitType == ObstacleHitType.Strafe || obstacle == null) {
            trackId = currentTrack;
        } else {
            Vector3 position = (obstacle.ComponentType == LevelComponentType.Train) ? Position : obstacle.ActualPosition;
            trackId = GetTrackId(position.x);
        }
        return trackId;
    }

    /// <summary>
    /// Mission key for the death. Saws, upper or lower obstacles and the unicorn share the buzz-saw
    /// keys, and unlisted types count as Player.
    /// </summary>
    void LogDieEvent(ObstacleHitType type) {
        MissionEventKey key = MissionEventKey.Player;

        switch (type) {
            case ObstacleHitType.Truck: {
                key = MissionEventKey.MonsterTruck;
            }
            break;
            case ObstacleHitType.PinkBear: {
                key = MissionEventKey.PinkBear;
            }
            break;
            case ObstacleHitType.UpperObstacle:
            case ObstacleHitType.SawHigh: {
                key = MissionEventKey.BuzzSawUp;
            }
            break;
            case ObstacleHitType.LowerObstacle:
            case ObstacleHitType.Unicorn:
            case ObstacleHitType.SawLow: {
                key = MissionEventKey.BuzzSawLow;
            }
            break;
            case ObstacleHitType.Helicopter: {
                key = MissionEventKey.Helicopter;
            }
            break;
            case ObstacleHitType.TreasureChest: {
                key = MissionEventKey.ChestWithCoins;
            }
            break;
        }

        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Die, key);
    }

    /// <summary>
    /// After a revive, Dash adds the run's rage value as mayhem points when the resurrection
    /// manager asks for mayhem, and SecondWind starts its meter. Other abilities do nothing here.
    /// </summary>
    void ActivateAutoAbility(AbilityType ability) {
        switch (ability) {
            case AbilityType.Dash:
                if (SingletonMonoBehaviour<ResurrectionManager>.Instance.NeedStartMayhem) {
                    Debug.LogError("=====================");
                    SingletonMonoBehaviour<MayhemMeterManager>.Instance.AddMayhemPoints(SingletonMonoBehaviour<MayhemMeterManager>.Instance.CurrentRunRageValue);
                }
                break;
            case AbilityType.SecondWind:
                SingletonMonoBehaviour<SecondWindMeterManager>.Instance.IsSecondWindStarted = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the highest land point hit by the downward ray, with its collider. With no land hit,
    /// it returns float.MinValue and a null collider.
    /// </summary>
    private float GetLandHeight(out Collider outCollider) {
        float yResult = float.MinValue;
        outCollider = null;

        RaycastHit[] hits = Physics.RaycastAll(Position + LandRaycastPosition, Vector3.down, LAND_RAYCAST_DISTANCE);
        
        foreach (RaycastHit hit in hits) {
            if (hit.collider.IsLand()) {
                if (hit.point.y > yResult) {
                    outCollider = hit.collider;
                    yResult = hit.point.y;
                }
            }
        }

        return yResult;
    }
}
