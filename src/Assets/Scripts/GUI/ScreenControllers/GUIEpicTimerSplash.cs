/*
 * Plays a colour flash on every UITweenColor under a root object, optionally with a sound, and
 * reports whether any of those tweens is still active.
 */
using UnityEngine;

public class GUIEpicTimerSplash : MonoBehaviour {

    [SerializeField] private GameObject tweenRoot;
    [SerializeField] private string audioID;

    /// <summary>
    /// Searches the hierarchy again on every access and returns null when no root is assigned.
    /// </summary>
    private UITweenColor[] TweenColors
    {
        get 
        {
            UITweenColor[] tweenColors = null;

            if (tweenRoot != null)
            {
                tweenColors = tweenRoot.GetComponentsInChildren<UITweenColor>();
            }

            return tweenColors;
        }
    }

    private string AudioID
    {
        get { return audioID; }
    }

    public bool IsRun
    {
        get
        {
            // True as soon as one tween component is active and enabled; an empty set counts as
            // not running.
            bool isRun = false;
            UITweenColor[] colors = TweenColors;

            for (int i = 0; i < colors.Length; i++)
            {
                UITweenColor color = colors[i];

                if (color.isActiveAndEnabled)
                {
                    isRun = true;
                    break;
                }
            }

            return isRun;
        }
    }
    
    public void RunSplashAnimation()
    {
        UITweenColor[] colors = TweenColors;

        for (int i = 0; i < colors.Length; i++)
        {
            UITweenColor color = colors[i];

            // Each tween is reset before playing, so repeat calls restart the flash from the
            // beginning.
            color.ResetToBeginning();
            color.PlayForward();
        }

        // The length check adds nothing to IsNullOrEmpty; both only guard against a missing audio
        // id.
        if (!string.IsNullOrEmpty(AudioID) && AudioID.Length > 0)
        {
            SoundsManager.Play(AudioID);
        }
    }

    public void StopAnimation()
    {
        // Stopping affects only the sound; the colour tweens keep running.
        if (!string.IsNullOrEmpty(AudioID))
        {
            SoundsManager.Stop(AudioID);
        }
    }
}
