public class GUICoinsInfoBar : GUIStoreInfoBar
{
	protected override void OnEnable()
	{
		base.OnEnable();
		Profile.OnCoinsChanged += CurrencyValueChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Profile.OnCoinsChanged -= CurrencyValueChanged;
	}

	protected override void AddButtonAction()
	{
		if (UIManager.Instance.CurrentScreen != null)
		{
			DlogManager.DlogButtonOnClick(string.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_COINS));
		}
	}

	protected override void CurrencyValueChanged()
	{
		Counter.SetValue(Profile.Instance.Coins, false);
	}
}
