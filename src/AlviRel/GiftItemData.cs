using System.Collections.Generic;
using UnityEngine;

public class GiftItemData : ItemDatas
{
    public List<GiftEffect> effects;

    public override void Get()
    {
        base.Get();
        if(effects != null)
        {
            foreach(GiftEffect eff in effects)
            {
                switch (eff.fEvent)
                {
                    case GiftEvent.Coins:
                        break;
                    case GiftEvent.Gems:
                        VIPFunctionManager.Instance.ActiviteDayGems(eff.eNum, eff.validTime);
                        break;
                    case GiftEvent.DoubleCoins:
                        VIPFunctionManager.Instance.ActiviteDayCoins(eff.eNum, eff.validTime);
                        break;
                    case GiftEvent.DoubleBullet:
                        VIPFunctionManager.Instance.ActiviteDayBullet(eff.eNum, eff.validTime);
                        break;
                    case GiftEvent.SuperResurrection:
                        VIPFunctionManager.Instance.ActiviteDayResurrection(eff.eNum, eff.validTime);
                        break;
                    case GiftEvent.InfiniteBullet:
                        VIPFunctionManager.Instance.ActiviteInfiniteBullet();
                        break;
                    case GiftEvent.Multiple15:
                        VIPFunctionManager.Instance.ActiviteMultiple15();
                        break;
                }
            }
        }
    }
}
