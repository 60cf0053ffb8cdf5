/*
 * Picks which offer to show from a serialized pool and exposes it as CurrentOffer, with a gift
 * offer kept beside it as a fallback. A screen change reaches
 * UIScreenManager_OnScreenWasChangedOldNew, which runs DefineCurrentOffer. Valid super outfit
 * offers win first. Next, an expired outfit trial hands over to the outfit buy offer. Otherwise a
 * weighted random pick is made among the other valid offers. Setting CurrentOffer resets the
 * previous offer, prepares the new one and raises OnChangeOfferEvent. Login, review, offer state
 * and notification events arrive through handlers attached in OnEnable and detached in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OfferManager : SingletonMonoBehaviour<OfferManager>
{
    /// <summary>
    /// Preference key read by OfferOutfit.OfferedGunId; a stored GunID name under it overrides the
    /// serialized gun of an outfit buy offer.
    /// </summary>
    public const string LAST_OFFERED_GUN_ID = "last.offered.gun.id";
    public const string LAST_OFFER_FACEBOOK_LOGIN_DATE_KEY = "last.offer.facebook.login.date";
    
    public static event Action<Offer> OnCurrentOfferChangeStateEvent;
    public static event Action OnChangeOfferEvent;
    public static event Action OnUnregisterNotificationEvent;

    private readonly List<UIScreenIDEnum> ignoredOldScenes = new List<UIScreenIDEnum>() {
    	UIScreenIDEnum.Gems,
    	UIScreenIDEnum.Coins,
    	UIScreenIDEnum.Energy,
    	UIScreenIDEnum.GiftReward
    };
    
    public Offer CurrentOffer {
        get {
        	return currentOffer;
        }
        // Only a real change does anything, so assigning the same offer again is a no-op. The
        // outgoing offer is reset unless it runs a timer, in which case it is left as it is. An
        // outfit trial is remembered for ClearLastOutfitTryOffer. The incoming offer is prepared,
        // and then OnChangeOfferEvent fires.
        private set {
        	if (currentOffer != value) {
        		if (currentOffer != null && currentOffer.IsUseTimer == false) {
        			currentOffer.Reset();
        		}
				currentOffer = value;
				
				if (currentOffer != null){
					if (currentOffer.OfferType == OfferType.OutfitTest) {
						lastOutfitTryOffer = currentOffer;
					}
					currentOffer.PrepareBeforePropose();
				}

				if (OnChangeOfferEvent != null) {
					OnChangeOfferEvent();
				}
			}
        }
    }

    public Offer GiftOffer {
    	get {
    		// Looked up lazily as the first Gift offer in the pool; a null result is not cached,
    		// so the search repeats until one exists.
    		if (giftOffer == null) {
    			giftOffer = GetOfferByTypeFromList(OfferType.Gift, Offers);
    		}
    		return giftOffer;
    	}
    }

    public Offer GetOfferByType(OfferType _type) {
    	Offer result = GetOfferByTypeFromList(_type, this.Offers);
    	return result;
    }

    public List<Offer> GetOutfitList()
    {
    	List<Offer> outfitList = new List<Offer>();
        foreach (Offer offer in Offers) {
			if (offer.OfferType == OfferType.OutfitTest) {
				outfitList.Add (offer);
			}
		}
		return outfitList;
    }

    /// <summary>
    /// Among OutfitTest offers, the last one whose gun matches is returned; with no match the Offer
    /// created below comes back, not null.
    /// </summary>
    public Offer GetSuperBuyOfferById(GunID _gunId)
    {
    	var result = new Offer();
    	foreach (Offer offer in GetOutfitList()) {
    		var outFit = offer as OfferOutfit;
			if (outFit.OfferedGunId == _gunId) {
				result = offer;
			}
		}
		return result;
	}

	/// <summary>
	/// Searches the super outfit list; the last match wins, and null means no match.
	/// </summary>
	public Offer GetSuperBuyOutfitById(GunID _gunId) {
		OfferOutfit result = null;
		foreach (OfferOutfit outfit in superOutfitOffers) {
			if (outfit.OfferedGunId == _gunId) {
				result = outfit;
			}
		}
		return result;
	}
    // PREVATE
    private Offer OutfitBuyOffer {
    	// Cached like GiftOffer: the first OutfitBuy offer in the pool.
    	get{
    		if (outfitBuyOffer == null) {
				outfitBuyOffer = GetOfferByTypeFromList(OfferType.OutfitBuy, Offers);
    		}
    		return outfitBuyOffer;
    	}
    }
    
    private List<OfferOutfit> SuperOutfitOffers {
    	get {
    		return superOutfitOffers;
    	}
    }

    private List<Offer> Offers {
    	get {
    		return offers;
    	}
    }
    
    /// <summary>
    /// Rebuilt on each read, so IsValid is rechecked every time DefineCurrentOffer asks.
    /// </summary>
    private List<Offer> ValidOffers {
    	get {
    		List<Offer> validOffers = new List<Offer>();
    		foreach (Offer offer in Offers) {
    			if (offer.IsValid) {
    				validOffers.Add (offer);
    			}
    		}
    		return validOffers;
    	}
    }
    // super offer
    private List<Offer> ValidSuperOutfitOffers {
    	get {
    		List<Offer> validSuperOutfitOffers = new List<Offer>();
    		foreach (OfferOutfit superOffer in SuperOutfitOffers) {
    			if (superOffer.IsValid) {
    				validSuperOutfitOffers.Add(superOffer);
    			}
    		}
    		return validSuperOutfitOffers;
    	}
    }
    
    /// <summary>
    /// The same valid super offers, typed as IWeightComponent so GetComponentByWeight can pick
    /// among them.
    /// </summary>
    private List<IWeightComponent> ValidSuperOutfitOffersWeightInterface {
    	get {
    		List<IWeightComponent> validSuperOutfitOffersWeightInterface = new List<IWeightComponent>();
    		foreach (Offer superOffer in ValidSuperOutfitOffers) {
    				validSuperOutfitOffersWeightInterface.Add(superOffer);
    			}
    		return validSuperOutfitOffersWeightInterface;
    	}
    }

    private void OnEnable() {
        ParseStatistics.OnLoginSucceedAfterFetch += Handler_FacebookManager_OnLoginSuccessEvent;
        RateMeManager.OnReviewWritedEvent += Handler_RateMeManager_OnReviewWritedEvent;
        Offer.OnOfferChangeState += Handler_Offer_OnOfferChangeState;
        Profile.OnLocalNotificationsEnabled += Handler_Profile_OnLocalNotificationsEnable;
    }

    private void OnDisable() {
        ParseStatistics.OnLoginSucceedAfterFetch -= Handler_FacebookManager_OnLoginSuccessEvent;
        RateMeManager.OnReviewWritedEvent -= Handler_RateMeManager_OnReviewWritedEvent;
        Offer.OnOfferChangeState -= Handler_Offer_OnOfferChangeState;
        Profile.OnLocalNotificationsEnabled -= Handler_Profile_OnLocalNotificationsEnable;
    }

    /// <summary>
    /// Forwards the event to both the current and the gift offer, skipping whichever is null.
    /// </summary>
    public void LogEvent(OfferEventType eventType, bool isSucces) {
        if (CurrentOffer != null) {
            CurrentOffer.LogEvent(eventType, isSucces);
        }

        if (GiftOffer != null) {
            GiftOffer.LogEvent(eventType, isSucces);
        }
    }

    /// <summary>
    /// Makes a weighted random choice through a running total. For example, weights 1, 3 and 2 give
    /// totals 1, 4 and 6, and a draw of 4.5 from [0, 6] first fits under 6, so the third component
    /// is returned. An empty list gives a sum of 0 and neither loop runs, so null comes back.
    /// </summary>
    public static IWeightComponent GetComponentByWeight(List<IWeightComponent> weightComponent) {
    	List<float> sumProbabilities = new List<float>(weightComponent.Count);
    	float sum = 0;
    	for (int i = 0; i < weightComponent.Count; i++) {
    		IWeightComponent component = weightComponent[i];
    		sum += component.Weight;
    		sumProbabilities.Add(sum);
    	}
    	float param = UnityEngine.Random.Range(0f, sum);

    	for (int j = 0; j < weightComponent.Count; j++) {
    		if (param <= sumProbabilities[j]) {
    			return weightComponent[j];
    		}
    	}
    	return null;
    }

    // FACEBOOK
    private void Handler_FacebookManager_OnLoginSuccessEvent() {
		LogEvent(OfferEventType.Login, true);
		// The login event is logged either way, but the date is stored only while the Facebook
		// login offer is the one on show.
		if (CurrentOffer != null && CurrentOffer.OfferType == OfferType.FacebookLogin) {
			CustomPlayerPrefs.SetString(LAST_OFFER_FACEBOOK_LOGIN_DATE_KEY, DateTime.Now.ToString(), true);
		}
	}
    
    // RATE ME
    private void Handler_RateMeManager_OnReviewWritedEvent() {
		LogEvent(OfferEventType.RateApp, true);
	}

    private void Handler_GUIScreenManager_OnScreenWasChangedOldNew(UIScreenIDEnum oldScreenID, UIScreenIDEnum newScreenID) {
		if (newScreenID == UIScreenIDEnum.GameOver) {
			if (ignoredOldScenes.Contains(oldScreenID)) {
				return;
			}
		}
	}

	/// <summary>
	/// Public entry point that re-chooses the current offer on a screen change.
	/// </summary>
	public void UIScreenManager_OnScreenWasChangedOldNew(){
		DefineCurrentOffer();
	}

	/// <summary>
	/// State changes of other offers are filtered out; only the current or gift offer is
	/// re-broadcast.
	/// </summary>
	private void Handler_Offer_OnOfferChangeState(Offer offer) {
		if (offer == CurrentOffer || offer == GiftOffer) {
			FireOnCurrentOfferChangeStateEvent(offer);
		}
	}
	
	/// <summary>
	/// Turning notifications on re-registers the gift timer's notification, but only while the gift
	/// uses a timer and is not enabled yet. Turning them off only raises
	/// OnUnregisterNotificationEvent.
	/// </summary>
	private void Handler_Profile_OnLocalNotificationsEnable(bool notificationsEnable) {
		if (notificationsEnable) {
			if (GiftOffer != null &&
				GiftOffer.IsUseTimer && 
				GiftOffer.IsOfferEnabled == false) {
					GiftOffer.OfferTimer.RegisterOfferNotification();
				}
		} else
		{
			if (OnUnregisterNotificationEvent != null) {
				OnUnregisterNotificationEvent();
			}
		}
	}

	/// <summary>
	/// The steps run in priority order, and each assignment goes through the CurrentOffer setter,
	/// so the old offer is reset and the new one prepared.
	/// </summary>
	private void DefineCurrentOffer() {
		// super outfit offers first
		if (ValidSuperOutfitOffers.Count > 0) {
			// Any valid super outfit offer preempts everything else; one of them is drawn by
			// weight.
			CurrentOffer = (OfferOutfit)GetComponentByWeight(ValidSuperOutfitOffersWeightInterface);
		}
		// outfit buy offer
		else if ( CurrentOffer != null &&
		   CurrentOffer.OfferType == OfferType.OutfitTest &&
		   CurrentOffer.IsOfferEnabled == false &&
		   OutfitBuyOffer.IsValid == true ) {
			// A finished outfit trial, one no longer enabled, leads straight to the outfit buy
			// offer when that offer is valid.
			CurrentOffer = OutfitBuyOffer;
		}
		else {
			if (CurrentOffer != null) {
				// An advertisement offer is reset here so it can be drawn again below.
				if (CurrentOffer.OfferType == OfferType.Advertisement){
					CurrentOffer.Reset();	
				}
			}
			// Candidates are all valid offers except the current one, which may stay only if it is
			// an advertisement. The outfit buy offer is never a candidate, because it is reached
			// only through the step above.
			List<IWeightComponent> validOffersWeightInterface = new List<IWeightComponent>();
			foreach (Offer offer in ValidOffers) {
				if ( offer != CurrentOffer ||
					offer.OfferType == OfferType.Advertisement ) {
					if (offer != OutfitBuyOffer) {
						validOffersWeightInterface.Add(offer);
					}
				}
			}
			ClearLastOutfitTryOffer(validOffersWeightInterface);
			// An empty candidate list makes GetComponentByWeight return null, and the gift offer
			// takes over, which itself may be null.
			Offer wightOfferComponent = (Offer)GetComponentByWeight(validOffersWeightInterface);

			if (wightOfferComponent != null) {
				CurrentOffer = wightOfferComponent;
			}
			else {
				// set gift offer as current
				CurrentOffer = GiftOffer;
			}
		}
	}

	/// <summary>
	/// Right after an outfit buy offer, the outfit trial that led to it is dropped from the draw.
	/// This happens only when another candidate remains (Count &gt; 1), so the list never empties
	/// here.
	/// </summary>
	private void ClearLastOutfitTryOffer(List<IWeightComponent> validOffersWeightInterface) {
		if (lastOutfitTryOffer != null && 
		validOffersWeightInterface.Count > 1 &&
		validOffersWeightInterface.Contains(lastOutfitTryOffer) &&
		CurrentOffer != null &&
		CurrentOffer.OfferType == OfferType.OutfitBuy) {
			validOffersWeightInterface.Remove(lastOutfitTryOffer);
		}
	}

	/// <summary>
	/// Linear search that returns the first offer of the type, or null.
	/// </summary>
	private Offer GetOfferByTypeFromList(OfferType offerType, List<Offer> offers) {
		foreach (Offer offer in offers) {
			if (offer.OfferType == offerType) {
				return offer;
			}
		}
		return null;
	}

	private Offer ValidOfferByType(OfferType offerType) {
		return GetOfferByTypeFromList(offerType, ValidOffers);
	}

	private void FireOnCurrentOfferChangeStateEvent(Offer changedOffer) {
		if (OnCurrentOfferChangeStateEvent != null) {
			OnCurrentOfferChangeStateEvent(changedOffer);
		}
	}
	
	/// <summary>
	/// Pool contents and the starting current offer come from the Unity inspector.
	/// </summary>
	[SerializeField]
	private List<OfferOutfit> superOutfitOffers;
	[SerializeField]
	private List<Offer> offers;
	[SerializeField]
	private Offer currentOffer;

	/// <summary>
	/// Caches filled by GiftOffer and OutfitBuyOffer; lastOutfitTryOffer is set by the CurrentOffer
	/// setter.
	/// </summary>
	private Offer giftOffer;
	private Offer outfitBuyOffer;
	private Offer lastOutfitTryOffer;
}
