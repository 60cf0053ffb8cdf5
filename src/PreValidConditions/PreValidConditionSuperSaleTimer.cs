/*
 * Decides whether a super sale is live for the offered, unbought gun. A repeating window starts
 * from the date stored under the gun's key, once a start delay has passed. Within each period, the
 * sale is on only for the first offer-time minutes. All three lengths come from remote config in
 * days and are converted to minutes.
 */
using UnityEngine;
using TinyTeam.SB;
using System;

public class PreValidConditionSuperSaleTimer : PreValidCondition
{
    #region Const
    private const string START_DEALY_KEY = "offer.outfit.super.sale.start.delay";
    private const string OFFER_TIME_KEY = "offer.outfit.super.sale.time";
    private const string OFFER_PERIOD_TIME_KEY = "offer.outfit.super.sale.period";
    /// <summary>
    /// Minutes per day; the defaults become 2880 minutes of delay, 720 minutes of offer and 20160
    /// minutes of period.
    /// </summary>
    private const int DAY_TO_MINUTR_FACTOR = 1440;
    #endregion

    #region Members
    private float startDelayInDayDefault = 2;
    private float offerTimeInDayDefault = 0.5f;
    private float offerPeriodTimeInDayDefault = 14;
    #endregion

    #region Properties
    private double StartDelayInMinute
    {
        get
        {
            return (double) SwrveCustomResourceManager.GetValue<double>(SwrveCustomResourceManager.OFFER_RESOURCES, START_DEALY_KEY, startDelayInDayDefault) * DAY_TO_MINUTR_FACTOR;
        }
    }

    private int OfferTimeInMinute
    {
        get
        {
            return (int)(SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.OFFER_RESOURCES, OFFER_TIME_KEY, offerTimeInDayDefault) * DAY_TO_MINUTR_FACTOR);
        }
    }

    private int OfferPeriodTimeInMinute
    {
        get
        {
            return (int)(SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.OFFER_RESOURCES, OFFER_PERIOD_TIME_KEY, offerPeriodTimeInDayDefault) * DAY_TO_MINUTR_FACTOR);
        }
    }
    #endregion

    #region Public methods
    public override bool IsSatisfied ()
    {
        bool result = false;
        OfferOutfit offer = gameObject.GetComponent<OfferOutfit>();
        // The actor must already exist; otherwise the result stays false.
        if (offer != null && Actor.InstanceIfExist)
        {
            ShootingGun gun = GunViewController.Instance.GetShootingGunByID(offer.OfferedGunId);
            if (gun != null && !gun.IsBought)
            {
                string superOfferDateString = CustomPlayerPrefs.GetString(OfferOutfit.SuperOfferStringByGunId(offer.OfferedGunId));
                if (superOfferDateString != string.Empty)
                {
                    DateTime startDateTime = DateTime.Parse(superOfferDateString);
                    startDateTime = startDateTime.AddMinutes(StartDelayInMinute);
                    if (DateTime.Compare(startDateTime, DateTime.Now) < 0)
                    {
                        var timeSpan = DateTime.Now.Subtract(startDateTime);
                        // A period of 0 skips the check and leaves the result false.
                        if (OfferPeriodTimeInMinute != 0)
                        {
                            // At 2.25 days after the stored date, 360 minutes have passed since
                            // the window began: 360 % 20160 = 360 < 720, so the result is true. At
                            // 3 days the value is 1440, which gives false.
                            double offset = timeSpan.TotalMinutes % OfferPeriodTimeInMinute;
                            result = (offset < OfferTimeInMinute);
                        }
                    }
                }
            }
        }

        return result;
    }
    #endregion
}
