using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OfferConditionsTests
{
	static Offer NewOffer(OfferType type, params Type[] conditions)
	{
		GameObject go = new GameObject(type + "Offer");
		Offer offer = go.AddComponent<Offer>();
		TestScene.Set(offer, "offerType", type);
		List<PreValidCondition> list = new List<PreValidCondition>();
		foreach (Type condition in conditions)
		{
			list.Add((PreValidCondition)go.AddComponent(condition));
		}
		TestScene.Set(offer, "preValidConditions", list);
		return offer;
	}

	[Fact]
	public void FacebookLoginOffer_NotForSignedOutAfterRecentOffer_NorAfterAReview()
	{
		TestScene.New();
		Offer offer = NewOffer(OfferType.FacebookLogin, typeof(PreValidConditionFacebookLogin), typeof(PreValidConditionFacebookTimer), typeof(PreValidConditionRate));
		Assert.True(offer.IsValid);

		CustomPlayerPrefs.SetString(OfferManager.LAST_OFFER_FACEBOOK_LOGIN_DATE_KEY, DateTime.Now.AddDays(-6).ToString(), true);
		Assert.False(offer.IsValid);
		CustomPlayerPrefs.SetString(OfferManager.LAST_OFFER_FACEBOOK_LOGIN_DATE_KEY, DateTime.Now.AddDays(-8).ToString(), true);
		Assert.True(offer.IsValid);

		TestScene.Set(offer.GetComponent<PreValidConditionFacebookLogin>(), "isLoggedIn", true);
		Assert.False(offer.IsValid);
		TestScene.Set(offer.GetComponent<PreValidConditionFacebookLogin>(), "isLoggedIn", false);

		RateMeManager.Instance.IsReviewWrited = true;
		Assert.False(offer.IsValid);
		Assert.False(NewOffer(OfferType.FacebookInvite, typeof(PreValidConditionInvite)).IsValid);
	}

	[Fact]
	public void ProgressOffer_WaitsForAMinuteOfPlayAndTheNode_VideoNeverReady()
	{
		TestScene.New();
		Offer offer = NewOffer(OfferType.Gift, typeof(PreValidConditionTotalTime), typeof(PreValidConditionNode), typeof(PreValidConditionPayment));
		TestScene.Set(offer.GetComponent<PreValidConditionNode>(), "nodeNumberDefault", 3);
		Assert.False(offer.IsValid);

		EngineHost.RunFrames(1810);
		Assert.True(Profile.Instance.TotalGameActiveTime >= 60f);
		Assert.False(offer.IsValid);

		Profile.Instance.AvailableNode = 3;
		Assert.True(offer.IsValid);
		Assert.False(NewOffer(OfferType.Advertisement, typeof(PreValidConditionVideo)).IsValid);
	}
}
