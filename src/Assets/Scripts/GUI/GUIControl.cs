using System;
using System.Collections;
using UnityEngine;

public class GUIControl : MonoBehaviour
{
    private bool isShown;
    private Coroutine pendingTransition;

    public bool IsShown
    {
        get { return isShown; }
    }

    public float ShowDuration
    {
        get { return TweensDuration(); }
    }

    public float HideDuration
    {
        get { return TweensDuration(); }
    }

    private Tweener[] Tweens
    {
        get { return GetComponents<Tweener>(); }
    }

    public virtual void Show()
    {
        Show(null, false, -1f, true);
    }

    public virtual void Show(Action<GUIControl> onFinished, bool immediately, bool callInvokes = true)
    {
        Show(onFinished, immediately, -1f, callInvokes);
    }

    public virtual void Show(Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1f, bool callInvokes = true)
    {
        isShown = true;
        gameObject.SetActive(true);
        Transition(true, onFinished, immediately, Mathf.Max(0f, delay));
    }

    public virtual void Hide()
    {
        Hide(null, false, -1f, true);
    }

    public virtual void Hide(Action<GUIControl> onFinished, bool immediately, bool callInvokes = true)
    {
        Hide(onFinished, immediately, -1f, callInvokes);
    }

    public virtual void Hide(Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1f, bool callInvokes = true)
    {
        isShown = false;
        Transition(false, onFinished, immediately, Mathf.Max(0f, delay));
    }

    public void HideImmediately()
    {
        Hide(null, true, 0f, true);
    }

    private void Transition(bool show, Action<GUIControl> onFinished, bool immediately, float delay)
    {
        if (pendingTransition != null)
        {
            StopCoroutine(pendingTransition);
            pendingTransition = null;
        }
        if (immediately || !gameObject.activeInHierarchy)
        {
            foreach (Tweener tween in Tweens)
            {
                if (show)
                {
                    tween.SetEndStateImmediately();
                }
                else
                {
                    tween.SetBeginStateImmediately();
                }
            }
            FinishTransition(show, onFinished);
            return;
        }
        foreach (Tweener tween in Tweens)
        {
            if (show)
            {
                tween.SetEndState(delay);
            }
            else
            {
                tween.SetBeginState(delay);
            }
        }
        pendingTransition = StartCoroutine(WaitTransition(show, onFinished, delay + TweensDuration()));
    }

    private IEnumerator WaitTransition(bool show, Action<GUIControl> onFinished, float time)
    {
        if (time > 0f)
        {
            yield return new WaitForSeconds(time);
        }
        pendingTransition = null;
        FinishTransition(show, onFinished);
    }

    private void FinishTransition(bool show, Action<GUIControl> onFinished)
    {
        if (!show)
        {
            gameObject.SetActive(false);
        }
        if (onFinished != null)
        {
            onFinished(this);
        }
    }

    private float TweensDuration()
    {
        float duration = 0f;
        foreach (Tweener tween in Tweens)
        {
            duration = Mathf.Max(duration, tween.duration);
        }
        return duration;
    }
}
