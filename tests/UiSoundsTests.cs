using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiSoundsTests
{
	static void NewWorldWithSounds()
	{
		TestScene.New();
		EngineHost.Build(() => new GameObject("MusicManager").AddComponent<MusicManager>());
		EngineHost.RunFrames(1);
	}

	[Fact]
	public void UISoundsHandler_PlaysTheClickedItemsSound_WhileEnabled()
	{
		NewWorldWithSounds();
		UISoundsHandler handler = new GameObject("UISoundsHandler").AddComponent<UISoundsHandler>();
		tk2dUIItem ok = new GameObject("Ok").AddComponent<tk2dUIItem>();
		ok.soundType = UISoundType.OkButton;
		tk2dUIItem skip = new GameObject("Skip").AddComponent<tk2dUIItem>();
		skip.soundType = UISoundType.SkipSaveMe;

		ok.SimulateClick();
		Assert.NotNull(GameObject.Find("Audio_OkButtonClick"));

		handler.enabled = false;
		skip.SimulateClick();
		Assert.Null(GameObject.Find("Audio_SkipSaveMeButtonClick"));
	}

	[Fact]
	public void ButtonManager_ClickPlaysItsSound_LocksTheListenerForHalfASecond_AndSwitchesToEndless()
	{
		NewWorldWithSounds();
		GameObject go = new GameObject("BackButton");
		int clicks = 0;
		UIEventListener.Get(go).onClick += obj => clicks++;
		ButtonManager button = go.AddComponent<ButtonManager>();
		TestScene.Set(button, "soundType", ButtonManager.AudioSoundType.BackButton);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;

		UIHost.Click(go);
		Assert.Equal(1, clicks);
		Assert.NotNull(GameObject.Find("Audio_BackButtonClick"));
		Assert.Equal(GameModeManager.GameMode.endless, GameModeManager.Instance.gameMode);
		UIHost.Click(go);
		Assert.Equal(1, clicks);

		EngineHost.RunFrames(20);
		UIHost.Click(go);
		Assert.Equal(2, clicks);
	}

	[Fact]
	public void SoundKeys_StoreItemsEventsFollowDoubleCoins_LobbyKeysByGun()
	{
		TestScene.New();
		Assert.Equal(SoundKeys.HeroSpeechEvent.STORE_ITEMS_WODC_IDLE, SoundKeys.HeroSpeechEvent.GetStoreIdleEvent(UIScreenIDEnum.Bonuses));
		DoubleCoinsShopItem.IsBought = true;
		try
		{
			Assert.Equal(SoundKeys.HeroSpeechEvent.STORE_ITEMS_WDC_IDLE, SoundKeys.HeroSpeechEvent.GetStoreIdleEvent(UIScreenIDEnum.Bonuses));
			Assert.Equal(SoundKeys.HeroSpeechEvent.STORE_ITEMS_WDC_OPEN, SoundKeys.HeroSpeechEvent.GetStoreOpenEvent(UIScreenIDEnum.Bonuses));
		}
		finally
		{
			DoubleCoinsShopItem.IsBought = false;
		}
		Assert.Equal(string.Empty, SoundKeys.HeroSpeechEvent.GetStoreIdleEvent(UIScreenIDEnum.Map));

		Assert.Equal("Shotgun_3", SoundKeys.Buddy.GetLobbyAnimationVoiceoverKey(GunID.Shotgun, 3));
		Assert.Equal("LobbyPirate", SoundKeys.FX.GetLobbySoundKey(GunID.PirateCannon));
		Assert.Equal(string.Empty, SoundKeys.FX.GetLobbySoundKey(GunID.Shotgun));
	}
}
