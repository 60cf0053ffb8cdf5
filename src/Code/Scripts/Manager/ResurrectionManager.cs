/*
 * Decides whether a revive is free or paid and tracks per-run revive state. Available revives wait
 * in a queue of ReviveType values that is sorted so Free entries come before Paid ones.
 * ResetParams clears the run data and refills the queue with the configured free amount plus the
 * outfit's revives as Paid. Resurrect adds a Free entry for the first flow, or a Paid one after a
 * gem charge when the queue is empty. It then pops the front entry and notifies the actor,
 * effects, game layer and both events. Remote values come from SwrveCustomResourceManager, with
 * the serialized fields as defaults.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ResurrectionManager : SingletonMonoBehaviour<ResurrectionManager>
{
    #region CONSTANTS

    private const string FREE_RESURRECTS_AMOUNT = "free.resurrects.amount";
    private const string ONE_FREE_RESURRECTION_TIME = "free.resurrection.time";
    private const string RESURRECTION_PRICES = "resurrect.prices";
    private const string FIRST_FLOW_RESURRECTIONS_COUNT = "first.flow.resurrections.count";

    #endregion

    //event that can be used to transfer extra params
    public event Action<ReviveType> ResurrectEventWithParam;

    public static event Action ResurrectEvent;

    public enum ReviveType
    {
        Free = 0,
        Paid = 1,
    }

    private const string RESURRECT_EVENT_KEY = "game.resurrection_used";

    [SerializeField]
    private string firstResurrectionCostKey;

    [SerializeField]
    private int defaultFreeResurrectionsAmount;

    [SerializeField]
    private float freeResurrectionTime;

    [SerializeField]
    private int[] resurrectionCosts;

    [SerializeField]
    private int firstFlowResurrectionsCount;

    private ResurrectionRunData resurrectionRunData = new  ResurrectionRunData();


    private int currentFirstFlowResurrectionsCount;

    private   List<ReviveType> reviveQueue;

    public bool NeedStartMayhem { get; set; }

    private int m_giftPopupTimes = 0;

    public InGameCurrencyType Currency { get { return SingletonMonoBehaviour<TextParserManager>.Instance.GetPriceTierByKey(firstResurrectionCostKey).Currency; } }

    public bool CanUseResurrection {
        get {
            // A revive is possible when a non-paid one exists or gems are at least the current
            // cost.
            return IsNonPaidResurrectionAvailable || !(Profile.Instance.Gems < CurrentUseCost);
        }
    }

    private int CurrentUseCostTier
    {
        get
        {
            // The tier is 2^index / 0.25, which is 4 * 2^index: indices 0, 1 and 2 give tiers 4, 8
            // and 16, so each paid use doubles the tier.
            double res = Math.Pow(2, CurrentUseCostsIndex);

            res /= 0.25f;
            return (int)res;
        }
    }

    public PriceTierManager.PriceTier CurrentUseCostPriceTier
    {
        get
        {
            return new PriceTierManager.PriceTier(CurrentUseCostTier, Currency);
        }
    }

    public int CurrentUseCost
    {
        get
        {
            return CurrentUseCostPriceTier.CurrencyAmoount;
        }
    }

    public bool IsNonPaidResurrectionAvailable
    {
        get
        {
            bool res = FirstFlowRessurectionAvailable || IsFreeRessurectionsAvailable || IsFreeResurrectionTimeAvailable;
            // Unlike IsNonPaidResurrectionAvailable_, this also counts the VIP daily revive.
            return res || VIPFunctionManager.Instance.DayResurrection;
        }
    }

    public bool IsNonPaidResurrectionAvailable_
    {
        get
        {
            return FirstFlowRessurectionAvailable || IsFreeRessurectionsAvailable || IsFreeResurrectionTimeAvailable;
        }
    }


    private bool IsFreeResurrectionTimeAvailable
    {
        get
        {
            return false;
        }
    }

    private bool IsFreeRessurectionsAvailable
    {
        get
        {
            // True whenever any entry, Free or Paid, waits in the queue.
            return GetAllRessurections().Length > 0;
        }
    }

    public int[] ResurrectionCosts
    {
        get
        {
            return SwrveCustomResourceManager.GetTList<int>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, RESURRECTION_PRICES, new List<int>(resurrectionCosts)).ToArray();
        }
    }

    public uint DefaultFreeResurrectionsAmount
    {
        get {
            return (uint)SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, FREE_RESURRECTS_AMOUNT, defaultFreeResurrectionsAmount);
        }
    }

    public float FreeResurrectionTime
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, ONE_FREE_RESURRECTION_TIME, freeResurrectionTime);
        }
    }

    public bool FirstFlowRessurectionAvailable
    {
        get
        {
            return FirstLaunchSpawner.IsChunksShouldBeSpawned && currentFirstFlowResurrectionsCount > 0;
        }
    }

    public bool FirstFlowSaveMeDisable
    {
        get
        {
            // && binds tighter than ||. This is true during first-launch spawning with no
            // first-flow revives left, or outside it while the launch state is still before
            // TimeToRun.
            return FirstLaunchSpawner.IsChunksShouldBeSpawned && !FirstFlowRessurectionAvailable || !FirstLaunchSpawner.IsChunksShouldBeSpawned && Profile.Instance.FirstLaunchState < FirstLaunchStates.TimeToRun;
        }
    }

    private int CurrentUseCostsIndex
    {
        get { return resurrectionRunData.currentUseCostsIndex; }
        set { resurrectionRunData.currentUseCostsIndex = value; }
    }

    public int CurrentFirstFlowResurrectionsCount
    {
        get
        {
            return currentFirstFlowResurrectionsCount;
        }
    }

    private uint UsedRessurectionCount
    {
        get
        {
            return resurrectionRunData.usedRessurectionCount;
        }
        set
        {
            resurrectionRunData.usedRessurectionCount = value;
        }
    }

    private bool IsFreeRessurectionUsed
    {
        get
        {
            return resurrectionRunData.isFreeRessurectionUsed;
        }
        set
        {
            resurrectionRunData.isFreeRessurectionUsed = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        reviveQueue = new List<ReviveType>();
    }

    void OnEnable()
    {
        // The first-flow revive count is reloaded at every run init.
        Actor.InitRunEvent += FirstFlow;
    }

    void OnDisable()
    {
        Actor.InitRunEvent -= FirstFlow;
    }

    public ReviveType Resurrect(bool usedMinibank, bool usedVipBuffer = false)
    {
        int cost = CurrentUseCostPriceTier.CurrencyAmoount;

        // A first-flow revive sorts to the front of the queue, so it is the one popped below.
        if (FirstFlowRessurectionAvailable)
        {
            AddRessurectionAmount(1, ReviveType.Free);
            currentFirstFlowResurrectionsCount--;
        }
        else
        {
            if (IsFreeResurrectionTimeAvailable)
            {
                AddRessurectionAmount(1, ReviveType.Free);
                IsFreeRessurectionUsed = true;
            }

            // A gem charge happens only when the queue is empty; otherwise an existing entry is
            // used.
            if (!IsFreeRessurectionsAvailable)
            {
                UseGems(usedMinibank, usedVipBuffer);
            }
        }

        // With an empty queue this would return Free, but the branches above add an entry first.
        ReviveType type = RemoveCurrentRessurection();
        
        // Counted for every revive, free or paid.
        ++UsedRessurectionCount;

        SingletonMonoBehaviour<Actor>.Instance.Resurrect(type == ReviveType.Paid ? AbilityType.GEMS_USED : AbilityType.NONE);

        SingletonMonoBehaviour<FullScreenFXManager>.Instance.PlayRainbowFx();
        SingletonMonoBehaviour<GameLayerController>.Instance.Resurrect();

        OnResurrectEvent(type);

        return type;
    }

    public void ResetParams()
    {
        // A fresh ResurrectionRunData resets the cost index, the used count and the free-use flag.
        resurrectionRunData = new ResurrectionRunData();
        ResetResurrectionsAmount();
    }

    private void UseGems(bool usedMinibank, bool usedVipBuffer = false)
    {

        // A VIP buffer revive does not raise the cost of later revives.
        if (!usedVipBuffer) { 
            CurrentUseCostsIndex += 1;

        }
        AddRessurectionAmount(1, ReviveType.Paid);
    }

    private void OnResurrectEvent(ReviveType rType)
    {
        if (ResurrectEventWithParam != null)
        {
            ResurrectEventWithParam(rType);
        }
        if (ResurrectEvent != null)
        {
            ResurrectEvent();
        }
    }

    private void FirstFlow()
    {
        currentFirstFlowResurrectionsCount = SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, FIRST_FLOW_RESURRECTIONS_COUNT, firstFlowResurrectionsCount);
    }

    private ReviveType[] GetAllRessurections()
    {
        return reviveQueue.ToArray();
    }

    private void ClearAllRessurections()
    {
        reviveQueue.Clear();
    }

    private void AddRessurectionAmount(int amount, ReviveType type)
    {
        // Zero or negative amounts are ignored; positive ones go to the uint overload.
        if (amount > 0)
        {
            AddRessurectionAmount((uint)amount, type);
        }
    }

    private void AddRessurectionAmount(uint amount, ReviveType type)
    {
        for (int c = 0; c < amount; c++)
        {
            reviveQueue.Add(type);
        }

        // Subtracting the enum values orders Free (0) before Paid (1), so free revives are used
        // first.
        reviveQueue.Sort((ReviveType a, ReviveType b)=>(a - b));
    }

    private ReviveType RemoveCurrentRessurection()
    {
        ReviveType retVal = ReviveType.Free;

        if (reviveQueue.Count > 0)
        {
            retVal = reviveQueue[0];

            reviveQueue.RemoveAt(0);
        }

        return retVal;
    }

    public int GiftPopupTimes
    {
        get
        {
            return m_giftPopupTimes;
        }

        set
        {
            m_giftPopupTimes = value;
        }
    }

    private void ResetResurrectionsAmount()
    {
        ClearAllRessurections();
        AddRessurectionAmount(DefaultFreeResurrectionsAmount, ReviveType.Free);
        // Outfit revives are queued as Paid, so the actor is told gems were used when one is
        // popped.
        if (OutfitViewController.Instance.CurrentOutfit.ResurrectionsAmount > 0)
        {
            AddRessurectionAmount(OutfitViewController.Instance.CurrentOutfit.ResurrectionsAmount, ReviveType.Paid);
        }
        GiftPopupTimes = 0;
    }
}
