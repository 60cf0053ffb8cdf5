/*
 * True only when the double-coins shop item can be bought and the shop allows purchases. The item
 * is fetched on first use and fetched again while it is still null.
 */
using UnityEngine;

public class PreValidConditionDoubleCoins : PreValidCondition
{
    #region Members
    private ShopItem doubleCoins;
    #endregion

    #region Properties
    private ShopItem DoubleCoins
    {
        get
        {
            if (doubleCoins == null)
            {
                doubleCoins = DoubleCoinsShopItem.GetDoubleCoins();
            }
            return doubleCoins;
        }
    }
    #endregion

    #region Public methods
    public override bool IsSatisfied ()
    {
        return (DoubleCoins.CanBuy && ShopManager.Instance.CanMakePurchase) ? true : false;
    }
    #endregion    
}
