/*
 * Base for offer rewards, weighted for random choice through IWeightComponent. Every member
 * defaults to zero weight, empty text, RewardType.None or a no-op Apply, so subclasses override
 * only what they use.
 */
using UnityEngine;
public abstract class OfferReward : IWeightComponent
{
	private static string  REWARD_AMOUNT_TAG = "%reward_amount%";

	public virtual float Weight { get { return 0; } }
	public virtual string InfoIconName { get { return string.Empty; } }
	public virtual string EarnedIconName { get { return string.Empty; } }
	// WIN and PROPOSAL screens info text
	public virtual string InfoText {get { return string.Empty; }}
	// GIFT screen reward amount
	public virtual string RewardAmount {get {return string.Empty; }}
	// GIFT screen reward info text
	public virtual string GiftInfoText {get {return string.Empty; } }
	public virtual RewardType RewardType {get { return RewardType.None;} }

	public virtual void Apply() {}

	public static string GiftInfoTextForKeyAndAmount(string textKey, string amount) {
		// Loads the localized text for the key and puts the amount in place of each
		// %reward_amount% tag.
		var text = LocalisationManager.Instance.GetTextByKey(textKey);
		return text.Replace(REWARD_AMOUNT_TAG, amount);
	}
}
