using System;
using UnityEngine;
using Xunit;

public class OffersGiftsTests
{
	static void OfferData(bool keepPrefs = false)
	{
		if (keepPrefs) EngineHost.Reset(); else TestScene.New();
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		TestScene.Set(parser, "offersData", new TextAsset("Gift,1,Gems:5:1\nLikeApp,1,Headstart:2:1\n"));
		TestScene.Set(parser, "offerGiftTimerData", new TextAsset("offer.gift.increasing.steps,10,30,60\noffer.gift.cyclic.steps,120,240\n"));
		TestScene.Set(parser, "boosterData", Resources.Load<TextAsset>("Data/boosters"));
	}

	static Offer NewOffer(OfferType type, bool timer)
	{
		GameObject go = new GameObject(type + "Offer");
		Offer offer = go.AddComponent<Offer>();
		TestScene.Set(offer, "offerType", type);
		if (timer) go.AddComponent<OfferTimer>();
		return offer;
	}

	static double MinutesLeft(OfferTimer timer)
	{
		return Math.Round(timer.LeftTime.TotalMinutes);
	}

	[Fact]
	public void GiftOfferTimer_StepsGrowThenCycle_FinishBringsTheOfferBack()
	{
		OfferData();
		Offer gift = NewOffer(OfferType.Gift, true);
		OfferTimer timer = gift.OfferTimer;
		Profile.Instance.IsLocalNotificationsEnable = true;
		DateTime notified = DateTime.MinValue;
		Action<DateTime> onNotify = date => notified = date;
		OfferTimer.OnRegisterOfferGiftNotigficationEvent += onNotify;
		try
		{
			gift.CurrentState = OfferState.Timer;
			Assert.Equal(30, MinutesLeft(timer));
			Assert.Equal(timer.FinishDate, notified);
			Assert.True(timer.IsTimerMustBeActive);

			double[] next = { 60, 120, 240, 120 };
			foreach (double minutes in next)
			{
				gift.Reset();
				Assert.Equal(TimeSpan.Zero, timer.LeftTime);
				gift.CurrentState = OfferState.Timer;
				Assert.Equal(minutes, MinutesLeft(timer));
			}
		}
		finally
		{
			OfferTimer.OnRegisterOfferGiftNotigficationEvent -= onNotify;
		}

		timer.FinishDate = DateTime.Now.AddSeconds(-1);
		EngineHost.RunFrames(20);
		Assert.Equal(OfferState.Proposal, gift.CurrentState);
		Assert.Equal(TimeSpan.Zero, timer.LeftTime);
	}

	[Fact]
	public void GiftOfferTimer_AfterRestartGoesOnFromTheSavedStart()
	{
		OfferData();
		Offer gift = NewOffer(OfferType.Gift, true);
		gift.CurrentState = OfferState.Timer;
		DateTime finish = gift.OfferTimer.FinishDate;

		OfferData(true);
		Offer restarted = NewOffer(OfferType.Gift, true);
		EngineHost.RunFrames(1);
		Assert.Equal(OfferState.Timer, restarted.CurrentState);
		Assert.Equal(finish, restarted.OfferTimer.FinishDate, TimeSpan.FromSeconds(1));
	}

	[Fact]
	public void OfferRewards_CurrencyAddsToTheProfile_BoosterToItsStock()
	{
		OfferData();
		BoosterShopItem headstart = TestScene.Booster(BoosterType.Headstart, "booster.headstart");
		Offer gift = NewOffer(OfferType.Gift, false);
		Offer like = NewOffer(OfferType.LikeApp, false);
		Profile.Instance.Gems = 3;

		gift.PrepareBeforePropose();
		Assert.Equal("+5", gift.CurrentReward.InfoText);
		gift.CurrentReward.Apply();
		Assert.Equal(8, Profile.Instance.Gems);

		like.PrepareBeforePropose();
		like.CurrentReward.Apply();
		Assert.Equal(2, BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart).AvailableCount);
	}

	[Fact]
	public void GiftPack_ShowFlagKeptPerId_PhoneCardNotForSaleWithoutThePhoneState()
	{
		TestScene.New();
		new GiftDatas { id = "gift.hot" }.IsShow = true;
		Assert.True(new GiftDatas { id = "gift.hot" }.IsShow);
		Assert.False(new GiftDatas { id = "gift.other" }.IsShow);

		GiftDatas card = new GiftDatas { id = "gift.card", giftType = (byte)GiftName.PhoneCard, limitNum = 1 };
		Assert.True(new GiftDatas { id = "gift.card", giftType = (byte)GiftName.HotGift, limitNum = 1 }.CanBuy);
		Assert.False(card.CanBuy);
	}
}
