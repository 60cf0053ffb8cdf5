using System.Collections.Generic;
using UnityEngine;

// Sends shop actions to the store. A real-money action goes to the native store (LLStoreManager), which is not
// reachable here: nothing is paid and no reward comes back.
public class SwrveActionManager : SingletonMonoBehaviour<SwrveActionManager>
{
    public enum ActionType
    {
        buyreal,
        buyingame
    }

    public enum ActionParams
    {
        storekey,
        reward,
        currency,
        price,
        genericingameitem
    }

    private readonly Dictionary<string, string> defaultRewards = new Dictionary<string, string>();

    // store key -> reward json of the actions prepared so far
    public Dictionary<string, string> DefaultRewards { get { return defaultRewards; } }

    public void PrepareAction(SwrveCustomAction action)
    {
        string storeKey;
        string reward;
        action.ActionParams.TryGetValue(ActionParams.storekey.ToDescription(), out storeKey);
        action.ActionParams.TryGetValue(ActionParams.reward.ToDescription(), out reward);
        if (storeKey != null && reward != null)
        {
            defaultRewards[storeKey] = reward;
        }

        if (action.ActionType == ActionType.buyreal.ToDescription())
        {
            LLStoreManager.PurchaseProductWithID(storeKey, reward);
        }
        else
        {
            Debug.Log("SwrveActionManager: action " + action.ActionType + " is not handled");
        }
    }

    public static void RateAppAction()
    {
        Application.OpenURL(RateMeManager.ITunesLinkRateMe());
        RateMeManager.Instance.IsReviewWrited = true;
    }
}
