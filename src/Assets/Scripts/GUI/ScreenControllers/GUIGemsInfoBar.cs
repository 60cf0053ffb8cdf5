/// <summary>
/// Gems currency bar: it redraws its counter from the profile when gems change, and it logs
/// plus-button clicks under the current screen's id. On the heroes screen, the current gun id is
/// added to that key. Nothing is logged when no screen is current.
/// </summary>
public class GUIGemsInfoBar : GUIStoreInfoBar 
{
	#region Unity methods

	protected override void OnEnable ()
	{
		base.OnEnable ();
		Profile.OnGemsChanged += Handled_Profile_OnGemsChanged;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Profile.OnGemsChanged -= Handled_Profile_OnGemsChanged;
	}

	#endregion

	#region Event handlers

	private void Handled_Profile_OnGemsChanged ()
	{
		CurrencyValueChanged ();
	}

	#endregion

	#region Other methods

	protected override void AddButtonAction ()
	{
		if (UIManager.Instance.CurrentScreen != null)
		{
			if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
			{
				DlogManager.DlogButtonOnClick (string.Format ("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.PLUS_GEMS));
			}
			else
			{
				DlogManager.DlogButtonOnClick (string.Format ("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_GEMS));
			}
		}
	}
	
	protected override void CurrencyValueChanged ()
	{
		Counter.SetValue (Profile.Instance.Gems, false);
	}

	#endregion
}
