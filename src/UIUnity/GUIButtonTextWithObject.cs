using UnityEngine;

public class GUIButtonTextWithObject : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh label;

    [SerializeField]
    private GUIPriceWithIcon iconWithLabelObject;

    [SerializeField]
    private Tweener[] animationTweens;

    public GUIPriceWithIcon IconWithLabelObject
    {
        get { return iconWithLabelObject; }
    }

    public bool IsObjectHidden
    {
        get { return !iconWithLabelObject.gameObject.activeSelf; }
        set { iconWithLabelObject.gameObject.SetActive(!value); }
    }

    public void SetText(string key)
    {
        label.text = LocalisationManager.Instance.GetTextByKey(key);
    }

    public float playAnimation()
    {
        float duration = 0f;
        foreach (Tweener tween in animationTweens)
        {
            tween.SetBeginStateImmediately();
            tween.SetEndState();
            duration = Mathf.Max(duration, tween.duration);
        }
        return duration;
    }
}
