/*
 * Moves the brush between two fixed local poses according to the current UI screen, following
 * screen changes while enabled.
 */
using UnityEngine;

public class BrushManager : MonoBehaviour
{
    void OnEnable()
    {
        UIManager.Instance.OnChangeCurrentScreen += OnChangeCurrentScreen;
        // Applies the pose for the screen already open, since no change event fires for it.
        if (UIManager.Instance.CurrentScreen != null)
        {
            OnChangeCurrentScreen(UIManager.Instance.CurrentScreen.ID);
        }
    }

    void OnDisable()
    {
        // Unsubscribes only while the UIManager instance still exists.
        if (UIManager.Instance != null)
            UIManager.Instance.OnChangeCurrentScreen -= OnChangeCurrentScreen;
    }

    void OnChangeCurrentScreen(UIScreens obj)
    {
        // Pre-game, game and challenge-replay screens share one pose; every other screen uses the
        // second.
        if (obj == UIScreens.PreGameUI || obj == UIScreens.GameUI || obj == UIScreens.PreGameChallgeReplayUI)
        {
            transform.localPosition = new Vector3(0.171f, -0.008f, 0.441f);
            transform.localEulerAngles = new Vector3(329.05f, 88.14f, 264.31f);
        }
        else
        {
            transform.localPosition = new Vector3(-0.03f, -0.2f, 0.085f);
            transform.localEulerAngles = new Vector3(318.83f, 306.73f, 313.665f);//刷子角度显示问题;
        }
       
    }
}
