/// <summary>
/// Reward that adds a fixed number of one booster type through BoosterManager when applied, with
/// its weight, type and amount fixed at construction. The icon and the gift text key are chosen by
/// a switch on the booster type. The same icon serves both the info and earned views. Amounts show
/// as x3 on offer screens and as a plain 3 on the gift screen.
/// </summary>
public class OfferRewardBooster : OfferReward 
{
	private float weight;
	private BoosterType boosterType;
	private int boosterAmount;

	public OfferRewardBooster(float _weight, BoosterType _boosterType, int _boosterAmount) {
		weight = _weight;
		boosterType = _boosterType;
		boosterAmount = _boosterAmount;
	}

	private int BoosterAmount {
		get {
			return boosterAmount;
		}
	}

	public BoosterType BoosterType {
		get {
			return boosterType;
		}
	}

	public override float Weight {
		get {
			return weight;
		}
	}

	public override string InfoIconName {
		get {
			string iconName = string.Empty;
			// Only ammo, multiplier, headstart and energy have icons. Any other type, including
			// those that do have gift text keys below, logs an error and returns an empty name.
			switch (boosterType) {
				case BoosterType.AmmoBonus:
					iconName = "reward_booster_ammo";
				break;
				case BoosterType.BonusMultiplier:
					iconName = "reward_booster_multiplier";
				break;
				case BoosterType.Headstart:
					iconName = "reward_booster_headstart";
				break;
				case BoosterType.Energy:
					iconName = "reward_batteries";
				break;
				default:
					CustomDebug.LogError("this booster type is not support in offers");
				break;
			}
			return iconName;
		}
	}

	public override string EarnedIconName {
		get {return InfoIconName;}
	}

	public override string InfoText {
		get {
			return "x" + BoosterAmount;
		}
	}

	public override string RewardAmount {
		get {
			return BoosterAmount.ToString();
		}
	}

	public override string GiftInfoText {
		get {
			return OfferReward.GiftInfoTextForKeyAndAmount(BoosterInfoKey, BoosterAmount.ToString());
		}
	}

	public override RewardType RewardType {
		get {
			return RewardType.Booster;
		}
	}

	public override void Apply() {
		SingletonMonoBehaviour<BoosterManager>.Instance.AddCount(BoosterType, BoosterAmount);
	}

	private string BoosterInfoKey {
		get {
			string key = string.Empty;
			// Covers more types than InfoIconName; an unsupported type logs an error, and its
			// empty key goes on to localization.
			switch (boosterType) {
				case BoosterType.AmmoBonus:
					key = "gift.reward.screen.ammo";
				break;
				case BoosterType.BonusMultiplier:
					key = "gift.reward.screen.multiplier";
				break;
				case BoosterType.Headstart:
					key = "gift.reward.screen.kickstart";
				break;
				case BoosterType.Energy:
					key = "gift.reward.screen.energy";
				break;
				case BoosterType.Heroes_RamBo:
					key = "gift.reward.screen.rambo";
				break;
				case BoosterType.Gems:
					key = "gift.reward.screen.gems";
				break;
				case BoosterType.Coins:
					key = "gift.reward.screen.coins";
				break;
				default:
					CustomDebug.LogError("this booster type is not support in offers");
				break;
			}
			return key;
		}
	}
}
