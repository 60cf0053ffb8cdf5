/*
 * Popup describing an upgrade for the gun picked by GunID, with a select button. Show sets the
 * gun's popup icon name before the base show runs, and PreShowActions fills the localised texts.
 * Closing reports true to GUIResultScreenControl, while selecting reports false and then hides.
 */
using UnityEngine;
using System;

public class GUIForceUpgradePerkPopup : GUIPopup
{
	private const string DESCRIPTION_LOCALISATION_KEY = "gui.popup.outfit.upgrade.description";
	private const string UPGRADE_LOCALISATION_KEY = "gui.popup.outfit.upgrade";
	
	[SerializeField]
	private tk2dTextMesh description;
	
	[SerializeField]
	private GUICustomizableButton selectButton;
	
	[SerializeField]
	private GunID gunID;
	
	public GunID GunID
	{
		get { return gunID; }
		set { gunID = value; }
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		selectButton.Button.OnClick += SelectButtonClicked;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		selectButton.Button.OnClick -= SelectButtonClicked;
	}

	public override void Show()
	{
		Gun gun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID);
		if (gun != null)
		{
			// iconToPreloadName is assigned here, before base.Show is called below it.
			iconToPreloadName = gun.PopupIconName;
		}
		
		base.Show();
	}

	protected override void PreShowActions()
	{
		base.PreShowActions();
		SetUpContent(SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(GunID));
	}
	
	private void SetUpContent(Gun targetGun)
	{
		// Wraps the localised gun name in a highlight colour, then switches back to grey after it.
		// targetGun must not be null here, as no check is made.
		description.text = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(DESCRIPTION_LOCALISATION_KEY).Replace("%tag_target%", "<color=\"#0EB0EAAA\">" + LocalisationManager.Instance.GetTextByKey(targetGun.GunName) + "<color=\"#666666FF\">");
		selectButton.LabelTextMesh.text = LocalisationManager.Instance.GetTextByKey(UPGRADE_LOCALISATION_KEY);
	}

	protected override void CloseButtonClicked()
	{
		GUIResultScreenControl.UpdateOpenedResultScreensCount(true);
		base.CloseButtonClicked();
	}
	
	private void SelectButtonClicked()
	{
		GUIResultScreenControl.UpdateOpenedResultScreensCount(false);
		Hide();
	}
}
