/*
 * Manages a collapsible list of map buttons. CheckButtonState records which buttons are active,
 * and ButtonOperation then toggles every button after the first between hidden and those recorded
 * states. Each toggle rotates an arrow and moves the "new" indicator between two spots.
 * ButtonOperation does nothing until CheckButtonState has run once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapButtonManager : MonoBehaviour
{
	[SerializeField]
	private GridLayoutGroup gridLayout;

	[SerializeField]
	private List<GameObject> buttons;

	[SerializeField]
	private UITweenRotation buttonArrow;

	[SerializeField]
	private GameObject gameObjectPoint;

	[SerializeField]
	private GameObject messagePoint;

	private bool isCloseButtonList;

	private bool isInitButtonState;

	private bool hasNewState;

	private List<bool> buttonActions = new List<bool>();

	private void Start()
	{
	}

	public bool HasNewState
	{
		set
		{
			hasNewState = value;
			UpdatePointState();
		}
	}

	private void UpdatePointState()
	{
		// When collapsed, the indicator sits on gameObjectPoint; when expanded, it sits on
		// messagePoint.
		if (isCloseButtonList)
		{
			gameObjectPoint.SetActive(hasNewState);
			messagePoint.SetActive(false);
		}
		else
		{
			gameObjectPoint.SetActive(false);
			messagePoint.SetActive(hasNewState);
		}
	}

	public void CheckButtonState()
	{
		// States are recorded only while expanded, so the hidden states of a collapsed list are
		// not saved as the states to restore.
		if (!isCloseButtonList)
		{
			buttonActions.Clear();
			int i = 0;
			for (int count = buttons.Count; i < count; i++)
			{
				buttonActions.Add(buttons[i].activeInHierarchy);
			}
		}
		isInitButtonState = true;
	}

	public void ButtonOperation(GameObject go)
	{
		if (!isInitButtonState)
		{
			return;
		}
		if (isCloseButtonList)
		{
			// Index 0 is never changed; buttonActions must have an entry for each button, which
			// only a CheckButtonState call made while expanded provides.
			int j = 1;
			for (int count2 = buttons.Count; j < count2; j++)
			{
				buttons[j].SetActive(buttonActions[j]);
			}
		}
		else
		{
			int k = 1;
			for (int count3 = buttons.Count; k < count3; k++)
			{
				buttons[k].SetActive(false);
			}
		}
		isCloseButtonList = !isCloseButtonList;
		UpdatePointState();
		buttonArrow.Play(isCloseButtonList);
	}
}
