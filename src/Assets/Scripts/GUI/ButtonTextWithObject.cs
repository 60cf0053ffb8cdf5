using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button's floating change text ("-5" energy on Play): shows the text, plays its tweens and tells how long they take.
/// </summary>
public class ButtonTextWithObject : MonoBehaviour
{
    [SerializeField]
    private GameObject changeObject;
    [SerializeField]
    private Text changeText;
    [SerializeField]
    private UITweener[] tweens;

    public float PlayAnimation(string text)
    {
        changeText.text = text;
        changeObject.SetActive(true);

        float duration = 0f;
        foreach (UITweener tween in tweens)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
            duration = Mathf.Max(duration, tween.delay + tween.duration);
        }
        return duration;
    }
}
