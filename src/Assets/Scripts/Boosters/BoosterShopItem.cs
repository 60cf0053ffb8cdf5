using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A booster: an upgradable level (its values come from TextParserManager's booster data, one per level), a stock of
/// boosters owned, and whether one is switched on for the coming run.
/// </summary>
public class BoosterShopItem : ShopItem
{
	private const string LEVEL_KEY = "booster.level.";
	private const string COUNT_KEY = "booster.count.";

	public static event Action<int> OnQuickMultiplierActivated;

	public event Action OnLevelChanged;

	[SerializeField]
	private BoosterType boosterType;
	[SerializeField]
	private string priceKey;

	private bool isBoosterActivated;
	private BuyPropsButton panel;

	public BoosterType BoosterType { get { return boosterType; } }

	public string LevelPrefsKey { get { return LEVEL_KEY + boosterType; } }

	public string CountPrefsKey { get { return COUNT_KEY + boosterType; } }

	public List<int> BoostValues { get { return SingletonMonoBehaviour<TextParserManager>.Instance.GetBoosterValues(boosterType.ToString()); } }

	public int BoosterLevel
	{
		get { return CustomPlayerPrefs.GetInt(LevelPrefsKey); }
		set
		{
			CustomPlayerPrefs.SetInt(LevelPrefsKey, value, true);
			if (OnLevelChanged != null)
			{
				OnLevelChanged();
			}
		}
	}

	public int AvailableCount
	{
		get { return CustomPlayerPrefs.GetInt(CountPrefsKey); }
		set { CustomPlayerPrefs.SetInt(CountPrefsKey, Mathf.Max(0, value), true); }
	}

	public int CurrentBoostValue { get { return BoostValues[BoosterLevel]; } }

	public bool IsBoosterUpgradedToMax { get { return BoosterLevel >= BoostValues.Count - 1; } }

	public bool IsBoosterActivated
	{
		get { return isBoosterActivated; }
		set
		{
			isBoosterActivated = value;
			if (value && boosterType == BoosterType.BonusMultiplier && OnQuickMultiplierActivated != null)
			{
				OnQuickMultiplierActivated(CurrentBoostValue);
			}
			if (boosterType == BoosterType.Headstart)
			{
				MarketCarttPowerUp.Instance.IsBought = value;
				MarketCarttPowerUp.Instance.Duration = CurrentBoostValue;
			}
		}
	}

	public override int Price { get { return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).CurrencyAmoount; } }

	public override InGameCurrencyType InGameCurrencyType { get { return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(priceKey).Currency; } }

	public void SetPanel(BuyPropsButton button)
	{
		panel = button;
	}

	/// <summary>
	/// Buys one booster with the currency and switches it on for the coming run
	/// </summary>
	public override bool TryBuy()
	{
		if (!base.TryBuy())
		{
			return false;
		}

		IsBoosterActivated = true;
		return true;
	}

	/// <summary>
	/// The booster for watching an ad: ads are an outside service that has no ad ready, so nothing is given
	/// </summary>
	public void TryBuyAfterAD()
	{
		if (panel != null)
		{
			panel.IsPressed = false;
		}
	}
}
