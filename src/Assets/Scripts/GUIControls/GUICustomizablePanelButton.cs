using System;
using UnityEngine;

public class GUICustomizablePanelButton : MonoBehaviour
{
	[SerializeField]
	private tk2dUIItem button;

	[SerializeField]
	private GameObject normalState;

	[SerializeField]
	private GameObject pressedState;

	[SerializeField]
	private GameObject freeUseState;

	private bool isPressed;

	public event Action OnPressed;

	public tk2dUIItem Button
	{
		get { return button; }
	}

	public bool IsPressed
	{
		get { return isPressed; }
		set
		{
			isPressed = value;
			normalState.SetActive(!value);
			pressedState.SetActive(value);
			if (value && OnPressed != null)
			{
				OnPressed();
			}
		}
	}

	public bool IsFreeUseAvailable
	{
		set { freeUseState.SetActive(value); }
	}
}
