/*
 * One jet of an air strike. Use places it at a start distance at the actor's height, and each
 * running frame moves it along local z toward the end distance. After bombing time plus
 * takeOffTime it triggers its take-off animation once. Pause freezes its scheduled take-off, smoke
 * trail and animator, and movement already halts whenever the game is not running.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class JetFighter : MonoBehaviour
{
    private const float NORMAL_SPEED = 1f;
    private const float PAUSED_SPEED = 0f;

    [SerializeField]
    private ParticleSystem smokeTrailFx;
    [SerializeField]
    private int takeOffType;
    [SerializeField]
    private float takeOffTime;

    private float startPos;
    private float endPos;

    private float bombingTime;
    private float lifeTime;
    private bool isTakingOff;

    private Transform cachedTransform;
    private Animator cachedAnimator;

    private readonly int takeOffHash = Animator.StringToHash("TakeOff");
    private readonly int takeOffTypeHash = Animator.StringToHash("TakeOffType");
    private readonly int idleHash = Animator.StringToHash("JetIdle");

    private Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }

            return cachedTransform;
        }
    }

    private Animator CachedAnimator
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

    private void Update()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            lifeTime += Time.deltaTime;
            // Linear in elapsed time and not clamped: start 40, end 100 and bombTime 0.6 give z 70
            // at 0.3 s, and the jet keeps moving past 100 after 0.6 s.
            float position = startPos + (endPos - startPos) * lifeTime / bombingTime;
            CachedTransform.localPosition = new Vector3(CachedTransform.localPosition.x, CachedTransform.localPosition.y, position);
        }
    }

    public void Use(float startPosition, float endPosition, float bombTime)
    {
        lifeTime = 0.0f;
        startPos = startPosition;
        endPos = endPosition;
        bombingTime = bombTime;
        CachedTransform.localPosition = new Vector3(CachedTransform.localPosition.x, Actor.Instance.Position.y, startPos);
        CachedAnimator.speed = NORMAL_SPEED;
        CachedAnimator.SetTrigger(idleHash);
        CachedAnimator.SetInteger(takeOffTypeHash, takeOffType);
        // Take-off is scheduled on this jet, so Pause and Stop here hold or cancel it.
        Scheduler.Instance.CallMethodWithDelay(this, () => { TakeOff(); }, bombingTime + takeOffTime);
    }

    public void Stop()
    {
        Scheduler.Instance.UnscheduleAllMethodForTarget(this);
        // Clearing isTakingOff lets the next Use trigger a take-off again.
        isTakingOff = false;
    }

    public void Pause()
    {
        Scheduler.Instance.PauseAllMethodForTarget(this);
        smokeTrailFx.Pause();
        CachedAnimator.speed = PAUSED_SPEED;
    }

    public void Resume()
    {
        Scheduler.Instance.UnpauseAllMethodForTarget(this);
        smokeTrailFx.Play();
        CachedAnimator.speed = NORMAL_SPEED;
    }

    private void TakeOff()
    {
        // The guard keeps the take-off trigger from firing twice in one flight.
        if (!isTakingOff)
        {
            isTakingOff = true;
            CachedAnimator.SetTrigger(takeOffHash);
            CachedAnimator.ResetTrigger(idleHash);
            CachedAnimator.SetInteger(takeOffTypeHash, takeOffType);
        }
    }
}
