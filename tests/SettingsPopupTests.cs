using UnityEngine;
using Xunit;

public class SettingsPopupTests
{
	static T Part<T>(GUISettingsPopup popup, string field, string name) where T : Component
	{
		T part = new GameObject(name).AddComponent<T>();
		part.transform.parent = popup.transform;
		TestScene.Set(popup, field, part);
		return part;
	}

	[Fact]
	public void Settings_TogglesFlipMusicAndSounds_FacebookRowSizesThePanel_LoginLeavesItSignedOut()
	{
		TestScene.NewUIManager();
		GUISettingsPopup popup = null;
		MusicManager music = null;
		tk2dUIItem musicButton = null, soundsButton = null, facebookButton = null;
		tk2dSprite musicIcon = null, soundIcon = null;
		tk2dTextMesh musicLabel = null, soundsLabel = null, facebookLabel = null;
		GUILayoutCell panel = null, facebookCell = null;
		EngineHost.Build(() =>
		{
			music = new GameObject("MusicManager").AddComponent<MusicManager>();
			popup = new GameObject("SettingsPopup").AddComponent<GUISettingsPopup>();
			facebookButton = Part<tk2dUIItem>(popup, "facebookButton", "Facebook");
			soundsButton = Part<tk2dUIItem>(popup, "soundsButton", "Sounds");
			musicButton = Part<tk2dUIItem>(popup, "musicButton", "Music");
			Part<tk2dUIItem>(popup, "rateButton", "Rate");
			Part<tk2dUIItem>(popup, "restorePurchasesButton", "Restore");
			Part<tk2dUIItem>(popup, "redeemButton", "Redeem");
			Part<tk2dSprite>(popup, "facebookIcon", "FacebookIcon");
			soundIcon = Part<tk2dSprite>(popup, "soundIcon", "SoundIcon");
			musicIcon = Part<tk2dSprite>(popup, "musicIcon", "MusicIcon");
			facebookLabel = Part<tk2dTextMesh>(popup, "facebookLabel", "FacebookLabel");
			soundsLabel = Part<tk2dTextMesh>(popup, "soundsLabel", "SoundsLabel");
			musicLabel = Part<tk2dTextMesh>(popup, "musicLabel", "MusicLabel");
			Part<GUIBounceControl>(popup, "loginButtonBounce", "LoginBounce");
			GUILayouter layouter = Part<GUILayouter>(popup, "verticalLayouter", "Rows");
			panel = Part<GUILayoutCell>(popup, "panel", "Panel");
			facebookCell = Part<GUILayoutCell>(popup, "facebookButtonCell", "FacebookRow");
			facebookCell.transform.parent = layouter.transform;
			Part<GUILayoutCell>(popup, "facebookButtonOffsetCell", "FacebookOffset").transform.parent = layouter.transform;
			popup.gameObject.SetActive(false);
		});
		EngineHost.RunFrames(1);

		popup.Show();
		Assert.Equal("gui.popup.settings.musicon", musicLabel.text);
		Assert.Equal("icon_settings_sound_on", soundIcon.SpriteName);
		Assert.Equal("gui.popup.settings.loginfacebook", facebookLabel.text);
		Assert.Equal(765f, panel.SizeValue);
		Assert.False(facebookCell.gameObject.activeSelf);

		musicButton.SimulateClick();
		Assert.False(music.IsMusicEnabled);
		Assert.Equal("icon_settings_music_off", musicIcon.SpriteName);
		Assert.Equal("gui.popup.settings.musicoff", musicLabel.text);
		soundsButton.SimulateClick();
		Assert.False(music.IsSoundsEnabled);
		Assert.Equal("gui.popup.settings.soundoff", soundsLabel.text);
		musicButton.SimulateClick();
		Assert.True(music.IsMusicEnabled);
		Assert.Equal("gui.popup.settings.musicon", musicLabel.text);

		popup.IsFacebookButtonEnabled = true;
		Assert.Equal(895f, panel.SizeValue);
		Assert.True(facebookCell.gameObject.activeSelf);

		facebookButton.SimulateClick();
		Assert.False(FacebookManager.IsLoggedIn);
		Assert.Equal(UIScreens.DialogPopup, UIManager.Instance.CurrentScreen.ID);
		Assert.Equal("gui.popup.settings.loginfacebook", facebookLabel.text);
	}
}
