/*
 * A three-part button view (top panel, bottom panel, label) that swaps between normal and pressed
 * color sets. Setting IsPressed to true locks the underlying Button, shows the pressed icon and
 * raises OnPressed. Setting it to false restores the normal colors and re-enables clicks. Awake
 * resets to the unpressed state, so every referenced graphic, the Button and the icon must be
 * assigned before the object wakes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyPropsButton : MonoBehaviour
{
	#region Privately Serialized Fields

	[SerializeField]
	private Image topPanel = null;

	[SerializeField]
	private Color topPanelColor;
	
	[SerializeField]
	private Color topPanelColorPressed;
	
	[SerializeField]
	private Image bottomPanel = null;

	[SerializeField]
	private Color bottomPanelColor;
	
	[SerializeField]
	private Color bottomPanelColorPressed;

	[SerializeField]
	private Text labelText = null;

	[SerializeField]
	private Color labelTextColor;
	
	[SerializeField]
	private Color labelTextColorPressed;

	[SerializeField]
	private AnchorPositions anchor = AnchorPositions.Top;

	[SerializeField]
	private Button buttonClick = null;

	[SerializeField]
	private GameObject pressedIcon = null;

	#endregion

	#region Non-Serialized Fields

	/// <summary>
	/// Raised each time IsPressed is set to true, even if it was already true. It is not raised on
	/// release.
	/// </summary>
	public event Action OnPressed;

	private bool isPressed = false;

	private bool isFreeUseAvailable = false;


	#endregion

	#region Properties

	public bool IsPressed 
	{
		get { return isPressed; }
		set
		{
			isPressed = value;
			// Disabling the Button component while pressed blocks further clicks until the state
			// is set back to false.
			buttonClick.enabled = !value;
			pressedIcon.SetActive(value);
			if (value)
			{
				topPanel.color = topPanelColorPressed;
				bottomPanel.color = bottomPanelColorPressed;
				labelText.color = labelTextColorPressed;
				if (OnPressed != null)
				{
					OnPressed();
				}
			}
			else
			{
				topPanel.color = topPanelColor;
				bottomPanel.color = bottomPanelColor;
				labelText.color = labelTextColor;
			}
		}
	}

	public bool IsFreeUseAvailable
	{
		get { return isFreeUseAvailable; }
		set
		{
			isFreeUseAvailable = value;
			// Only the bottom panel changes. When free use is available it takes the top panel's
			// pressed color; turning it off restores the bottom panel's normal color without
			// touching the pressed state.
			if (value)
			{
				bottomPanel.color = topPanelColorPressed; 
			}
			else
			{
				bottomPanel.color = bottomPanelColor;
			}
		}
	}

	public Image TopPanel { get { return topPanel; } }

	public Text LabelText { get { return labelText; } }
	
	public Button button { get { return buttonClick; } }

	#endregion

	#region Public Methods

	/// <summary>
	/// The cell info is not read. The method sets the anchor to Middle and repaints all three parts
	/// in their normal colors, even while the button is pressed.
	/// </summary>
	public void RepositionForCell(LayoutCellInfo info)
	{
		anchor = AnchorPositions.Middle;

		UpdatePanel();
	}

	#endregion

	#region Unity Callbacks

	private void Awake()
	{
		ResetState();
	}

	#endregion

	#region Private Methods

	public void ResetState()
	{
		IsPressed = false;
	}

	private void UpdatePanel()
	{
		topPanel.color = topPanelColor;
		bottomPanel.color = bottomPanelColor;
		labelText.color = labelTextColor;
	}

	#endregion

	#region Nested Types

	[Serializable]
	public enum AnchorPositions
	{
		Top = 0,
		Middle = 1,
		Bottom = 2,
	}

	#endregion
}
