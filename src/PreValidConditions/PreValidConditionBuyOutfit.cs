/*
 * Checks whether an outfit offer on the same GameObject can still be made. It returns false if
 * there is no OfferOutfit, the gun is not found or the gun is already bought. Otherwise OutfitBuy
 * checks that the price allows purchase, OutfitSupperBuy checks that a super sale is possible, and
 * any other offer type gives false.
 */
using UnityEngine;

public class PreValidConditionBuyOutfit : PreValidCondition
{
    #region Public methods
    public override bool IsSatisfied()
    {
        bool result = false;
        OfferOutfit offer = gameObject.GetComponent<OfferOutfit>();
        if (offer != null)
        {
            ShootingGun gun = GunViewController.Instance.GetShootingGunByID(offer.OfferedGunId);
            if (gun != null && !gun.IsBought)
            {
                PriceDataReal priceDataReal = gun.GunPriceDataReal;
                switch (offer.OfferType)
                {
                    case OfferType.OutfitBuy:
                        result = priceDataReal.IsAvaliblePurchase;
                        break;
                    case OfferType.OutfitSupperBuy:
                        result = gun.IsGunCanBeWithSaleByState(GunSaleState.SuperSale);
                        break;
                    default:
                        break;
                }
            }
        }

        return result;
    }
    #endregion
}
