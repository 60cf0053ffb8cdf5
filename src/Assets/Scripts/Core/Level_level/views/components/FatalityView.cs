/*
 * Swaps an obstacle's normal look for a fatality look when the player fully collides with it. The
 * obstacle is found on this object or its parents, and its full-collision event is subscribed
 * while this component is enabled. The handler sets IsFatalityActivated, whose setter calls
 * ShowFatality only when the value actually changes. Enabling resets the flag and, when rotation
 * flipping is configured, schedules the original local rotation back onto the fatality view.
 * Playing a flipped fatality may schedule the flipped rotation after the configured delay.
 */
using UnityEngine;

/// <summary>
/// Helper for activating fatality on highsaw and kill vector.
/// </summary>
public class FatalityView : MonoBehaviour
{
    [SerializeField]
    private GameObject originalView;

    [SerializeField]
    private GameObject fatalityView;

    [SerializeField]
    private Animator fatalityViewAnimator;

    [SerializeField]
    private FlippedRotationInfo rotationInfo;

    /// <summary>
    /// The parameter hashes are computed once per instance, so the animator calls below do not need
    /// string lookups.
    /// </summary>
    private int PlayFatalityHash = Animator.StringToHash("PlayFatality");
    private int IsFatalityFlippedHash = Animator.StringToHash("IsFatalityFlipped");

    private LevelComponentObstacle targetObstacle;
    private bool isFatalityActivated = false;

    #region properties

    /// <summary>
    /// Looks on this object first, then up through the parents, and caches the first match; it
    /// searches again only while the cache is null.
    /// </summary>
    private LevelComponentObstacle TargetObstacle
    {
        get
        {
            if (targetObstacle == null)
            {
                targetObstacle = GetComponent<LevelComponentObstacle>();

                if (targetObstacle == null)
                {
                    targetObstacle = GetComponentInParent<LevelComponentObstacle>();
                }
            }

            return targetObstacle;
        }
    }

    public bool IsFatalityActivated
    {
        get
        {
            return isFatalityActivated;
        }

        set
        {
            // Writes of the same value are ignored. So the reset to false in OnEnable only changes
            // the views after a fatality was shown, and on the first enable the views stay as
            // authored.
            if (isFatalityActivated != value)
            {
                isFatalityActivated = value;
                ShowFatality(isFatalityActivated);
            }
        }
    }

    #endregion

    #region monobeh

    private void OnEnable()
    {
        TargetObstacle.OnPlayerFullCollisionEvent += TargetObstacle_OnPlayerFullCollisionEventHandler;
        IsFatalityActivated = false;

        if (rotationInfo.isRotationFlipped)
        {
            FlipRotation(rotationInfo.originalRotation);
        }
    }

    private void OnDisable()
    {
        TargetObstacle.OnPlayerFullCollisionEvent -= TargetObstacle_OnPlayerFullCollisionEventHandler;
    }

    #endregion

    #region logic

    private void ShowFatality(bool show)
    {
        if (fatalityViewAnimator != null)
        {
            if (show)
            {
                // The view is activated before the animator parameters are set, so the animator is
                // running when it receives them.
                fatalityView.SetActive(show);
                // A negative death track id selects the flipped fatality. For example, -1 plays
                // the flipped version and also allows the flipped rotation, while 0 or 1 does not.
                var isFlipped = SingletonMonoBehaviour<Actor>.Instance.DeathTrackId < 0;

                fatalityViewAnimator.SetBool(IsFatalityFlippedHash, isFlipped);
                fatalityViewAnimator.SetTrigger(PlayFatalityHash);

                if (isFlipped && rotationInfo.isRotationFlipped)
                {
                    FlipRotation(rotationInfo.flippedRotation, rotationInfo.delay);
                }
            }

            // The animator runs only while the fatality is shown and is switched off again on
            // hide.
            fatalityViewAnimator.enabled = show;
        }

        fatalityView.SetActive(show);
        originalView.SetActive(!show);
    }

    private void TargetObstacle_OnPlayerFullCollisionEventHandler()
    {
        IsFatalityActivated = true;
    }

    private void FlipRotation(Vector3 newRotation, float delay = 0)
    {
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                fatalityView.transform.localRotation = Quaternion.Euler(newRotation);
            }, delay);
    }

    #endregion

    /// <summary>
    /// Editor-set rotation swap. When isRotationFlipped is set, originalRotation is restored on
    /// enable, and flippedRotation is applied after delay when a flipped fatality plays.
    /// </summary>
    [System.Serializable]
    private struct FlippedRotationInfo
    {
        public bool isRotationFlipped;
        public Vector3 originalRotation;
        public Vector3 flippedRotation;
        public float delay;
    }
}
