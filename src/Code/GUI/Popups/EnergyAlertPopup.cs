/*
 * Shows the energy regeneration timer and offers a route to the energy screen. Event handlers are
 * subscribed in OnEnable and removed in OnDisable. Each timer tick writes the timer string. Each
 * regenerated energy plays a fly-to-bar animation and restarts the icon's scale tween. Full
 * regeneration closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyAlertPopup : BaseUI
{
    private const float TIMER_BACKGROUND_OFFSET = 10.0f;
    #region Controls
    [SerializeField]
    private GameObject getButton;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private Text timetText;
    #endregion

    [SerializeField]
    private Image energyToClone;
    [SerializeField]
    private UITweenScale iconScale;

    [SerializeField]
    private AnimationCurve purchaseAnimationSpeedCurve = null;

    private Text TimetText
    {
        get {
            return timetText;
        }
    }

    private float PlatformMultiplier
    {
        get {
            // Returns 2 on retina displays and 1 otherwise.
            return tk2dSystem.IsRetina ? 2f : 1f;
        }
    }

    // Use this for initialization
    void Start ()
    {
        UIEventListener.Get (getButton).onClick += Handler_GetButton_OnClick;
        UIEventListener.Get (closeButton).onClick += Handler_CloseButton_OnClick;

    }

    public override void OnEnable ()
    {
        // These are static events, so removing the handlers in OnDisable stops a hidden popup from
        // still reacting to them.
        EnergyTimer.OnTimerCallDownEvent += Handler_EnergyTimer_OnTimerCallDownEvent;
        EnergyManager.OnEnergyFullAmountWasRegenerate += Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
        EnergyTimer.OnOneEnergyRegenerated += OnEnergyAdded;
                
        base.OnEnable ();
    }

    public override void OnDisable ()
    {
        EnergyTimer.OnTimerCallDownEvent -= Handler_EnergyTimer_OnTimerCallDownEvent;
        EnergyManager.OnEnergyFullAmountWasRegenerate -= Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
        EnergyTimer.OnOneEnergyRegenerated -= OnEnergyAdded;
        base.OnDisable ();
    }

    public override void Open (bool isClosePreScreen = false)
    {
        base.Open (isClosePreScreen);
        // Fills the timer as soon as the popup opens, instead of waiting for the first tick.
        UpdateTimerText (EnergyManager.Instance.TimerString);
    }

    private void Handler_GetButton_OnClick (GameObject obj)
    {
        // This popup closes before the energy screen opens.
        CloseAndNoOpenPreWind (true);
        UIManager.Get (UIScreens.EnergyUI).Open (true);
        
    }

    private void Handler_CloseButton_OnClick (GameObject obj)
    {
        CloseAndNoOpenPreWind (true);
    }

    private void Handler_EnergyTimer_OnTimerCallDownEvent (string timerString)
    {
        TimetText.text = timerString;
    }

    private void Handler_EnergyManager_OnEnergyFullAmountWasRegenerate ()
    {
        CloseAndNoOpenPreWind (true);
    }

    private void OnEnergyAdded ()
    {
        ShowBattery (timetText.transform, energyToClone, null);
        iconScale.ResetToBeginning ();
        iconScale.PlayForward ();
    }

    /// <summary>
    /// Flies a copy of createFrom to the navigation bar's energy icon over 0.7 seconds, shaped by
    /// the speed curve, then calls the bar's energy animation; the returned value stays 0.
    /// </summary>
    public float ShowBattery (Transform connectTO, Image createFrom, string newValue = null)
    {
        float timePosition = 0f;
        
        GUIShopItemBuyAnimationControl.Instance.Play (
            createFrom.gameObject,
            UIManager.Instance.navigationBar.EnergyTransform,
            purchaseAnimationSpeedCurve,
            0.7f,
            UIManager.Instance.navigationBar.PlayEnergyAnimation,
            0f,
            true
        );
        
        return timePosition;
    }

    private void UpdateTimerText (string timerString)
    {
        TimetText.text = timerString;
    }

    public override void UpdateUI ()
    {
    }
}
