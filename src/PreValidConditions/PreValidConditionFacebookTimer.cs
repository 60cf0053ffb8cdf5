/*
 * True when no last offer date is stored. Otherwise it waits a remotely configured number of days,
 * 7 by default, after that date.
 */
using UnityEngine;
using TinyTeam.SB;
using System;

public class PreValidConditionFacebookTimer : PreValidCondition
{
    #region Const
    private const string OFFER_FACEBOOK_LOGIN_DAYS = "offer.facebook.login.days";
    #endregion

    #region Serializable fields
    [SerializeField]
    private int lastLoginInDayDefault = 7;
    #endregion

    #region Public method
    public override bool IsSatisfied ()
    {
        bool result = true;
        string lastDateString = CustomPlayerPrefs.GetString("last.offer.facebook.login.date");
        if (lastDateString != string.Empty)
        {
            int daysToSkip = SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.OFFER_RESOURCES, OFFER_FACEBOOK_LOGIN_DAYS, lastLoginInDayDefault);
            DateTime lastDateTime = DateTime.Parse(lastDateString);
            DateTime dateDiffer = lastDateTime.AddDays(daysToSkip);
            // The time must be strictly past the stored date plus the days. With 7 days, an offer
            // stored at noon qualifies again just after noon seven days later.
            result = DateTime.Compare(dateDiffer, DateTime.Now) < 0;
        }
        return result;
    }
    #endregion
}
