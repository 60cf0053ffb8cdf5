/// <summary>
/// Reward that adds coins or gems to the profile and logs the money flow together with the new
/// balance. Type, amount and weight are set in the constructor. Offer screens show the amount as
/// +50, and the gift screen gets a localized line with the plain amount.
/// </summary>
public class OfferRewardCurrency : OfferReward {
	private float weight;
	private InGameCurrencyType currencyType;
	private int currencyAmount;

	public OfferRewardCurrency(float _weight, InGameCurrencyType _currencyType, int _currencyAmount) {
		weight = _weight;
		currencyType = _currencyType;
		currencyAmount = _currencyAmount;
	}

	public int CurrencyAmount {
		get {
			return currencyAmount;
		}
	}

	public InGameCurrencyType CurrencyType {
		get {
			return currencyType;
		}
	}

	public override float Weight {
		get {
			return weight;
		}
	}

	public override string InfoIconName {
		get {
			// Any type other than Coins gets the gems icon, and Apply likewise treats every
			// non-coin type as gems.
			return (CurrencyType == InGameCurrencyType.Coins) ? "coins_store" : "gems_store";
		}
	}

	public override string EarnedIconName {
		get {
			return (CurrencyType == InGameCurrencyType.Coins) ? "coins_store" : "gems_store";
		}
	}

	public override string InfoText {
		get {
			return "+" + CurrencyAmount;
		}
	}

	public override string RewardAmount {
		get {
			return CurrencyAmount.ToString();
		}
	}

	public override string GiftInfoText {
		get {
			return OfferReward.GiftInfoTextForKeyAndAmount(CurrencyInfoKey, CurrencyAmount.ToString());
		}
	}

	public override RewardType RewardType {
		get {
			return RewardType.Currency;
		}
	}

	public override void Apply() {
		if (CurrencyType == InGameCurrencyType.Coins) {
			// The balance is raised before logging, so the logged total already includes this
			// reward.
			Profile.Instance.Coins += CurrencyAmount;
			DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, CurrencyAmount, Profile.Instance.Coins, 0, (int)DlogManager.ReasonData.OfferReward, DlogManager.CurrentSceneName);
		}
		else {
			Profile.Instance.Gems += CurrencyAmount;
			DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, CurrencyAmount, Profile.Instance.Gems, 0, (int)DlogManager.ReasonData.OfferReward, DlogManager.CurrentSceneName);
		}
	}

	private string CurrencyInfoKey {
		get {
			string key = string.Empty;
			// Only coins and gems have keys; other types log an error and return an empty key.
			switch (CurrencyType) {
				case InGameCurrencyType.Coins:
					key = "gift.reward.screen.coins";
				break;
				case InGameCurrencyType.Gems:
					key = "gift.reward.screen.gems";
				break;
				default:
					CustomDebug.LogError("this currency type is not support in offers");
				break;
			}
			return key;
		}
	}
}
