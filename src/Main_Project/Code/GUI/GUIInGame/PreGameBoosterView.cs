/*
 * Lets the player turn on one booster type before a run with a single button. A click while the
 * button is up first spends one owned booster. With none owned, it attempts a purchase, raising
 * OnNoMoney when that fails and logging the money flow when it succeeds. A successful click leaves
 * the button pressed until ResetBoosterView is called.
 */
using UnityEngine;

public class PreGameBoosterView : MonoBehaviour {
	
	[SerializeField]
	protected BoosterType boosterType;
	[SerializeField]
	private GUICustomizablePanelButton button;
	
	private const int BOOSTER_COUNT_PER_ONE_USE = 1;
	
	public static event System.Action OnNoMoney;
	
	/// <summary>
	/// Looked up from BoosterManager on every access, so each use reflects the manager's current
	/// entry.
	/// </summary>
	private BoosterShopItem BoosterInfo {
		get {
			return BoosterManager.Instance.GetBoosterByType(boosterType);
		}
	}
	
	private void OnEnable() {
		button.Button.OnClick += Button_OnClick;
	}
	
	private void OnDisable() {
		button.Button.OnClick -= Button_OnClick;
	}
	
	private bool TryToActivateBooster() {
		DlogManager.DlogOnClickBuy("BuyBooster." + boosterType);
        if (BoosterInfo.AvailableCount > 0)
        {
            BoosterManager.Instance.MinusCount(boosterType, BOOSTER_COUNT_PER_ONE_USE);
            BoosterInfo.IsBoosterActivated = true;
            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_PROPS_TYPE, boosterType));
            return true;
        }
        // Reached only when none are owned.
        bool isBought = BoosterInfo.TryBuy();
		if (!isBought) {
			FireOnNoMoneyEvent();
        } else
        {
            DlogManager.DlogGameEvent(string.Format("{0}.{1}", DlogManager.USE_PROPS_TYPE, boosterType));
            if (BoosterInfo.InGameCurrencyType == InGameCurrencyType.Coins)
            {
                // Coins take the first branch; any other currency type is logged as gems.
                DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, BoosterInfo.Price, Profile.Instance.Coins, 1,
                    15,
                    string.Format("{0}-{1}", DlogManager.CurrentSceneName, boosterType));
            }
            else
            {
                DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Gems, BoosterInfo.Price, Profile.Instance.Gems, 1,
                   15,
                   string.Format("{0}-{1}", DlogManager.CurrentSceneName, boosterType));
            }
        }
		return isBought;
	}
	
	private void FireOnNoMoneyEvent() {
		if (OnNoMoney != null) {
			OnNoMoney();
		}
	}
	
	/// <summary>
	/// Ignoring clicks while pressed stops a second click from spending or buying again.
	/// </summary>
	private void Button_OnClick() {
		if (!button.IsPressed) {
			if (TryToActivateBooster()) {
				button.IsPressed = true;
			}
		}
	}
	
	public void ResetBoosterView() {
		if (button.IsPressed) {
			button.IsPressed = false;
		}
		BoosterInfo.IsBoosterActivated = false;
	}
}
