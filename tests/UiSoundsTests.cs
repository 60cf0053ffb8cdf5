using Xunit;

public class UiSoundsTests
{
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
