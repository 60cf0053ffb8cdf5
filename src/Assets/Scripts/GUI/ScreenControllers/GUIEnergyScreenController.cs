/*
 * Energy shop screen that reuses the coins screen but fills its list from the energy purchases.
 */
using UnityEngine;


public class GUIEnergyScreenController : GUICoinsScreenController 
{
	protected override void CollectShopItems ()
	{
		shopItems.Clear();
		
		foreach(EnergyShopItem item in SingletonMonoBehaviour<ShopManager>.Instance.EnergyPurchases)
		{
			shopItems.Add(item);
		}
	}
	
}
