using UnityEngine;

/// <summary>
/// Slides a UI element from startPosition to endPosition each time it is enabled.
/// </summary>
[RequireComponent(typeof(UITweenPosition))]
public class UIScreenPosition : MonoBehaviour
{
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float delay;
    public float duration = 0.3f;

    private UITweenPosition tweenPosition;

    public UITweenPosition tween
    {
        get
        {
            if (tweenPosition == null)
            {
                tweenPosition = GetComponent<UITweenPosition>();
            }
            return tweenPosition;
        }
    }

    void OnEnable()
    {
        tween.from = startPosition;
        tween.to = endPosition;
        tween.delay = delay;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
