/*
 * Builds the tutorial reward when the object starts. SwrveCustomResourceManager supplies the
 * currency and amount, defaulting to Gems and 10. The reward is generated from the node-reward
 * JSON for the matching currency, and its amount is then replaced with the configured one.
 * PopupTitleKey exposes the localisation key for the reward popup title.
 */
using UnityEngine;

public class TutorialReward : MonoBehaviour 
{
    private const string CURRENCY_KEY = "tutorial.reward.currency";
    private const string COUNT_KEY = "tutorial.reward.count";
    private const string TITLE_KEY = "tutorial.reward_popup_title";
    private const string TUTOR_COIN_KEY = "Tutorial_Coins";
    private const string TUTOR_GEMS_KEY = "Tutorial_Gems";

    private NodeReward activeReward;

    public NodeReward ActiveReward
    {
        get
        {
            return activeReward;
        }
    }

    public string PopupTitleKey
    {
        get
        {
            return TITLE_KEY;
        }
    }

	void Start () 
    {
        InGameCurrencyType currency = SwrveCustomResourceManager.GetInGameCurrency(SwrveCustomResourceManager.TUTORIAL_REWARD_KEY, CURRENCY_KEY, InGameCurrencyType.Gems);
        // Used in place of whatever amount the JSON-generated reward carries.
        int amount = SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.TUTORIAL_REWARD_KEY,COUNT_KEY,10);
        // Any currency other than Coins takes the gems path.
        if (currency == InGameCurrencyType.Coins)
        {
            CompleteNodeRewardData CoinNodeRewardData = MapNodeRewardControl.GetRewardParamsFromJson(TextParserManager.Instance.GetNodeRewardsData(TUTOR_COIN_KEY));
            activeReward = GUILevelEntryNew.GenerateRewardForNode(CoinNodeRewardData);
            activeReward.Amount = amount;
        }
        else
        {
            CompleteNodeRewardData GemsNodeRewardData = MapNodeRewardControl.GetRewardParamsFromJson(TextParserManager.Instance.GetNodeRewardsData(TUTOR_GEMS_KEY));
            activeReward = GUILevelEntryNew.GenerateRewardForNode(GemsNodeRewardData);
            activeReward.Amount = amount;
        }
	}
}
