/*
 * On its first Update, when IosSettingShow is off, hides the Rambo image and removes Rambo from
 * the weapon scroll order; it then destroys this component either way, so the check runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRambo : MonoBehaviour
{
	public MainMenuWeaponSwitchControl mainMenuWeaponSwitchControl;

	public Image ramboImage;

	private void Update()
	{
		if (!OnLineSetting.instance.IosSettingShow)
		{
			ramboImage.gameObject.SetActive(false);
			mainMenuWeaponSwitchControl.scrollOrder.Remove(GunID.Rambo);
		}
		Object.Destroy(this);
	}
}
