/*
 * Settings popup that toggles music and sounds through MusicManager, logs in or out through
 * FacebookManager, and starts a purchase restore through ShopManager. Button handlers and the
 * login and logout handlers are attached in OnEnable and removed in OnDisable. Show refreshes
 * every icon and label from the managers' current state before the popup opens. UpdateContent
 * resizes the vertical layout to add or remove the Facebook row.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

public class GUISettingsPopup : GUIPopup
{
	private const string facebookLoggedIconName = "icon_settings_facebook_active";

	private const string facebookDefaultIconName = "icon_settings_facebook_default";

	private const string soundsOnIconName = "icon_settings_sound_on";

	private const string soundsOffIconName = "icon_settings_sound_off";

	private const string musicOnIconName = "icon_settings_music_on";

	private const string musicOffIconName = "icon_settings_music_off";

	private const string SOUND_ON = "gui.popup.settings.soundon";

	private const string SOUND_OFF = "gui.popup.settings.soundoff";

	private const string MUSIC_ON = "gui.popup.settings.musicon";

	private const string MUSIC_OFF = "gui.popup.settings.musicoff";

	private const string LOGIN_FACEBOOK = "gui.popup.settings.loginfacebook";

	private const string LOGOUT_FACEBOOK = "gui.popup.settings.logoutfacebook";

	[SerializeField]
	private tk2dUIItem facebookButton;

	[SerializeField]
	private tk2dUIItem soundsButton;

	[SerializeField]
	private tk2dUIItem musicButton;

	[SerializeField]
	private tk2dUIItem rateButton;

	[SerializeField]
	private tk2dUIItem restorePurchasesButton;

	[SerializeField]
	private tk2dUIItem redeemButton;

	[SerializeField]
	private tk2dSprite facebookIcon;

	[SerializeField]
	private tk2dSprite soundIcon;

	[SerializeField]
	private tk2dSprite musicIcon;

	[SerializeField]
	private tk2dTextMesh facebookLabel;

	[SerializeField]
	private tk2dTextMesh soundsLabel;

	[SerializeField]
	private tk2dTextMesh musicLabel;

	[SerializeField]
	private GUIBounceControl loginButtonBounce;

	[SerializeField]
	private GUILayoutCell panel;

	[SerializeField]
	private GUILayouter verticalLayouter;

	[SerializeField]
	private GUILayoutCell facebookButtonCell;

	[SerializeField]
	private GUILayoutCell facebookButtonOffsetCell;

	private bool isFacebookButtonEnabled;

	public bool IsFacebookButtonEnabled
	{
		get
		{
			return isFacebookButtonEnabled;
		}
		set
		{
			// The setter lays out again only on a real change; Show applies the layout every time,
			// so the default false value also takes effect.
			if (isFacebookButtonEnabled != value)
			{
				isFacebookButtonEnabled = value;
				UpdateContent(isFacebookButtonEnabled);
			}
		}
	}

	protected override void OnEnable()
	{
		facebookButton.OnClick += FacebookButtonClicked;
		soundsButton.OnClick += SoundsButtonClicked;
		musicButton.OnClick += MusicButtonClicked;
		rateButton.OnClick += RateButtonClicked;
		restorePurchasesButton.OnClick += RestorePurchases;
		redeemButton.OnClick += RedeemItem;
		// Login and logout refresh the icon and label, because the click handler only starts the
		// request.
		LLParseManager.OnLoginSuccessEvent += UpdateFacebookState;
		LLParseManager.OnLogoutEvent += UpdateFacebookState;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		facebookButton.OnClick -= FacebookButtonClicked;
		soundsButton.OnClick -= SoundsButtonClicked;
		musicButton.OnClick -= MusicButtonClicked;
		rateButton.OnClick -= RateButtonClicked;
		restorePurchasesButton.OnClick -= RestorePurchases;
		redeemButton.OnClick -= RedeemItem;
		LLParseManager.OnLoginSuccessEvent -= UpdateFacebookState;
		LLParseManager.OnLogoutEvent -= UpdateFacebookState;
		base.OnDisable();
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		UpdateMusicState();
		UpdateSoundState();
		UpdateFacebookState();
		// Icons, labels and layout are set before base.Show, so the popup opens already showing
		// the current values.
		UpdateContent(IsFacebookButtonEnabled);
		base.Show(onFinished, immediately, delay, callInvokes);
		// The bounce runs only while logged out; UpdateFacebookState also stops it when a later
		// login succeeds.
		if (!FacebookManager.IsLoggedIn)
		{
			loginButtonBounce.Play();
		}
		else
		{
			loginButtonBounce.Stop(true);
		}
	}

	private void UpdateContent(bool facebookButtonEnabled)
	{
		// The enabled panel is 130 taller; the cell sizes must be set before UpdateLayout for the
		// layout to use them, and the cell is hidden or shown after the layout.
		panel.SizeValue = (float)(facebookButtonEnabled ? 895 : 765);
		facebookButtonCell.SizeValue = ((!facebookButtonEnabled) ? 0f : 1f);
		facebookButtonOffsetCell.SizeValue = ((!facebookButtonEnabled) ? 0f : 20f);
		verticalLayouter.UpdateLayout();
		facebookButtonCell.gameObject.SetActive(facebookButtonEnabled);
	}

	private void AboutButtonClicked()
	{
	}

	private void RedeemItem()
	{
		Debug.LogError("RedeemItem");
	}

	private void RestorePurchases()
	{
		Debug.LogError("RestorePurchases");
		// Removing the callback first keeps repeated taps from subscribing it twice; the callback
		// removes itself, so each request is answered once.
		ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
		ShopManager.RestorePurchasesEvent += CallBackRestorePurchases;
		SingletonMonoBehaviour<ShopManager>.Instance.RestorePurchases();
	}

	private void CallBackRestorePurchases(string success)
	{
		ShopManager.RestorePurchasesEvent -= CallBackRestorePurchases;
		Debug.LogError("CallBackRestorePurchases");
	}

	private void RateButtonClicked()
	{
	}

	private void UpdateMusicState()
	{
		if (!SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled)
		{
			musicIcon.SetSprite("icon_settings_music_off");
			// The label text is set to the key string itself.
			musicLabel.text = "gui.popup.settings.musicoff";
		}
		else
		{
			musicIcon.SetSprite("icon_settings_music_on");
			musicLabel.text = "gui.popup.settings.musicon";
		}
	}

	private void MusicButtonClicked()
	{
		// Each toggle reads the current state, logs the matching DlogManager event, flips the
		// setting, then redraws from the manager.
		if (!SingletonMonoBehaviour<MusicManager>.Instance.IsMusicEnabled)
		{
			DlogManager.DlogButtonOnClick(DlogManager.MUSIC_ON);
			SingletonMonoBehaviour<MusicManager>.Instance.EnableMusic();
		}
		else
		{
			DlogManager.DlogButtonOnClick(DlogManager.MUSIC_OFF);
			SingletonMonoBehaviour<MusicManager>.Instance.DisableMusic();
		}
		UpdateMusicState();
	}

	private void UpdateSoundState()
	{
		if (!SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled)
		{
			soundIcon.SetSprite("icon_settings_sound_off");
			soundsLabel.text = "gui.popup.settings.soundoff";
		}
		else
		{
			soundIcon.SetSprite("icon_settings_sound_on");
			soundsLabel.text = "gui.popup.settings.soundon";
		}
	}

	private void SoundsButtonClicked()
	{
		if (!SingletonMonoBehaviour<MusicManager>.Instance.IsSoundsEnabled)
		{
			DlogManager.DlogButtonOnClick(DlogManager.SOUND_ON);
			SingletonMonoBehaviour<MusicManager>.Instance.EnableSounds();
		}
		else
		{
			DlogManager.DlogButtonOnClick(DlogManager.SOUND_OFF);
			SingletonMonoBehaviour<MusicManager>.Instance.DisableSounds();
		}
		UpdateSoundState();
	}

	private void UpdateFacebookState()
	{
		if (FacebookManager.IsLoggedIn)
		{
			facebookIcon.SetSprite("icon_settings_facebook_active");
			facebookLabel.text = "gui.popup.settings.logoutfacebook";
			// Stops the bounce as soon as a login succeeds, even while the popup stays open.
			loginButtonBounce.Stop(true);
		}
		else
		{
			facebookIcon.SetSprite("icon_settings_facebook_default");
			facebookLabel.text = "gui.popup.settings.loginfacebook";
		}
	}

	private void FacebookButtonClicked()
	{
		if (!FacebookManager.IsLoggedIn)
		{
			// The icon is not changed here; it updates when LLParseManager raises its login or
			// logout event.
			FacebookManager.Login(false);
		}
		else
		{
			FacebookManager.Logout();
		}
	}
}
