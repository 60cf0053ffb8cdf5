/*
 * Plays a kill vector's fatality through the legacy Animation component when the player fully
 * collides with the parent level component. The event is subscribed while enabled. Enabling resets
 * the flag, so a reused object stops and rewinds its animation. Playing also calls Unbatch on
 * every tmBatchObject found under this object.
 */
using UnityEngine;

/// <summary>
/// Helper for activating fatality on kill vector.
/// </summary>
[RequireComponent(typeof(Animation))]
public class LegacyFatalityView : MonoBehaviour
{
    private Animation attachedAnimation;
    private LevelComponentCollided attachedLevelComponent;
    private bool isFatalityActivated = false;

    #region properties

    /// <summary>
    /// The parent component and the animation are looked up on first use and then cached.
    /// </summary>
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

    private Animation AttachedAnimation
    {
        get
        {
            if (attachedAnimation == null)
            {
                attachedAnimation = GetComponent<Animation>();
            }

            return attachedAnimation;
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
            // Only a real change acts, so the first enable finds the flag already false and does
            // nothing.
            if (isFatalityActivated != value)
            {
                isFatalityActivated = value;
                if (value)
                {
                    AttachedAnimation.Play();
                    var meshBatchers = GetComponentsInChildren<tmBatchObject>();
                    foreach (var meshBatch in meshBatchers)
                    {
                        meshBatch.Unbatch();
                    }
                }
                else
                {
                    // Stopping and then rewinding leaves the animation at its start for the next
                    // play.
                    AttachedAnimation.Stop();
                    AttachedAnimation.Rewind();
                }
            }
        }
    }

    #endregion

    #region monobeh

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

    #region listeners

    private void Handler_AttachedLevelComponent_OnPlayerFullCollisionEvent()
    {
        IsFatalityActivated = true;
    }

    #endregion
}
