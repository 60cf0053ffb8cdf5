using UnityEngine;

public class GUIStoreInfoBar : GUIControl
{
	[SerializeField]
	private GUIDynamicCounter counter;

	[SerializeField]
	private tk2dUIItem addButton;

	public GUIDynamicCounter Counter
	{
		get { return counter; }
	}

	protected virtual void OnEnable()
	{
		if (addButton != null)
		{
			addButton.OnClick += AddButtonAction;
		}
		CurrencyValueChanged();
	}

	protected virtual void OnDisable()
	{
		if (addButton != null)
		{
			addButton.OnClick -= AddButtonAction;
		}
	}

	protected virtual void AddButtonAction()
	{
	}

	protected virtual void CurrencyValueChanged()
	{
	}
}
