/*
 * Connects a booster's BuyPropsButton to the booster manager. A click, or a reward from an ad,
 * first spends one owned booster if any are left; otherwise it buys one, either by payment or
 * after an ad. On success it marks the button pressed and logs a use event. A failed paid purchase
 * raises the static OnNoMoney event.
 */
using UnityEngine;

public class PreGameBooster : MonoBehaviour 
{
	private const int BOOSTER_COUNT_PER_ONE_USE = 1;
	public bool isImmediateConsumption = false;

	public static event System.Action OnNoMoney;
	
	[SerializeField]
	protected BoosterType boosterType;
	[SerializeField]
	private BuyPropsButton button;
	
	/// <summary>
	/// Fetched from the manager on every access, so each use sees the manager's current entry for
	/// boosterType.
	/// </summary>
	public BoosterShopItem BoosterInfo
	{
		get { return BoosterManager.Instance.GetBoosterByType(boosterType); }
	}

	void Start()
	{
		UIEventListener.Get(button.button.gameObject).onClick += Button_OnClick;
	}

	bool TryToActivateBooster()
	{
		BoosterInfo.SetPanel(button);
		if (BoosterInfo.AvailableCount > 0)
		{

			BoosterManager.Instance.MinusCount(boosterType, BOOSTER_COUNT_PER_ONE_USE);
			
			BoosterInfo.IsBoosterActivated = true;

			return true;
		}
		
		// With none owned, the result of TryBuy decides the outcome. This path neither deducts a
		// count nor sets IsBoosterActivated itself.
		bool succeed = BoosterInfo.TryBuy();
		if (!succeed)
		{
			FireOnNoMoneyEvent();
		}
		return succeed;
	}

	bool TryToActivateBoosterByAD()
	{
		BoosterInfo.SetPanel(button);
		if (BoosterInfo.AvailableCount > 0)
		{
			BoosterManager.Instance.MinusCount(boosterType, BOOSTER_COUNT_PER_ONE_USE);
			BoosterInfo.IsBoosterActivated = true;
			return true;
		}
		// Always reports success, so the button becomes pressed whatever TryBuyAfterAD does.
		BoosterInfo.TryBuyAfterAD();
		return true;
	}

	private void FireOnNoMoneyEvent()
	{
		if (OnNoMoney != null)
		{
			OnNoMoney();
		}
	}

	public void Button_OnClick(GameObject obj)
	{
		// Once the button is pressed, further clicks are ignored until ResetBoosterView clears the
		// press.
		if (!button.IsPressed)
		{
			if (TryToActivateBooster())
			{
				button.IsPressed = true;
				DlogManager.DlogEvent(string.Format("Booster_{0}_Use", boosterType));
			}
		}
	}

	public void BuyByAD()
	{
		if (!button.IsPressed) 
		{
			if (TryToActivateBoosterByAD()) 
			{
				button.IsPressed = true;
				DlogManager.DlogEvent(string.Format("Booster_{0}_Use", boosterType));
			}
		}
	}

	public void ResetBoosterView()
	{
		if (button.IsPressed)
		{
			button.IsPressed = false;
		}
		BoosterInfo.IsBoosterActivated = false;
	}
}
