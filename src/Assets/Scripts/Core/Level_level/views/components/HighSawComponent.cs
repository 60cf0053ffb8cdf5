/*
 * Stops a saw from spinning when the player fully collides with its parent level component. The
 * collision handler sets the fatality flag, and its setter starts a coroutine that slows every
 * turn animation to zero and fades out any playing audio under the component. Enabling subscribes
 * to the event and resets the flag. When the flag changes back to false, normal animation speed
 * and the wheel's local position captured in Awake are restored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Controls fatality on sawpart.
/// </summary>
public class HighSawComponent : MonoBehaviour
{
    private const float DEFAULT_ANIMATION_SPEED = 1;
    private const float LOOP_SOUND_FADE_OUT_TIME = 0.5f;

    /// <summary>
    /// Speed lost per second. At 0.5, the animations slow from 1 to 0 in two seconds.
    /// </summary>
    [SerializeField]
    private float turnsDecreasingFactor = 0.5f;

    [SerializeField]
    private Transform wheelTransform;

    [SerializeField]
    private Animation[] turnAnimations;

    private Vector3 initialWheelPosition;
    
    private LevelComponentCollided attachedLevelComponent;
    private bool isFatalityActivated = false;

    #region properties

    private LevelComponentCollided AttachedLevelComponent
    {
        get
        {
            if (attachedLevelComponent == null)
            {
                attachedLevelComponent = GetComponentInParent<LevelComponentCollided>();
            }

            return attachedLevelComponent;
        }
    }

    private bool IsFatalityActivated
    {
        get
        {
            return isFatalityActivated;
        }

        set
        {
            // Only real changes act, so repeated collisions do not start extra slowdown
            // coroutines.
            if (isFatalityActivated != value)
            {
                isFatalityActivated = value;
                if (value)
                {
                    StartCoroutine(DecreaseAnimationSpeed());
                    StopAudio();
                }
                else
                {
                    StopCoroutine(DecreaseAnimationSpeed());
                    UpdateTurnAnimationsSpeed(DEFAULT_ANIMATION_SPEED);
                    wheelTransform.localPosition = initialWheelPosition;
                }
            }
        }
    }

    #endregion

    #region monobeh

    private void Awake()
    {
        initialWheelPosition = wheelTransform.localPosition;
    }


    private void OnEnable()
    {
        AttachedLevelComponent.OnPlayerFullCollisionEvent += Handler_AttachedLevelComponent_OnPlayerFullCollisionEvent;
        IsFatalityActivated = false;
    }

    private void OnDisable()
    {
        AttachedLevelComponent.OnPlayerFullCollisionEvent -= Handler_AttachedLevelComponent_OnPlayerFullCollisionEvent;
    }
    #endregion

    #region logic

    private IEnumerator DecreaseAnimationSpeed()
    {
        var animaitionSpeed = DEFAULT_ANIMATION_SPEED;
        // The clamp pins the speed at exactly 0, so the loop ends on the frame the speed reaches
        // zero.
        while (animaitionSpeed > float.Epsilon)
        {
            animaitionSpeed = Mathf.Clamp01(animaitionSpeed - Time.deltaTime * turnsDecreasingFactor);
            UpdateTurnAnimationsSpeed(animaitionSpeed);

            yield return null;
        }

    }

    private void UpdateTurnAnimationsSpeed(float newSpeed)
    {
        foreach (var turnAnimation in turnAnimations)
        {
            // Each animation's state is looked up by the name of its own clip, so only that
            // state's speed changes.
            turnAnimation[turnAnimation.clip.name].speed = newSpeed;
        }
    }

    /// <summary>
    /// Audio is searched under the attached component rather than under this object. Only a source
    /// that is playing is faded out, over half a second.
    /// </summary>
    private void StopAudio()
    {
        AudioObject audio = AttachedLevelComponent.GetComponentInChildren<AudioObject>();
        if (audio != null && audio.IsPlaying())
        {
            audio.Stop(LOOP_SOUND_FADE_OUT_TIME);
        }
    }

    #endregion

    #region listeners

    private void Handler_AttachedLevelComponent_OnPlayerFullCollisionEvent()
    {
        IsFatalityActivated = true;
    }

    #endregion
}
