using System.Collections.Generic;
using UnityEngine;

public class GiftEffect
{
    public GiftEvent fEvent;
    public int validTime;
    public int eNum;

    public GiftEffect(int validTime, GiftEvent fEvent, int num = 1)
    {
        this.validTime = validTime;
        this.fEvent = fEvent;
        this.eNum = num;
    }
}

public class GiftDatas
{
    public string id;
    public string giftName;
    public string giftDesc;
    public byte giftType;
    public int giftWeight;
    public int giftAreaWeight;
    public int giftIndex;
    public string popImg;
    public string startTime;
    public string endTime;
    public string btnName;
    public byte btnCloseStatus;
    public byte giftArea;//是否是新手礼包，0，1
    public byte popType;//弹出类型
    public int popupProbability;//弹出概率
    public byte homeIconStatus;//首页是否弹   0 不弹， 1 弹出
    public int limitNum;//购买限制数目
    public byte confirmation;//SecondConfirmationGift
    public int randNum;//随机弹窗的时候被随机到的随机数值
    public string SPrice;//SPrice

    private int buyNum = 0;

    public List<GiftEffect> fEffects = new List<GiftEffect>();

    public List<OutfitID> heros = new List<OutfitID>();

    private float giftPrice = -999f;
    public float GiftPrice { get { return giftPrice; } set { giftPrice = value; } }

    private string showKey(string key)
    {
        return "GameGift" + key + id;
    }

    //显示弹出
    public bool IsShow
    {
        get { return CustomPlayerPrefs.HasKey(showKey("show")); }
        set
        {
            if (value)
                CustomPlayerPrefs.SetInt(showKey("show"), 1,true);
            else
                CustomPlayerPrefs.DeleteKey(showKey("show"));
        }
    }
    //已购买次数
    public int BuyNum
    {
        get { return CustomPlayerPrefs.GetInt(showKey("buy")); }
        set {
            this.buyNum = value;
            CustomPlayerPrefs.SetInt(showKey("buy"), buyNum, true);
        }
    }
    //多光是否还可以购买
    public bool CanBuy
    {
        get {

            if (this.GiftType == GiftName.CharacterWeapon)
            {
                OutfitID _heroOutfitID;
                GunID _gunID;
                if (!GiftManager.Instance.GetCharacterWeapon(out _heroOutfitID, out _gunID))
                {
                    return false;
                }
            }
            else if(this.GiftType == GiftName.PhoneCard){
                if(GiftManager.Instance.PhoneCardGiftHasSubmit || LLParseManagerOURS.Instance.HasGetSubmitPhoneNumberState == false)
                {
                    return false;
                }
            }
            return this.BuyNum < this.limitNum ;
        }
    }
    public GiftName GiftType { get { return (GiftName)giftType; } }
    public string PurchaseID { get { return BundlePrefixResources.InAppPurchaseIDPrefix() + this.id; } }
}
