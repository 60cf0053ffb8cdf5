/*
 * Keeps a saved energy-alert state in player prefs and shows a dialog with a video-ad button.
 * Opening the popup resets None or NotEnoughForPlaySecond to FirstEnergyAlertShowed.
 * CheckEnergyState moves the alerted states to their "not enough" states. IncreaseRunsForRefill
 * counts runs in NotEnoughForPlayFirst until the state switches to ThreeRuns.
 */
using UnityEngine;

/// <summary>
/// Saved as an int, so reordering these members would remap state values that are already stored.
/// </summary>
public enum EnergyRefillStates
{
    None,
    FirstEnergyAlertShowed,
    NotEnoughForPlayFirst,
    ThreeRuns,
    NotEnoughForPlaySecond,
}

public class GUIRefillEnergyPopup : GUIDialogPopup
{
    private static readonly string REFILL_STATE = "RefillState";
    private static readonly string RUNS_AFTER_REFILL = "RunsAfterRefill";
    private static readonly int RUNS_FOR_REFILL = 3;

    public static EnergyRefillStates CurrentState
    {
        get
        {
            // With no saved value, the default 0 reads back as None.
            return (EnergyRefillStates)CustomPlayerPrefs.GetInt(REFILL_STATE, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(REFILL_STATE, (int)value, true);
        }
    }

    public static bool ShouldShowRefillPopup
    {
        get
        {
            return false;
        }
    }

    public static int RunsAfterRefill
    {
        get
        {
            return CustomPlayerPrefs.GetInt(RUNS_AFTER_REFILL, 0);
        }
        set
        {
            CustomPlayerPrefs.SetInt(RUNS_AFTER_REFILL, value, true);
        }
    }

    [SerializeField]
    private tk2dUIItem showVideoButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers are added here and removed in OnDisable, so a disabled popup gets no callbacks
        // and repeated enables don't stack handlers.
        showVideoButton.OnClick += ShowVideoClicked;
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished += this.RefillEnergy;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        showVideoButton.OnClick -= ShowVideoClicked;
        SingletonMonoBehaviour<FyberManager>.Instance.OnVideoAdFinished -= this.RefillEnergy;
    }

    protected override void PreShowActions()
    {
        base.PreShowActions();

        // Any other state is left unchanged when the popup opens.
        switch (CurrentState)
        {
            case EnergyRefillStates.None:
                CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
                break;
            case EnergyRefillStates.NotEnoughForPlaySecond:
                CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
                break;
        }
    }

    public static void CheckEnergyState()
    {
        switch (CurrentState)
        {
            case EnergyRefillStates.FirstEnergyAlertShowed:
                CurrentState = EnergyRefillStates.NotEnoughForPlayFirst;
                break;
            case EnergyRefillStates.ThreeRuns:
                CurrentState = EnergyRefillStates.NotEnoughForPlaySecond;
                break;
        }
    }

    public static void IncreaseRunsForRefill()
    {
        if (CurrentState == EnergyRefillStates.NotEnoughForPlayFirst)
        {
            // The check is strict. Starting from 0, four calls raise the count to 4, and the fifth
            // call sees 4 > 3, sets ThreeRuns and resets the count.
            if (RunsAfterRefill > RUNS_FOR_REFILL)
            {
                CurrentState = EnergyRefillStates.ThreeRuns;
                RunsAfterRefill = 0;
            }
            else
            {
                RunsAfterRefill++;
            }
        }
    }

    private void ShowVideoClicked()
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            // Builds a key of the form "ScreenID.SHOW_VIDEO_AD". Nothing is logged when there is
            // no current screen.
            var item = string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.SHOW_VIDEO_AD);
            DlogManager.DlogButtonOnClick(item);
        }
    }

    private void RefillEnergy(bool finished)
    {
    }
}
