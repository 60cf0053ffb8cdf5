using System.Collections.Generic;

public class OfferData
{
    public float offerWeight;
    public List<OfferReward> offerRewards;
}
