/*
 * Maps each gun ID to the icon name shown for its outfit offer, using a serializable dictionary
 * set in the inspector. A lookup of a missing ID logs an error and returns an empty string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OutfitOfferInfo : MonoBehaviour
{
    #region Serializable fields
    [SerializeField]
    private OutfitOfferInfoDictionary outfitOfferInfoDic;
    #endregion

    #region Public methods
    public string OfferedGunIconName(GunID gunID)
    {
        string result = string.Empty;
        if (!outfitOfferInfoDic.TryGetValue(gunID, out result))
        {
            CustomDebug.LogError("Missing key!!!    " + gunID);
            // On a miss TryGetValue leaves result null, so it is reset to empty for callers.
            result = string.Empty;
        }
        return result;
    }
    #endregion

    #region Nasted classes
    [Serializable]
    public class OutfirOfferInfoPair : SerializablePairBase<GunID, string>
    {
        public GunID outfitID;
        public string outfitIconName;
        public override GunID PairKey
        {
            get { return this.outfitID; }
            set { outfitID = value; }
        }

        public override string PairValue
        {
            get { return this.outfitIconName; }
            set { outfitIconName = value; }
        }
    }

    [Serializable]
    public class OutfitOfferInfoDictionary : SerializableDictionary<OutfirOfferInfoPair, GunID, string> {}
    #endregion
}
