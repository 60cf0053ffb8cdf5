/*
 * Static helpers for coin multiplier tiers. The global type starts at X2 if DoubleCoinsShopItem is
 * bought, otherwise X1. It is shifted by an accumulated delta and clamped to the X1..X8 range.
 * ValueByType turns a type into a coin value, and CoinPrefab fetches the pooled coin prefab once.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CoinTypeControl
{
	private static readonly string COIN_NAME = "Coin";
	private static readonly int COIN_LOGIC_FACTOR = 3;
	private static int deltaCoinTypeValue = 0;
	private static GameObject coinPrefab;
	private static readonly Dictionary<CoinType, int> values = new Dictionary<CoinType, int>
	{
		{CoinType.TypeX1, 1},
		{CoinType.TypeX2, 2},
		{CoinType.TypeX4, 4},
		{CoinType.TypeX8, 8}
	};
	
	private static int DeltaCoinTypeValue
	{
		get
		{
			return deltaCoinTypeValue;
		}
		set
		{
			if (deltaCoinTypeValue != value)
			{
				
				deltaCoinTypeValue = value;
			}
		}
	}

	public static GameObject CoinPrefab
	{
		get
		{
			if( coinPrefab == null)
			{
				// Cached after the first lookup. The pool map must hold an entry under COIN_NAME.
				coinPrefab = PoolManager.Instance.poolMap[COIN_NAME].prefab;
			}
			
			return coinPrefab;
		}
	}

	private static CoinType DefaultGlobalCoinType 
	{
		get { return DoubleCoinsShopItem.IsBought ? CoinType.TypeX2 : CoinType.TypeX1;}
	}
	
	public static CoinType GlobalCoinType
	{
		get {return GetCoinType( DefaultGlobalCoinType, DeltaCoinTypeValue);}
	}
	
	private static CoinType GetCoinType(CoinType currentCoinType, int changeTypeByValue, CoinType maxPossibleCoinType = CoinType.TypeX8)
	{
		// Adds the shift to the enum's integer value and clamps between the integer values of
		// TypeX1 and the cap.
		return (CoinType)(Mathf.Clamp((int)(currentCoinType) + changeTypeByValue, (int)(CoinType.TypeX1), (int)(maxPossibleCoinType)));
	}
	
	public static int ValueByType(CoinType type)
	{
		// Value is the multiplier times 3; TypeX4 gives 12.
		return COIN_LOGIC_FACTOR * values[type];
	}
	
	public static void UpdateTypeForCoin(Coin coin,int changeTypeByValue = 0)
	{
		if (coin == null)
		{
			return;
		}

		CoinType coinType = GetCoinType( coin.CurrentCoinType, changeTypeByValue);
		coin.CurrentCoinType = coinType;
	}
	
	public static void ChangeGlobalCoinsTypeByValue(int value)
	{
		// The delta accumulates across calls and is not clamped itself; only the type read from it
		// is clamped.
		DeltaCoinTypeValue += value;
	}
}
