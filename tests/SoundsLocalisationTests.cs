using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundsLocalisationTests
{
	static Text Label(string textID)
	{
		GameObject go = new GameObject("Label");
		Text text = go.AddComponent<Text>();
		TestScene.Set(go.AddComponent<LocalisationText>(), "textID", textID);
		return text;
	}

	static MusicManager NewMusicManager()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		MusicManager music = null;
		EngineHost.Build(() => music = new GameObject("MusicManager").AddComponent<MusicManager>());
		EngineHost.RunFrames(1);
		return music;
	}

	[Fact]
	public void LocalisationText_ShowsShippedText_UnknownKeyStaysItself()
	{
		EngineHost.Reset();
		Text known = Label("gui.popup.settings.musicon");
		Text unknown = Label("gui.no.such.key");
		EngineHost.RunFrames(1);

		Assert.Equal("Music on", known.text);
		Assert.Equal("gui.no.such.key", unknown.text);
	}

	[Fact]
	public void SoundsOff_PlaysNothing_AndIsKeptInPrefs()
	{
		MusicManager music = NewMusicManager();
		Assert.NotNull(SoundsManager.Play("ButtonClick"));

		music.DisableSounds();
		Assert.Null(SoundsManager.Play("ButtonClick"));

		EngineHost.Reset();
		EngineHost.Build(() => music = new GameObject("MusicManager").AddComponent<MusicManager>());
		Assert.False(music.IsSoundsEnabled);
		Assert.Null(SoundsManager.Play("ButtonClick"));

		music.EnableSounds();
		Assert.NotNull(SoundsManager.Play("ButtonClick"));
	}

	[Fact]
	public void Music_FollowsTheMusicSetting()
	{
		MusicManager music = NewMusicManager();
		Assert.Equal("BackgroundTheme", SoundsManager.GetCurrentMusic().audioID);

		music.DisableMusic();
		Assert.Null(SoundsManager.GetCurrentMusic());
		Assert.False(music.IsMusicEnabled);

		music.EnableMusic();
		Assert.True(SoundsManager.GetCurrentMusic().Source.isPlaying);
	}

	[Fact]
	public void OneShotEndsByItself_LoopFadesOutOnStop()
	{
		NewMusicManager();
		AudioObject shot = SoundsManager.Play("Jump");
		AudioObject loop = SoundsManager.Play("SawLoop", new GameObject("Saw").transform);
		EngineHost.RunFrames(2);
		Assert.True(shot == null);
		Assert.True(loop.IsPlaying());

		SoundsManager.Stop("SawLoop", 0.3f);
		EngineHost.RunFrames(2);
		Assert.True(loop != null && loop.Source.volume < 1f);
		EngineHost.RunFrames(12);
		Assert.True(loop == null);
	}

	[Fact]
	public void Mute_LastsWhileAnyReasonRemains()
	{
		MusicManager music = NewMusicManager();
		AudioObject loop = SoundsManager.Play("BearLoop");

		music.MuteSoundsByPausePopUp();
		music.MuteSoundsByFatality();
		music.UnMuteSoundsByPausePopUp();
		Assert.True(loop.Source.mute);
		Assert.True(SoundsManager.Play("Jump").Source.mute);

		music.UnMuteSoundsByFatality();
		Assert.False(loop.Source.mute);
	}
}
