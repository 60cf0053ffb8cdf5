/*
 * Shows the running combo counter and the current multiplier text, and styles the counter in one
 * of four size and colour tiers as the combo grows. MultiplierManager change events drive the
 * label text, the tier and the show or hide of the counter. Update then blinks the counter's root
 * object faster as the multiplier's decreasing progress runs low, and mirrors that progress into a
 * fill bar. All visibility changes pass through IsComboControlShown, which toggles comboViewRoot
 * and plays the comboShow tween. Actor resets clear both the shown flag and the remembered
 * game-screen state.
 */
using @as.e2.ui.settings;
using UnityEngine;
using UnityEngine.UI;

public class GUIComboView : MonoBehaviour
{
    private const string COMBO_X = "X";

    [SerializeField]
    private UITweenPosition comboBounce;

    [SerializeField]
    private UITweenScale comboShow;

    [SerializeField]
    private UITweenRotation rotationAnimation;

    [SerializeField]
    private Text playerCombo;

    [SerializeField]
    private Text comboLabel;

    [SerializeField]
    private Text titleLabel;

    [SerializeField]
    private GameObject comboViewRoot;

    [SerializeField]
    private Transform sizeRoot;

    [SerializeField]
    private Image comboBackground;

    /// <summary>
    /// Seconds the counter stays visible per blink while decreasing progress is between 0.2 and
    /// 0.5.
    /// </summary>
    [SerializeField]
    private float BLINK_PERIOD_1 = 0.2f;

    /// <summary>
    /// Seconds the counter stays hidden in every blink, and also the visible time once progress
    /// drops below 0.2.
    /// </summary>
    [SerializeField]
    private float BLINK_PERIOD_2 = 0.05f;

    /// <summary>
    /// Tier thresholds are tested from maximumTreshold downward, so they are expected to rise from
    /// medium to pre-maximum to maximum.
    /// </summary>
    [SerializeField]
    private int mediumTreshold;

    [SerializeField]
    private int preMaxTreshold;

    [SerializeField]
    private int maximumTreshold;

    [SerializeField]
    private float minimalScale = 0.5f;

    [SerializeField]
    private float mediumScale = 0.75f;

    [SerializeField]
    private float preMaxScale = 0.9f;
    
    [SerializeField]
    private float maximumScale = 1f;    

    [SerializeField]
    private Color minimalBackgroundColor;

    [SerializeField]
    private Color mediumBackgroundColor;

    [SerializeField]
    private Color preMaximumBackgroundColor;

    [SerializeField]
    private Color maximumBackgroundColor;

    [SerializeField]
    private Color minimalLabelColor;

    [SerializeField]
    private Color mediumLabelColor;

    [SerializeField]
    private Color preMaximumLabelColor;

    [SerializeField]
    private Color maximumLabelColor;

    [SerializeField]
    private Image comboProgress;

    private bool isComboControlShown;

    /// <summary>
    /// Remembers whether the counter was visible when HideComboByGameScreen hid it, so
    /// ShowComboByGameScreen can restore it.
    /// </summary>
    private bool comboCachedState;

    /// <summary>
    /// Time accumulated toward the next blink toggle in Update; reset on each toggle and whenever
    /// progress is at or above 0.5.
    /// </summary>
    private float currentTime;

    /// <summary>
    /// Combos below this value hide the counter instead of showing it.
    /// </summary>
    public static int MIN_COMBO_VALUE = 2;

    private bool IsComboControlShown
    {
        get
        {
            return isComboControlShown;
        }
        set
        {
            // Repeated assignments of the same value are ignored, so the show tween does not
            // restart on every multiplier change.
            if (isComboControlShown != value)
            {
                isComboControlShown = value;
                if (value)
                {
                    comboViewRoot.SetActive(true);
                    // Showing plays comboShow backwards over 0.3 s; hiding sets duration 0 before
                    // playing forward, so it jumps straight to its end.
                    comboShow.duration = 0.3f;
                    comboShow.PlayReverse();
                }
                else
                {
                    comboViewRoot.SetActive(false);
                    comboShow.duration = 0;
                    comboShow.PlayForward();
                }
            }
        }
    }

    private void OnEnable()
    {
        MultiplierManager.OnCurrentMultiplierChanged += MultiplierManager_OnCurrentMultiplierChanged;
        GameUI.OnShown += GUIQuickPurchasesController_OnShown;
        Actor.ResetToStartEvent += Actor_ResetToStartEvent;
        // Refreshes the multiplier text at once, because events raised while the component was
        // disabled were not received.
        GUIQuickPurchasesController_OnShown();
    }

    private void OnDisable()
    {
        // Unsubscribes from the static events so they no longer call into a disabled view.
        MultiplierManager.OnCurrentMultiplierChanged -= MultiplierManager_OnCurrentMultiplierChanged;
        GameUI.OnShown -= GUIQuickPurchasesController_OnShown;
        Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
    }

    private void Update()
    {
        // Blinking toggles only comboViewRoot and never the shown flag, and runs only in the
        // IsRunning state. With the default periods and a progress of 0.3, the root is hidden
        // after 0.2 s and shown again 0.05 s later. Below 0.2, both phases last 0.05 s.
        if (IsComboControlShown && GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            if (!comboViewRoot.activeSelf)
            {
                currentTime += Time.deltaTime;
                if (currentTime >= BLINK_PERIOD_2)
                {
                    comboViewRoot.SetActive(true);
                    currentTime = 0;
                }
            }
            else if (SingletonMonoBehaviour<MultiplierManager>.Instance.MultiplierDecreasingProgress < 0.2f)
            {
                currentTime += Time.deltaTime;
                if (currentTime >= BLINK_PERIOD_2)
                {
                    comboViewRoot.SetActive(false);
                    currentTime = 0;
                }
            }
            else if (SingletonMonoBehaviour<MultiplierManager>.Instance.MultiplierDecreasingProgress < 0.5f)
            {
                currentTime += Time.deltaTime;
                if (currentTime >= BLINK_PERIOD_1)
                {
                    comboViewRoot.SetActive(false);
                    currentTime = 0;
                }
            }
            else
                currentTime = 0;
        }
        // The fill bar follows the progress every frame, even while the counter is hidden or the
        // game is not running.
        comboProgress.fillAmount = SingletonMonoBehaviour<MultiplierManager>.Instance.MultiplierDecreasingProgress;
    }

    /// <summary>
    /// Returns the current scale relative to the minimal tier. With the default scales, the maximum
    /// tier gives 1 / 0.5 = 2.
    /// </summary>
    public float ScaleForCurrentState()
    {
        return sizeRoot.localScale.x / minimalScale;
    }

    private void ShowComboByGameScreen()
    {
        // Restores visibility only if a previous hide recorded it, and clears the record so a
        // second call does nothing.
        if (comboCachedState)
        {
            comboCachedState = false;
            IsComboControlShown = true;
        }
    }

    private void HideComboByGameScreen()
    {
        // The cached state is overwritten only while it is false, so a second hide cannot replace
        // a remembered true with the already-hidden false.
        if (!comboCachedState)
        {
            comboCachedState = IsComboControlShown;
        }
        IsComboControlShown = false;
    }

    private void GUIQuickPurchasesController_OnShown()
    {
        updatePlayerComboText();
    }

    private void MultiplierManager_OnCurrentMultiplierChanged()
    {
        // During the tutorial the counter is left untouched, but the multiplier text below is
        // still refreshed.
        if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsActive)
        {
            int combo = SingletonMonoBehaviour<MultiplierManager>.Instance.Combo;
            if (combo < MIN_COMBO_VALUE)
            {
                IsComboControlShown = false;
            }
            else
            {
                comboLabel.text = "X" + combo;
                // The first appearance always starts in the minimal tier, whatever the combo, with
                // the rotation tween stopped. Thresholds apply only on later changes.
                if (!IsComboControlShown)
                {
                    rotationAnimation.enabled = false;
                    rotationAnimation.PlayForward();
                    SetMinimalState();
                    IsComboControlShown = true;
                }
                else
                {
                    // The highest tier reached wins. For example, with thresholds 5, 10 and 15, a
                    // combo of 12 selects pre-maximum. Below the medium threshold no tier setter
                    // runs, so the current tier stays.
                    if (SingletonMonoBehaviour<MultiplierManager>.Instance.Combo >= maximumTreshold)
                    {
                        SetMaximalState();
                    }
                    else if (SingletonMonoBehaviour<MultiplierManager>.Instance.Combo >= preMaxTreshold)
                    {
                        SetPreMaximalState();
                    }
                    else if (SingletonMonoBehaviour<MultiplierManager>.Instance.Combo >= mediumTreshold)
                    {
                        // Only the medium tier plays the rotation tween backwards.
                        rotationAnimation.PlayReverse();
                        SetMediumState();
                    }
                    comboBounce.PlayForward();
                }
            }
        }
        // Runs for every multiplier change, including changes during the tutorial or below the
        // minimum combo.
        updatePlayerComboText();
    }

    public void updatePlayerComboText()
    {
        // The colour is changed only when the VIP flag is set and is never reset here. The text
        // becomes "X" plus the multiplier, for example "X3".
        if (VIPFunctionManager.Instance.HasMultiple15)
        {            
            playerCombo.color = new Color(0.95f, 0.4f, 0.98f);
        }
        playerCombo.text = "X" + SingletonMonoBehaviour<MultiplierManager>.Instance.CurrentMultiplier;
    }

    /// <summary>
    /// Each tier setter scales sizeRoot uniformly and applies the tier's background colour and one
    /// label colour to both the title and the combo label.
    /// </summary>
    private void SetMinimalState()
    {
        sizeRoot.localScale = Vector3.one * minimalScale;
        comboBackground.color = minimalBackgroundColor;
        titleLabel.color = comboLabel.color = minimalLabelColor;
    }

    private void SetMediumState()
    {
        sizeRoot.localScale = Vector3.one * mediumScale;
        comboBackground.color = mediumBackgroundColor;
        titleLabel.color = comboLabel.color = mediumLabelColor;
    }

    private void SetMaximalState()
    {
        sizeRoot.localScale = Vector3.one * maximumScale;
        comboBackground.color = maximumBackgroundColor;
        titleLabel.color = comboLabel.color = maximumLabelColor;
    }

    private void SetPreMaximalState()
    {
        sizeRoot.localScale = Vector3.one * preMaxScale;
        comboBackground.color = preMaximumBackgroundColor;
        titleLabel.color = comboLabel.color = preMaximumLabelColor;
    }

    private void Actor_ResetToStartEvent()
    {
        // Clears the cached state first, so a later ShowComboByGameScreen cannot bring back a
        // combo from before the reset.
        comboCachedState = false;
        IsComboControlShown = false;
    }
}
