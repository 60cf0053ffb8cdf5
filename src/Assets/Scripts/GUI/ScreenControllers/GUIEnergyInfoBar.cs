/*
 * Energy currency bar: it updates its counter when energy changes and logs the plus-button click
 * under a key built from the current screen.
 */
using UnityEngine;

public class GUIEnergyInfoBar : GUIStoreInfoBar 
{
	#region Unity methods

	protected override void OnEnable ()
	{
		base.OnEnable ();
		EnergyManager.OnEnergyAmountWasChanged += Handled_EnergyManager_OnEnergyAmountWasChanged;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		EnergyManager.OnEnergyAmountWasChanged -= Handled_EnergyManager_OnEnergyAmountWasChanged;
	}

	#endregion

	#region Event handlers

	private void Handled_EnergyManager_OnEnergyAmountWasChanged ()
	{
		CurrencyValueChanged ();
	}

	#endregion

	#region Other methods

	protected override void AddButtonAction ()
	{
		// Logs nothing when no screen is current. On the heroes screen, the current gun id is
		// inserted between the screen id and the energy key.
		if (UIManager.Instance.CurrentScreen != null)
		{
			if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
			{
				DlogManager.DlogButtonOnClick (string.Format ("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID, SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.PLUS_ENERGY));
			}
			else
			{
				DlogManager.DlogButtonOnClick (string.Format ("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.PLUS_ENERGY));
			}
		}
	}
	
	protected override void CurrencyValueChanged ()
	{
		// Shows the floored energy amount, so 4.9 displays as 4.
		Counter.SetValue (Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount), false);
	}

	#endregion
}
