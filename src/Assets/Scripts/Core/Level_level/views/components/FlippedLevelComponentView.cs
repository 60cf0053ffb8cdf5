/*
 * Chooses between a normal and a flipped child view each time it is enabled, based on a trace made
 * by the parent level component one track width to the left.
 */
using UnityEngine;

/// <summary>
/// View with normal and flipped child objects.
/// </summary>
public class FlippedLevelComponentView : MonoBehaviour
{
    private const int LEFT_TRACK = -1;
    
    [SerializeField]
    private GameObject normalView;

    [SerializeField]
    private GameObject flippedView;

    private bool isNormalViewActivated = false;

    private LevelComponentBase attachedLevelComponent;

    #region properties    

    /// <summary>
    /// Setting the flag always shows exactly one of the two children.
    /// </summary>
    private bool IsNormalViewActivated
    {
        get
        {
            return isNormalViewActivated;
        }

        set
        {
            isNormalViewActivated = value;
            normalView.SetActive(isNormalViewActivated);
            flippedView.SetActive(!isNormalViewActivated);
        }
    }

    private LevelComponentBase AttachedLevelComponent
    {
        get
        {
            if (attachedLevelComponent == null)
            {
                attachedLevelComponent = GetComponentInParent<LevelComponentBase>();
            }

            return attachedLevelComponent;
        }
    }

    #endregion

    #region monobeh

    private void OnEnable()
    {
        // The trace runs at x = -trackWidth, so a track width of 2 checks x = -2. A true result
        // there shows the flipped view.
        IsNormalViewActivated = !AttachedLevelComponent.TraceXLine(LEFT_TRACK * SingletonMonoBehaviour<Actor>.Instance.trackWidth);
    }

    #endregion
}
