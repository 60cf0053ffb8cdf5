/*
 * HUD element that shows a fill bar for the remaining time of the one ability chosen by
 * attachedAbilityType. In Awake it subscribes to that ability's activation and stop events.
 * Activation shows the timer, and each frame while show is set the fill is recomputed from
 * TimeLeft and Duration. A stop deactivates the timer and its parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDAbilityTimer : MonoBehaviour
{
    public AbilityType attachedAbilityType;
    public Text timerLbl;
    public Image fillImage;
    public TweenScale timerScale;
    public bool show;

    private Ability attachedAbility;
    private UIScreenPosition screenPosition;

    #region Properties______________________________________________________
    /// <summary>
    /// Looks the ability up on first access. Because Awake reads it, AbilityManager must already
    /// exist when this component wakes.
    /// </summary>
    Ability AttachedAbility
    {
        get
        {
            if (attachedAbility == null)
            {
                attachedAbility = AbilityManager.Instance.GetAbilityOfType(attachedAbilityType);
            }

            return attachedAbility;
        }
    }

    /// <summary>
    /// Cached on first use.
    /// </summary>
    UIScreenPosition ScreenPosition
    {
        get
        {
            if (screenPosition == null)
            {
                screenPosition = GetComponent<UIScreenPosition>();
            }
            return screenPosition;
        }
    }
    #endregion Properties___________________________________________________


    #region Unity methods___________________________________________________
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Awake runs before Start, so the handlers are attached before Init hides the timer.
    /// </summary>
    void Awake()
    {
        AttachedAbility.OnActivated += Activated;
        AttachedAbility.OnStopped += Stopped;
    }

    /// <summary>
    /// The null check goes through the property, which asks AbilityManager again if nothing was
    /// cached yet.
    /// </summary>
    void OnDestroy()
    {
        if (AttachedAbility != null)
        {
            AttachedAbility.OnActivated -= Activated;
            AttachedAbility.OnStopped -= Stopped;
        }
    }
    #endregion Unity methods________________________________________________


    #region Private methods_________________________________________________
    /// <summary>
    /// Rounds up to whole seconds, pads to two digits and adds a ":" prefix when the remaining
    /// fraction of that second is at most half. For example, 7.3 gives 8 with a fraction of 0.7, so
    /// "08"; 7.8 gives 8 with 0.2, so ":08".
    /// </summary>
    string FormattedTime(float currTime)
    {
        int seconds = Mathf.CeilToInt(currTime);
        float fraction = (float)seconds - currTime;
        string formatted = seconds.ToString();
        if (seconds < 10)
        {
            formatted = "0" + formatted;
        }
        formatted = ((fraction <= 0.5f) ? (":" + formatted) : formatted);
        return formatted;
    }

    /// <summary>
    /// Ratio of num1 to num2, clamped to zero from below only; for example, 3 of 10 gives 0.3.
    /// </summary>
    float FormatedPercent(float num1, float num2)
    {
        float percent = num1 / num2;
        if (percent < 0) percent = 0;
        return percent;
    }

    /// <summary>
    /// The label is cleared every frame while shown, so the bar is the only time display.
    /// </summary>
    void Update()
    {
        if (show)
        {
            timerLbl.text = string.Empty;

            if (fillImage != null)
            {
                fillImage.fillAmount = FormatedPercent(AttachedAbility.TimeLeft, AttachedAbility.Duration);
            }
        }
    }

    void Activated()
    {
        timerLbl.text = string.Empty;

        if (fillImage != null)
        {
            fillImage.fillAmount = FormatedPercent(AttachedAbility.TimeLeft, AttachedAbility.Duration);
        }

        Show(ShowFinished);
    }

    void Stopped()
    {
        Hide(HideFinished);
    }

    private void ShowFinished(ITweener tw)
    {
        tw.SetOnFinishedDelegate(null);
    }

    private void HideFinished(ITweener tw)
    {
        tw.SetOnFinishedDelegate(null);

        AbilityTimersControl.Instance.SetToRepository(this);
    }
    #endregion Priavte methods______________________________________________


    #region Public methods__________________________________________________
    /// <summary>
    /// The Dash timer keeps its scene state; timers for every other ability start hidden.
    /// </summary>
    private void Init()
    {
        if (AttachedAbility.Type == AbilityType.Dash)
            return;

        HideImmediately();
    }

    /// <summary>
    /// Activates the parent first so the timer is visible in the hierarchy. Hide deactivates the
    /// timer, then its parent.
    /// </summary>
    public void Show(TweenCallback callback = null)
    {
        show = true;

        transform.parent.gameObject.SetActive(true);
        transform.gameObject.SetActive(true);
    }

    public void Hide(TweenCallback callback = null)
    {
        show = false;
        transform.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    public void HideImmediately()
    {
        show = false;
        Hide(HideFinished);
    }
    #endregion Public methods_______________________________________________
}
