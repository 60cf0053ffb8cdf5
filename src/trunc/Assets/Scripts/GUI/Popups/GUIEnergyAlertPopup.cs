#define ALL_IN_ONE
using UnityEngine;

public class GUIEnergyAlertPopup : GUIDialogPopup 
{
	/// <summary>
	/// The get button.
	/// </summary>
	[SerializeField]
	private tk2dUIItem getButton;

	/// <summary>
	/// The timet text.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh timetText;

	[SerializeField]
	private GUILayouter textLayouter;

	[SerializeField]
	private GUILayoutCell textCell;

	[SerializeField]
	private GUIPriceWithIcon energyToClone;

	[SerializeField]
	private TweenScale iconScale;

	/// <summary>
	/// constant that describes texture margin from left and right side
	/// </summary>
	private const float TIMER_BACKGROUND_OFFSET = 10f;

	private tk2dTextMesh TimetText
	{
		get
		{
			return timetText;
		}
	}


	#region Private properties

	private float PlatformMultiplier
	{
		// Retina doubles pixel offsets.
		get { return tk2dSystem.IsRetina? 2f : 1f; }
	}

	#endregion


	#region Unity monobehaviour

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable()
	{
		// Every subscription is mirrored in OnDisable, and the base handler runs after it.
		getButton.OnClick += Handler_GetButton_OnClick;
		EnergyTimer.OnTimerCallDownEvent += Handler_EnergyTimer_OnTimerCallDownEvent;
		EnergyManager.OnEnergyFullAmountWasRegenerate += Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
		EnergyTimer.OnOneEnergyRegenerated += OnEnergyAdded;
		base.OnEnable();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	protected override void OnDisable()
	{
		getButton.OnClick -= Handler_GetButton_OnClick;
		EnergyTimer.OnTimerCallDownEvent -= Handler_EnergyTimer_OnTimerCallDownEvent;
		EnergyManager.OnEnergyFullAmountWasRegenerate -= Handler_EnergyManager_OnEnergyFullAmountWasRegenerate;
		EnergyTimer.OnOneEnergyRegenerated -= OnEnergyAdded;
		base.OnDisable();
	}
	#endregion

	#region GUIControl overrider

	public override void Show(System.Action<GUIControl> onFinished = null, bool immediately = false, float delay = -1, bool callInvokes = true)
	{
		// The timer text and layout are updated before base.Show.
		UpdateTimerText(EnergyManager.Instance.TimerString);
		base.Show(onFinished, immediately, delay, callInvokes);
	}

	#endregion
	#region Event handlers

	/// <summary>
	/// Handles the get button on click event.
	/// </summary>
	private void Handler_GetButton_OnClick()
	{
		Hide();
	}

	/// <summary>
	/// Handles the energy timer on timer call down event event.
	/// </summary>
	/// <param name="timerString">Timer string.</param>
	private void Handler_EnergyTimer_OnTimerCallDownEvent(string timerString)
	{
		// Ticks update only the text, not the background width set in UpdateTimerText.
		TimetText.text = timerString;
	}

	/// <summary>
	/// Handlers the energy manager on energy full amount was regenerate.
	/// </summary>
	private void Handler_EnergyManager_OnEnergyFullAmountWasRegenerate()
	{
		Hide();
	}

	private void OnEnergyAdded()
	{
		// Each regenerated unit spawns a flying copy of the energy icon at the timer text.
		ShowBattery(timetText.transform, energyToClone);
		iconScale.SetBeginStateImmediately();
		iconScale.SetEndState(0f);
	}
	#endregion







	/// <summary>
	/// Shows an animated copy of the icon.
	/// </summary>
	/// <returns>The duration of the animation.</returns>
	public static float ShowBattery(Transform connectTO, GUIPriceWithIcon createFrom, string newValue = null)
	{
		float time = 0;
		var iconWithLabelObjectCopy = Instantiate(createFrom) as GUIPriceWithIcon;
		iconWithLabelObjectCopy.gameObject.SetActive(true);
		iconWithLabelObjectCopy.transform.parent = connectTO;
		// The copy is parented to the anchor and takes the anchor's local scale and position.
		iconWithLabelObjectCopy.transform.localScale = connectTO.localScale;
		iconWithLabelObjectCopy.transform.localPosition = connectTO.localPosition;

		// A null value passes true as the second argument.
		iconWithLabelObjectCopy.SetPrice(newValue, newValue == null);

		var tweenPosition = iconWithLabelObjectCopy.GetComponentInChildren<TweenPosition>();

		if (tweenPosition != null)
		{
			// Input stays locked while the copy animates. The lock is released and the copy
			// destroyed in the end callback. Without a TweenPosition, no lock is taken and 0 is
			// returned.
			tk2dUIManager.Instance.LockedForPlayAnimation = true;
			time = tweenPosition.duration;
			tweenPosition.SetEndState(0f, delegate(ITweener tween) 
			{
				tk2dUIManager.Instance.LockedForPlayAnimation = false;
				GameObject.Destroy(iconWithLabelObjectCopy.gameObject);
			});
		}

		var colorTweens = iconWithLabelObjectCopy.GetComponentsInChildren<TweenColor>();

		foreach (var colorTween in colorTweens)
		{
			colorTween.SetEndState(0.1f);
		}

		return time;
	}

	private void UpdateTimerText(string timerString)
	{
		TimetText.text = timerString;
		// The width is the text width plus the offset on both sides. For example, 80 wide text on
		// retina gives 80 + 10 * 2 * 2 = 120.
		textCell.FixedSizeValue = TimetText.CurrentMeshBounds.size.x + TIMER_BACKGROUND_OFFSET * 2 * PlatformMultiplier;
		textLayouter.UpdateLayout();
	}
}
