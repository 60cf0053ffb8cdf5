/*
 * Drives the mayhem meter on the HUD. Each frame while the game runs, it copies
 * MayhemMeterManager's progress into the progress bar. When Dash starts and stops, it switches the
 * colour and icon-bounce tweens, listening through NotificationCenter only while enabled.
 */
using System;
using UnityEngine;

public class MayhemControl : MonoBehaviour
{
    #region Serializable_____________________________________________________
    [SerializeField]
    private MayhemProgressBarUI progressBar;

    [SerializeField]
    private UITweenColor mayhemColorTween;

    [SerializeField]
    private UITweenScale iconBounce;

    [SerializeField]
    private Color normalColor = Color.white;
    #endregion Serializable__________________________________________________
    
    #region Unity methods____________________________________________________
    void Start()
    {
        // The bar starts in normalColor; the colour tween changes it later.
        SetColor(normalColor);
    }

    void OnEnable()
    {
        NotificationCenter.Add("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
        NotificationCenter.Add("OnStopped_" + AbilityType.Dash, DashAbility_OnStopped);
    }

    void OnDisable()
    {
        NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, DashAbility_OnActivated);
        NotificationCenter.Remove("OnStopped_" + AbilityType.Dash, DashAbility_OnStopped);
    }

    void Update()
    {
        // Progress only updates while running, so the bar holds its value while paused or in any
        // other state.
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            progressBar.Progress = MayhemMeterManager.Instance.MayhemProgress;
        }
    }
    #endregion Unity methods_________________________________________________


    #region Private methods__________________________________________________
    void SetColor(Color c)
    {
        progressBar.SetColor(c);
    }
    #endregion Private methods_______________________________________________


    #region Event Handlers___________________________________________________
    /// <summary>
    /// On Dash start the colour tween plays back, and the icon bounce is switched to PingPong
    /// before it starts, so it keeps bouncing during Dash.
    /// </summary>
    void DashAbility_OnActivated()
    {
        mayhemColorTween.PlayReverse();
        iconBounce.style = UITweener.Style.PingPong;
        iconBounce.PlayReverse();
    }

    /// <summary>
    /// On Dash stop both tweens play forward, and the bounce is set back to Once after the forward
    /// run starts.
    /// </summary>
    void DashAbility_OnStopped()
    {
        mayhemColorTween.PlayForward();
        iconBounce.PlayForward();
        iconBounce.style = UITweener.Style.Once;
    }
    #endregion Events handlers_______________________________________________
}
