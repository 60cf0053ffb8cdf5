/*
 * Drives a camera rig through its Animator. OnEnable subscribes to actor, ability, splash,
 * ground-height and gyro events, OnDisable removes the same handlers, and each handler turns its
 * event into Animator triggers, integers or floats. Vertical following happens outside the
 * Animator: PostFixedUpdate, or its tank variant, must be called from elsewhere each physics step,
 * and it eases the rig's Y toward the actor's height while the game is running. A buddy death
 * repositions the rig and shakes it, fires the death camera after a delay, and raises
 * OnDeathAnimationFinished once the resulting state's length has passed. LateUpdate mirrors the
 * aim and camera X after deaths on negative tracks.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Exposes AnimatorStateInfo.fullPathHash under a shorter name, so a state compares as
/// "Layer.State" rather than by its short name.
/// </summary>
public static class AnimatorStateInfoExtension
{
    public static int NameHash(this AnimatorStateInfo animatorStateInfo)
    {
        return animatorStateInfo.fullPathHash;
    }
}

public class ThirdPersonCameraControl : SingletonMonoBehaviour<ThirdPersonCameraControl>
{
	/// <summary>
	/// Layer whose current and next states OnActorJump and OnActorSlide inspect; the full-path
	/// hashes below name states under "Locomotion".
	/// </summary>
	private const int LOCOMOTION_LAYER_INDEX = 3;
	
    /// <summary>
    /// These ids go into the ShakeId Animator parameter, which ShakeInFatality also fills with
    /// (int) obstacle hit types.
    /// </summary>
    private const int SMALL_SHAKE_ID = -1;
    private const int LARGE_SHAKE_ID = -2;
    private const int AIR_STRIKE_SHAKE_ID = -3;
    private const int INTRO_SHAKE_ID = -4;
    /// <summary>
    /// Seconds OnBuddyDeath waits after LargeShake before triggering the death camera.
    /// </summary>
    private const float LARGE_SHAKE_ANIMATION_TIME = 0.25f;

    #region Camera component holders
    [SerializeField]
    private Transform aimTransform;
    [SerializeField]
    private Transform cameraTransform;
    [SerializeField]
    private Transform cameraParentTransform;
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private Camera effectsCamera;
    [SerializeField]
    private CameraViewPortSetter cameraViewPortSetter;
    [SerializeField]
    private CameraBoundsController cameraBoundsController;
    [SerializeField]
    private GyroController gyroControl;
    #endregion
    
    #region follow properties
    [SerializeField]
	private float minFollowSpeed;
	[SerializeField]
	private float maxFollowSpeed;
	[SerializeField]
	private float smoothCoef;
    #endregion

    #region animator properties
    /// <summary>
    /// These three are full-path state hashes compared against fullPathHash, so they include the
    /// layer prefix; the hashes that follow are parameter names for triggers, ints, bools and
    /// floats.
    /// </summary>
    private readonly int JumpHash = Animator.StringToHash("Locomotion.JumpAdditive");
    private readonly int SlideHash = Animator.StringToHash("Locomotion.SlideAdditive");
    private readonly int IdleHash = Animator.StringToHash("Locomotion.GameplayAdditive");
    private readonly int DashOutHash = Animator.StringToHash("DashOut");
    private readonly int DashInHash = Animator.StringToHash("DashIn");
    private readonly int DownHash = Animator.StringToHash("Down");
    private readonly int TrackIdHash = Animator.StringToHash("TrackId");
    private readonly int StrafeRightHash = Animator.StringToHash("StrafeRight");
    private readonly int StrafeLeftHash = Animator.StringToHash("StrafeLeft");
    private readonly int IsAnyStateHash = Animator.StringToHash("IsAnyState");
    private readonly int SlideTriggerHash = Animator.StringToHash("Slide");
    private readonly int JumpTriggerHash = Animator.StringToHash("Jump");
    private readonly int ResetTrackHash = Animator.StringToHash("ResetTrack");
    private readonly int ForceGameplayHash = Animator.StringToHash("ForceGameplay");
    private readonly int ResetToIntroHash = Animator.StringToHash("ResetToIntro");
    private readonly int IntroStartHash = Animator.StringToHash("IntroStart");

    private readonly int StrafeSideHash = Animator.StringToHash("StrafeSide");
    private readonly int DeathCamHash = Animator.StringToHash("DeathCam");
    private readonly int DeathIdHash = Animator.StringToHash("DeathId");

    private readonly int ShakeHash = Animator.StringToHash("Shake");
    private readonly int ShakeIdHash = Animator.StringToHash("ShakeId");
    
    private readonly int ResetToFirstLaunchIntro = Animator.StringToHash("ResetToFirstLaunchIntro");
    private readonly int PreResetToFirstLaunchIntro = Animator.StringToHash("PreResetToFirstLaunchIntro");
    private readonly int ChallengeIdleIntro =  Animator.StringToHash("ChallengeIdle");
    
    private readonly int GyroX = Animator.StringToHash("GyroX");
    private readonly int GyroY = Animator.StringToHash("GyroY");
    
    private readonly int IsForseStrafe = Animator.StringToHash("IsForseStrafe");
    private readonly int FinishHash = Animator.StringToHash("Finish");

    /// <summary>
    /// Filled lazily by the Animator property from the component on this GameObject.
    /// </summary>
    private Animator cachedAnimator;
    /// <summary>
    /// Set by OnBuddyDeath for a non-strafe death on a negative track, cleared by
    /// PlayIntroIdleAnimation and SetGameplayCamera, and read every frame by LateUpdate.
    /// </summary>
    private bool isAnimationFlipped;

    /// <summary>
    /// Becomes true once any splash loader fades out, and from then on PlayIntroIdleAnimation goes
    /// straight to ResetToFirstLaunchIntro instead of the pre-reset trigger.
    /// </summary>
    private bool isSplashIntroWasShowed;
    #endregion

    public static event System.Action OnDeathAnimationFinished;
    public static event System.Action OnIntroHalfTurn;
    public static event System.Action OnIntroStart;

    private Transform cachedTransform;
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
                cachedTransform = transform;

            return cachedTransform;
        }
    }

    public CameraBoundsController CameraBoundsController
    {
        get
        {
            return cameraBoundsController;
        }
    }

    public CameraViewPortSetter CameraViewPortSetter
    {
        get
        {
            return cameraViewPortSetter;
        }
    }

    public Transform CameraTransform
    {
        get
        {
            return cameraTransform;
        }
    }

    public Transform CameraParentTransform
    {
        get
        {
            return cameraParentTransform;
        }
        set
        {
            if (cameraParentTransform != value)
                cameraParentTransform = value;
        }
    }

    public Animator Animator
    {
        get
        {
            if (cachedAnimator == null)
            {
                cachedAnimator = GetComponent<Animator>();
            }
            return cachedAnimator;
        }
    }

    public GyroController GyroControl
    {
        get
        {
            return gyroControl;
        }
    }

    private int currentHeightChangingAmount;
    
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so a disabled rig gets no
    /// callbacks. The NotificationCenter keys are built from the ability names and must match the
    /// strings that are posted. Both splash loaders share one handler.
    /// </summary>
    private void OnEnable()
    {
        NotificationCenter.Add("OnActivated_" + AbilityType.Dash, OnDashActivated);
        NotificationCenter.Add("OnStopped_" + AbilityType.Dash, OnDashStopped);
        NotificationCenter.Add("OnActivated_" + AbilityType.AirStrike, AirStrike_OnActivated);

        Actor.JumpEvent += OnActorJump;
        Actor.SlideEvent += OnActorSlide;

        Actor.InitRunEvent += PlayIntroStartAnimation;
        Actor.ResetToStartEvent += PlayIntroIdleAnimation;
        Actor.ResurrectEvent += SetGameplayCamera;
        Actor.BuddyDeathEvent += OnBuddyDeath;

        SplashLoader.SplashIntroFadeOut += SplashIntroFadeOut;
		NewSplashLoader.SplashIntroFadeOut += SplashIntroFadeOut;
        
        GameLayerController.OnResetGroundHeight += Handler_GameLayerController_OnResetGroundHeight;

        gyroControl.OnGyroUpdate += HandleOnGyroUpdate;
    }


    private void OnDisable()
    {
        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, OnDashActivated);
        NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, OnDashStopped);
        NotificationCenter.Remove("OnActivated_" + AbilityType.AirStrike, AirStrike_OnActivated);

        Actor.JumpEvent -= OnActorJump;
        Actor.SlideEvent -= OnActorSlide;

        Actor.InitRunEvent -= PlayIntroStartAnimation;
        Actor.ResetToStartEvent -= PlayIntroIdleAnimation;
        Actor.ResurrectEvent -= SetGameplayCamera;
        Actor.BuddyDeathEvent -= OnBuddyDeath;

        SplashLoader.SplashIntroFadeOut -= SplashIntroFadeOut;
		NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeOut;

        GameLayerController.OnResetGroundHeight -= Handler_GameLayerController_OnResetGroundHeight;

        gyroControl.OnGyroUpdate -= HandleOnGyroUpdate;
    }

    /// <summary>
    /// Runs after the Animator has written this frame's pose, so negating X shows the animated pose
    /// mirrored. This relies on the Animator rewriting these local positions each frame; if it did
    /// not, the flip would toggle back and forth. Example: with the flag set, an animated camera x
    /// of 0.5 is shown at -0.5.
    /// </summary>
    void LateUpdate()
    {
        if (isAnimationFlipped)
        {
            aimTransform.localPosition = new Vector3(-aimTransform.localPosition.x, aimTransform.localPosition.y, aimTransform.localPosition.z);
            cameraTransform.localPosition = new Vector3(-cameraTransform.localPosition.x, cameraTransform.localPosition.y, cameraTransform.localPosition.z);
        }
    }
	
    #region follow methods and properties
	/// <summary>
	/// Shared by both follow methods, so switching between them carries over the current damping
	/// velocity instead of starting from rest.
	/// </summary>
	private float followSpeed;
	private Vector3 smoothVelocity;
	
	/// <summary>
	/// Only moves the rig while the game state is IsRunning. SmoothDamp is applied to Y alone,
	/// using smoothCoef as the smooth time and followSpeed as the speed cap, which is the larger
	/// speed when the actor asks for accelerated camera movement. No delta time is passed, so
	/// Time.deltaTime is used, and inside a fixed step that is the fixed timestep.
	/// </summary>
	public void PostFixedUpdate()
    {
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
            float distance = Mathf.Abs(Actor.Instance.ActualHeight - CachedTransform.position.y);

            if (distance > float.Epsilon)
            {
				followSpeed = Actor.Instance.IsCameraSpeedAccelerated ? maxFollowSpeed : minFollowSpeed;
                var progress = Vector3.SmoothDamp(Vector3.up * CachedTransform.position.y, Vector3.up * Actor.Instance.ActualHeight, ref smoothVelocity, smoothCoef, followSpeed).y;
                // Translate moves along the transform's own axes by default, so this moves by the
                // eased Y delta in world space only while the rig is unrotated.
                CachedTransform.Translate(Vector3.up * (progress - CachedTransform.position.y));
            }
		}
	}
    #endregion
		
	/// <summary>
	/// Same easing as PostFixedUpdate, except the target sits one unit above the actor's height;
	/// for example, an ActualHeight of 2 gives a target Y of 3.
	/// </summary>
	public void PostFixedUpdateByTankAbility()
    {
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
            float distance = Mathf.Abs(Actor.Instance.ActualHeight + 1.0f - CachedTransform.position.y);

            if (distance > float.Epsilon)
            {
				followSpeed = Actor.Instance.IsCameraSpeedAccelerated ? maxFollowSpeed : minFollowSpeed;
                var progress = Vector3.SmoothDamp(Vector3.up * CachedTransform.position.y, Vector3.up * (Actor.Instance.ActualHeight + 1.0f), ref smoothVelocity, smoothCoef, followSpeed).y;
                CachedTransform.Translate(Vector3.up * (progress - CachedTransform.position.y));
            }
		}
	}

    #region Camera control methods
    public Camera GetCamera()
    {
        return cam;
    }

    public void DisableCamera()
    {
        cam.enabled = false;
    }

    public void EnableCamera()
    {
        cam.enabled = true;
    }

    public void DisableEffectCamera()
    {
        effectsCamera.enabled = false;
    }

    public void EnableEffectCamera()
    {
        effectsCamera.enabled = true;
    }

    public void SmallShake()
    {
        Shake(SMALL_SHAKE_ID);
    }

    public void LargeShake()
    {
        Shake(LARGE_SHAKE_ID);
    }
    #endregion

	#region Animation Drive methods

    /// <summary>
    /// Public entry to the guarded strafe handler; isForsed reaches it unchanged.
    /// </summary>
    public void MoveToLeftTrack(bool isForsed = false)
    {
        OnActorStrafeLeft(isForsed);
    }

    public void MoveToRightTrack(bool isForsed = false)
    {
        OnActorStrafeRight(isForsed);
    }

    /// <summary>
    /// Clears any pending ResetToIntro so it cannot pull the camera out of the challenge idle. Play
    /// with normalized time 1 jumps to the end of the ChallengeIdle state on layer 0. Layers 1 to 4
    /// are then muted, and only PlayIntroIdleAnimation restores them.
    /// </summary>
    public void PlayChallegeIdleAnimation()
    {
        Animator.ResetTrigger(ResetToIntroHash);
        Animator.SetTrigger(ChallengeIdleIntro);
        Animator.Play("ChallengeIdle", 0, 1);
        for (int i = 1; i < 5; ++i)
        {
            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.Animator.SetLayerWeight(i, 0);
        }
    }
    
    /// <summary>
    /// Restores layers 1 to 4, removes the death flip, puts the rig at the origin and resets the
    /// track. While FirstLaunchState is below 1, it picks ResetToFirstLaunchIntro if the splash has
    /// already faded; otherwise it picks PreResetToFirstLaunchIntro, and SplashIntroFadeOut sends
    /// the full reset one second later. In all other cases the ordinary ResetToIntro is used.
    /// </summary>
    public void PlayIntroIdleAnimation()
    {
        for (int i = 1; i < 5; ++i) {
            SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.Animator.SetLayerWeight(i, 1);
        }
        
        isAnimationFlipped = false;

        CachedTransform.position = Vector3.zero;

        Animator.SetInteger(TrackIdHash, 0);
        Animator.SetTrigger(ResetTrackHash);
        Animator.ResetTrigger(ChallengeIdleIntro);
        if ((int)Profile.Instance.FirstLaunchState < 1) {
            if (isSplashIntroWasShowed) {
                Animator.SetTrigger(ResetToFirstLaunchIntro);
            }
            else {
                Animator.SetTrigger(PreResetToFirstLaunchIntro);
            }
        }
        else {
            Animator.SetTrigger(ResetToIntroHash);
        }

        
    }

    /// <summary>
    /// Unlike OnActorStrafeRight, this does no game-state or collision check, always sends track 0,
    /// and plays no sound.
    /// </summary>
    public void MoveCameraToRightTrack()
    {
        Animator.ResetTrigger(StrafeLeftHash);
        Animator.SetInteger(TrackIdHash, 0);
        Animator.SetTrigger(StrafeRightHash);
    }

    public void MoveCameraToLeftTrack()
    {
        Animator.ResetTrigger(StrafeRightHash);
        Animator.SetInteger(TrackIdHash, 0);
        Animator.SetTrigger(StrafeLeftHash);
    }

    public void PlayFinishAnimation()
    {
        Animator.SetTrigger(FinishHash);
    }

    /// <summary>
    /// A ground-height reset puts the rig's Y back at zero at once, with no easing.
    /// </summary>
    private void Handler_GameLayerController_OnResetGroundHeight()
    {
        CachedTransform.SetGlobalPositionY(0);
    }

    private void HandleOnGyroUpdate(float x, float y)
    {
        Animator.SetFloat(GyroX, x);
        Animator.SetFloat(GyroY, y);
    }
    
    #region Animation callbacks and animation event receivers

    /// <summary>
    /// No DashOut is triggered while the actor is fully collided.
    /// </summary>
    private void OnDashStopped()
    {
        if (!Actor.Instance.isFullCollided)
        {
            Animator.SetTrigger(DashOutHash);
        }
    }

    private void OnDashActivated()
    {
        Animator.SetTrigger(DashInHash);
        SmallShake();
    }

    private void Fire_OnIntroHalfTurn()
    {
        if (OnIntroHalfTurn != null)
            OnIntroHalfTurn();
    }

    private void Fire_OnIntroStart()
    {
        if (OnIntroStart != null)
            OnIntroStart();
    }

    private void PlaySlideAnimation()
    {
        Animator.SetBool(DownHash, true);
    }

    /// <summary>
    /// Only acts when the actor is not fully collided and the game is running. If the current track
    /// is below 1, or the move is forced, it cancels any pending left strafe, sends the current
    /// track and triggers StrafeRight, and a normal move stays silent. Otherwise TrackId is set to
    /// 2 with StrafeRight. Example: track 0 unforced sends TrackId 0 with no sound; track 1
    /// unforced sends TrackId 2 and plays HalfHit. HalfHit also plays for forced moves and whenever
    /// the guard fails.
    /// </summary>
    private void OnActorStrafeRight(bool isForsed = false)
    {
        bool isForTrackChange = true;
        if (!Actor.Instance.isFullCollided && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            if (Actor.Instance.CurrentTrack < 1 || isForsed)
            {
                Animator.SetBool(IsForseStrafe, isForsed);
                Animator.ResetTrigger(StrafeLeftHash);
                Animator.SetInteger(TrackIdHash, Actor.Instance.CurrentTrack);
                Animator.SetTrigger(StrafeRightHash);

                if (!isForsed)
                {
                    isForTrackChange = false;
                }
            }
            else
            {
                Animator.SetInteger(TrackIdHash, 2);
                Animator.SetTrigger(StrafeRightHash);
            }
        }
        if (isForTrackChange)
        {
            SoundsManager.Play("HalfHit");
        }
    }

    /// <summary>
    /// Mirror of OnActorStrafeRight: the limit is CurrentTrack greater than -1, and the blocked
    /// case sends TrackId -2 with StrafeLeft.
    /// </summary>
    private void OnActorStrafeLeft(bool isForsed = false)
    {
        bool isForTrackChange = true;
        if (!Actor.Instance.isFullCollided && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            if (Actor.Instance.CurrentTrack > -1 || isForsed)
            {
                Animator.SetBool(IsForseStrafe, isForsed);
                Animator.ResetTrigger(StrafeRightHash);
                Animator.SetInteger(TrackIdHash, Actor.Instance.CurrentTrack);
                Animator.SetTrigger(StrafeLeftHash);

                if (!isForsed)
                {
                    isForTrackChange = false;
                }
            }
            else
            {
                Animator.SetInteger(TrackIdHash, -2);
                Animator.SetTrigger(StrafeLeftHash);
            }
        }
        if (isForTrackChange)
        {
            SoundsManager.Play("HalfHit");
        }
    }

    /// <summary>
    /// IsAnyState is raised as well when the locomotion layer is already in the slide state, or is
    /// moving into the gameplay idle state; Slide is triggered in every case.
    /// </summary>
    private void OnActorSlide()
    {
        if (Animator.GetCurrentAnimatorStateInfo(LOCOMOTION_LAYER_INDEX).fullPathHash == SlideHash || 
            (Animator.IsInTransition(LOCOMOTION_LAYER_INDEX) && Animator.GetNextAnimatorStateInfo(LOCOMOTION_LAYER_INDEX).fullPathHash == IdleHash))
        {
            Animator.SetTrigger(IsAnyStateHash);
        }
        Animator.SetTrigger(SlideTriggerHash);

    }

    /// <summary>
    /// Same check as OnActorSlide, but for the jump state and the Jump trigger.
    /// </summary>
    private void OnActorJump()
    {
        if (Animator.GetCurrentAnimatorStateInfo(LOCOMOTION_LAYER_INDEX).fullPathHash == JumpHash || 
            (Animator.IsInTransition(LOCOMOTION_LAYER_INDEX) && Animator.GetNextAnimatorStateInfo(LOCOMOTION_LAYER_INDEX).fullPathHash == IdleHash))
        {
            Animator.SetTrigger(IsAnyStateHash);
        }
        Animator.SetTrigger(JumpTriggerHash);
    }

    /// <summary>
    /// Cancels pending strafes and resets the track, then calls Animator.Update to evaluate that
    /// reset at once, before the rig is moved. X becomes trackId times trackWidth, so track -1 with
    /// width 2 puts the rig at x = -2. Track -1 with a non-strafe hit sets the flip; a strafe hit
    /// sets no flip and sends StrafeSide instead.
    /// </summary>
    private void OnBuddyDeath(ObstacleHitType hitType, int trackId)
    {
        isAnimationFlipped = trackId < 0 && hitType != ObstacleHitType.Strafe;

        Animator.ResetTrigger(StrafeRightHash);
        Animator.ResetTrigger(StrafeLeftHash);
        Animator.SetTrigger(ResetTrackHash);
        Animator.SetInteger(TrackIdHash, 0);
        Animator.Update(Time.deltaTime);

        CachedTransform.position = new Vector3(trackId * Actor.Instance.trackWidth, SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight, 0);

        if (hitType == ObstacleHitType.Strafe)
        {
            Animator.SetInteger(StrafeSideHash, Actor.Instance.GetStrafeId(trackId));
        }

        LargeShake();

        // The hit type is copied to a local before scheduling, so the delayed delegate sends the
        // value from the time of death.
        var typeId = (int)hitType;
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate {
            Animator.SetTrigger(DeathCamHash);
            Animator.SetInteger(DeathIdHash, typeId);
            StartCoroutine(DeathAnimationFinished());
        }, LARGE_SHAKE_ANIMATION_TIME);
    }

    /// <summary>
    /// Waits for the end of the frame so the DeathCam trigger can start its transition, then waits
    /// while layer 0 is still in transition. The length of the state it settles in, in seconds,
    /// becomes the delay before OnDeathAnimationFinished is raised.
    /// </summary>
    private IEnumerator DeathAnimationFinished()
    {
        yield return new WaitForEndOfFrame();
        while (Animator.IsInTransition(0))
        {
            yield return null;
        }
        float animationDuration = Animator.GetCurrentAnimatorStateInfo(0).length;
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
        {
            if (OnDeathAnimationFinished != null)
                OnDeathAnimationFinished();
        }, animationDuration);
    }

    /// <summary>
    /// Clears all three intro-reset triggers so that a queued reset cannot fire after IntroStart.
    /// </summary>
    private void PlayIntroStartAnimation()
    {
        Animator.ResetTrigger(ResetToIntroHash);
        Animator.ResetTrigger(ResetToFirstLaunchIntro);
        Animator.ResetTrigger(PreResetToFirstLaunchIntro);
        Animator.SetTrigger(IntroStartHash);
    }

    /// <summary>
    /// The flag is set even when no first-launch reset is needed, so later idle resets skip the
    /// pre-reset step.
    /// </summary>
    private void SplashIntroFadeOut()
    {
        if ((int)Profile.Instance.FirstLaunchState < 1) {
            StartCoroutine(ResetToFirstLaunchIntroIEnumerator());
        }
        isSplashIntroWasShowed = true;
    }

    private IEnumerator ResetToFirstLaunchIntroIEnumerator() {
        yield return new WaitForSeconds(1f);
        Animator.SetTrigger(ResetToFirstLaunchIntro);
    }

    /// <summary>
    /// On resurrection the rig is recentred at x = 0 on the current ground height, unflipped,
    /// forced into gameplay and given a track reset.
    /// </summary>
    private void SetGameplayCamera()
    {
        isAnimationFlipped = false;
        CachedTransform.position = new Vector3(0, SingletonMonoBehaviour<GameLayerController>.Instance.CurrentGroundHeight, 0);
        Animator.SetTrigger(ForceGameplayHash);
        Animator.SetInteger(TrackIdHash, 0);
        Animator.SetTrigger(ResetTrackHash);
    }
    #endregion

    #region Shaking reactions
    /// <summary>
    /// The id chooses the shake variant: the negative constants name fixed shakes, and
    /// ShakeInFatality passes obstacle hit types.
    /// </summary>
    private void Shake(int shakeId)
    {
        Animator.SetInteger(ShakeIdHash, shakeId);
        Animator.SetTrigger(ShakeHash);
    }

    private void AirStrike_OnActivated()
    {
        Shake(AIR_STRIKE_SHAKE_ID);
    }

    /// <summary>
    /// Does nothing when the actor has no last collided obstacle.
    /// </summary>
    private void ShakeInFatality()
    {
        if (Actor.Instance.lastCollided != null)
            Shake((int)Actor.Instance.lastCollided.HitType);
    }

    private void IntroShake()
    {
        Shake(INTRO_SHAKE_ID);
    }
    #endregion
    #endregion

    #region Camera UI methods
    /// <summary>
    /// Disables the Animator so it stops writing the aim transform, saves the current aim position
    /// into firstPos, then applies a fixed map pose and a field of view of 46.
    /// </summary>
    public void SetMapUICamera()
    {
        Animator.enabled = false;
        firstPos = aimTransform.localPosition;
        aimTransform.localPosition = new Vector3(-24.2f, 1.23f, -1f);
        cam.fieldOfView = 46f;
    }

    /// <summary>
    /// Holds the aim position saved by SetMapUICamera; it is Vector3.zero until that method has run
    /// once.
    /// </summary>
    Vector3 firstPos;
    public void RestCamera()
    {
        Animator.enabled = true;
        aimTransform.localPosition = firstPos;
    }
    #endregion
}
