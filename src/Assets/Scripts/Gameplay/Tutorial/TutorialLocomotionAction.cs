/*
 * A tutorial segment placed on the track, driven each frame by UpdateState from its own z
 * position. It opens when its transform reaches z <= 0 and closes once z + distance <= 0, after
 * the whole span has been passed. Opening shows the hint, snapshots the music position and raises
 * OnActivated, which TutorialManager uses to track the current action. Closing hides the hint,
 * logs a mission run event during the first-launch flow and raises OnTutorialCompleted if the
 * segment is final. IsSpeedReversed runs the rewind: it reverses actor speed, blocks touch and
 * pauses music, and UpdateState ends it when the speed controller stops reversing.
 */
using UnityEngine;

public class TutorialLocomotionAction : MonoBehaviour
{
    [SerializeField]
    private TutorialHintType hintType;

    /// <summary>
    /// Length of the segment along z. Example: with distance 10 it opens at z 0 and closes at z
    /// -10. The gizmo box shows the same span.
    /// </summary>
    [SerializeField]
    private float distance;

    /// <summary>
    /// Marks the segment whose close completes the tutorial.
    /// </summary>
    [SerializeField]
    private bool isFinal;

    [SerializeField]
    private string hintMessage = "Hint message";

    private Transform cachedTransform;

    private bool isOpened = false;
    private bool isClosed = false;
    private bool isSpeedReversed = false;
    private bool isMusicPaused = false;
    /// <summary>
    /// Music position captured in Open and written back when the rewind ends, so the music resumes
    /// from where the segment opened. A value no greater than float.Epsilon is not restored.
    /// </summary>
    private float pausedMusicAudioTime = 0;
    private bool isCompleted = false;
    private AudioObject musicAudioObject = null;

    /// <summary>
    /// Static events, so subscribers hear from every instance of this class and its subclasses.
    /// </summary>
    public static event System.Action<TutorialLocomotionAction> OnActivated;
    public static event System.Action OnTutorialCompleted;
    public static event System.Action OnCollectCoinsActionOpened = null;

    private bool IsMusicPaused
    {
        get
        {
            return isMusicPaused;
        }
        set
        {
            // Acts only on a change, so the rewind sound is not restarted on repeated assignments.
            if (isMusicPaused != value)
            {
                isMusicPaused = value;
                if (value == true)
                {
                    SoundsManager.Play("TutorialTimeReverting");
                    // Skips pausing if the music is already paused.
                    if (SoundsManager.IsMusicPaused() == false)
                    {
                        SoundsManager.PauseMusic(0.3f);
                    }
                }
                else
                {
                    if (musicAudioObject != null && pausedMusicAudioTime > float.Epsilon)
                    {
                        musicAudioObject.PlayingTime = pausedMusicAudioTime;
                    }
                    SoundsManager.Stop("TutorialTimeReverting");
                    SoundsManager.UnpauseMusic();
                }
            }
        }
    }

    protected bool IsOpened
    {
        get
        {
            return isOpened;
        }
        set
        {
            // Only the false-to-true transition calls Open and raises OnActivated. Resetting to
            // false just clears the flag, which OnEnable relies on.
            if (isOpened != value)
            {
                isOpened = value;
                if (isOpened)
                {
                    Open();
                    FireOnActivatedEvent();
                }
            }
        }
    }

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                // The transform is looked up lazily once and reused by every position check and
                // the gizmos.
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    protected virtual bool IsFinal
    {
        get
        {
            return isFinal;
        }
    }

    protected bool IsClosed
    {
        get
        {
            return isClosed;
        }
        set
        {
            if (isClosed != value)
            {
                isClosed = value;
                if (isClosed)
                {
                    Close();
                    // The mission run event is logged only until the first-launch flow is
                    // completed.
                    if (!FirstLaunchSpawner.IsFirstLaunchFlowCompleted)
                    {
                        MissionManager.Instance.LogEvent(MissionEventType.Run, 1, MissionEventKey.Tutorial);
                    }

                    if (IsFinal)
                    {
                        FireOnTutorialCompletedEvent();
                    }
                }
            }
        }
    }

    public virtual bool IsSpeedReversed
    {
        get
        {
            return isSpeedReversed;
        }
        set
        {
            // Music toggles only on a real change, but the rest of the setter runs on every
            // assignment, including reapplying TouchActive.
            if (isSpeedReversed != value)
            {
                if (isSpeedReversed == false)
                {
                    IsMusicPaused = true;
                }
                else
                {
                    IsMusicPaused = false;
                }
            }

            isSpeedReversed = value;
            // Player input is blocked for the whole rewind.
            Actor.Instance.TouchActive = !isSpeedReversed;
            if (isSpeedReversed)
            {
                Actor.Instance.SpeedController.ReverseSpeed();
                LevelComponentObstacle lastCollided = Actor.Instance.lastCollided;
                if (lastCollided != null)
                {
                    // Schedules the last collided obstacle's OnCreateFromPool through the
                    // Scheduler, 0.4 s after the rewind starts.
                    Scheduler.Instance.CallMethodWithDelay(this, lastCollided.OnCreateFromPool, 0.4f);
                }
                HideHint();
            }
        }
    }

    public virtual bool IsCompleted
    {
        get
        {
            return isCompleted;
        }
    }

    public bool IsWaitingToShowHintAgain
    {
        get;
        protected set;
    }

    public TutorialHintType HintType
    {
        get
        {
            return hintType;
        }
    }

    /// <summary>
    /// Resets the segment state each time it is enabled. Because the properties act only on a
    /// change, setting them false here fires nothing.
    /// </summary>
    protected virtual void OnEnable()
    {
        IsOpened = false;
        IsClosed = false;
        isCompleted = false;

        // Only the four movement hint types get an input subscription; other types, such as
        // CollectCoins, get none.
        switch (hintType)
        {
            case TutorialHintType.StrafeLeft:
                Actor.StrafeLeftEvent += TryToHideHint;
                break;
            case TutorialHintType.StrafeRight:
                Actor.StrafeRightEvent+= TryToHideHint;
                break;
            case TutorialHintType.Jump:
                Actor.JumpEvent += TryToHideHint;
                break;
            case TutorialHintType.Slide:
                Actor.SlideEvent += TryToHideHint;
                break;
        }
    }

    protected virtual void OnDisable()
    {
        switch (hintType)
        {
            case TutorialHintType.StrafeLeft:
                Actor.StrafeLeftEvent -= TryToHideHint;
                break;
            case TutorialHintType.StrafeRight:
                Actor.StrafeRightEvent -= TryToHideHint;
                break;
            case TutorialHintType.Jump:
                Actor.JumpEvent -= TryToHideHint;
                break;
            case TutorialHintType.Slide:
                Actor.SlideEvent -= TryToHideHint;
                break;
        }
    }

    /// <summary>
    /// Tests the isCompleted field, not the overridable IsCompleted property.
    /// </summary>
    void Update()
    {
        if (!isCompleted)
        {
            UpdateState();
        }
    }

    void OnDrawGizmos()
    {
        // Draws a sphere at the trigger point and a red box covering the span from the transform
        // forward by distance.
        Gizmos.DrawSphere(CachedTransform.position + new Vector3(0, 0.5f, 0), 0.5f);
        Gizmos.color = Color.red;
        Gizmos.DrawCube(CachedTransform.position + new Vector3(0, 0.05f, distance / 2), new Vector3(1, 0.05f, distance));
    }

    protected virtual void UpdateState()
    {
        // Because of the else, opening and closing happen on different frames even if both
        // conditions already hold.
        if (!IsOpened && CachedTransform.position.z <= 0)
        {
            IsOpened = true;
        }
        else if (!IsClosed)
        {
            if (CachedTransform.position.z + distance <= 0)
            {
                IsClosed = true;
                HideHint();
            }
        }

        // The rewind ends when the speed controller reports it is no longer reversed. The flag is
        // then cleared, which unpauses the music, and the hint is shown again.
        if (IsSpeedReversed && (Actor.Instance.SpeedController.IsSpeedReversed == false))
        {
            IsSpeedReversed = false;
            ShowHint();
        }
    }

    protected virtual void Open()
    {
        ShowHint();
        isCompleted = false;
        if (hintType == TutorialHintType.CollectCoins)
        {
            VoiceoverManager.Instance.Play("collect-coins");
            FireOnCollectCoinsActionOpened();
        }

        // Snapshot used later by IsMusicPaused to restore the music position.
        musicAudioObject = SoundsManager.GetCurrentMusic();
        if (musicAudioObject != null)
        {
            pausedMusicAudioTime = musicAudioObject.PlayingTime;
        }
    }

    protected virtual void Close()
    {
        HideHint();
    }

    public void ShowHint()
    {
        TutorialHudManager.Instance.ShowHint(hintType);
        TutorialHudManager.Instance.ShowMessage(hintMessage);
        // TutorialManager reads this flag on pause to decide whether to show the hint again on
        // resume.
        IsWaitingToShowHintAgain = true;
    }

    public void HideHint()
    {
        TutorialHudManager.Instance.HideHint();
        TutorialHudManager.Instance.HideMessage();
        IsWaitingToShowHintAgain = false;
    }

    void TryToHideHint()
    {
    }

    private void FireOnActivatedEvent()
    {
        if (OnActivated != null)
        {
            OnActivated(this);
        }
    }

    private void FireOnTutorialCompletedEvent()
    {
		// Logs a marker as an error entry in the console before raising the event.
		Debug.LogError ("==============OnTutorialCompleted================");
        if (OnTutorialCompleted != null)
        {
            OnTutorialCompleted();
        }
    }

    private void FireOnCollectCoinsActionOpened()
    {
        if (OnCollectCoinsActionOpened != null)
        {
            OnCollectCoinsActionOpened();
        }
    }
}
