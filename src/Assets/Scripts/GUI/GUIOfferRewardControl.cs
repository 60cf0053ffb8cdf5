/*
 * Plays the reward reveal that follows an offer purchase, then applies the reward and destroys
 * itself. ShowResultScreenReward starts three coroutines at once: effects, the camera and model
 * reveal, and an auto-skip timer. Skipping, by the timer or by a touch once skipping is allowed,
 * runs the hide sequence. For currency and energy rewards, that sequence shows a counter, calls
 * Reward.Apply and lets the Profile or EnergyManager change events animate the counter to the new
 * total. The instantiated reward camera is the anchor for the model, coins and Animator lookups,
 * so it must exist before ShowReward, CollectCoins or ApplyReverseScaleAnimation run.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class GUIOfferRewardControl : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Selects which resource the counter shows; None means the reward is applied with no counter.
    /// </summary>
    private enum OfferCounterType
    {
        None,
        Coins,
        Gems,
        Energy
    }

    private const float HIDE_SCENE_DELAY = 1.0f;
    private const float APPLY_REWARD_DELAY = 0.5f;
    private const float SHOW_REWARD_DELAY = 0.2f;
    private const float BACKGROUND_HIDE_DELAY = 0.2f;
    private const float DESTROY_DELAY = 0.6f;
    private const float ROTATION_SHIFT_DELAY = 0.4f;
    private const float COINS_COLLECT_DELAY = 0.1f;
    private const float APPLY_CURRENCY_REWARD_DELAY = 0.3f;
    private const float HIDE_CURRENCY_REWARD_DELAY = 0.4f;
    private const float HIDE_COUNTER_DELAY = 0.5f;

    /// <summary>
    /// Offset subtracted from a coin count to index into coinsPrefab in
    /// GetTransformPrefabByCoinsToSpawn.
    /// </summary>
    private const int MIN_REWARD_COINS_COUNT = 8;
    private const int MAX_REWARD_COINS_COUNT = 20;

    private const int MIN_COINS_COUNT = 50;
    private const int MAX_COINS_COUNT = 1000;

    private const float COIN_MAX_START_Z_ROTATION = 10f;
    private const float COIN_SHOW_HIDE_MAX_DELAY = 0.5f;


    private const string EFFECTS_PATH = "OfferReward_EFFECTS";
    private const string OFFER_REWARD_COIN_PATH = "GUIOfferRewardCoins";


    [SerializeField]
    private GUICameraCell rewardCell;
    [SerializeField]
    private GameObject cameraPrefab;
    [SerializeField]
    private GameObject cameraCoinsPrefab;

    [SerializeField]
    private TweenColor backgroundTweenColor;
    [SerializeField]
    private GameObject effectParent;

    [SerializeField]
    private TweenPosition counterTween;
    [SerializeField]
    private GUILayouter rootLayouter;
    [SerializeField]
    private GUILayoutCell counterCell;
    [SerializeField]
    private GUIDynamicCounter counter;
    [SerializeField]
    private TweenScale counterBounce;
    [SerializeField]
    private tk2dSprite counterSprite;
    [SerializeField]
    private Transform counterCamera;

    [SerializeField]
    private List<DailyRewardConfig> rewardsConfig;
    [SerializeField]
    private GameObject[] coinsPrefab;

    /// <summary>
    /// Seconds after ShowResultScreenReward before a coins reward is skipped automatically.
    /// </summary>
    [SerializeField]
    private float collectCoinsDelay = 1f;

    /// <summary>
    /// Seconds after ShowResultScreenReward before a non-coin reward is skipped automatically.
    /// </summary>
    [SerializeField]
    private float giftCollectDelay = 2f;

    /// <summary>
    /// Set only by CreateEffects, which runs only for non-coin rewards, so these two are used only
    /// on that path.
    /// </summary>
    private EffectControl rewardEffectControl;

    private GUITransparencyAndStarSizeControl rewardEndGuiControl;

    private bool isRewardSkipped;



    /// <summary>
    /// Animator trigger hashes, computed once, for the reward model's scale-in and scale-out
    /// states.
    /// </summary>
    private readonly int StartScaleHash = Animator.StringToHash("StartScale");
    private readonly int StartFastScaleHash = Animator.StringToHash("StartFastScale");
    private readonly int StartFastScaleReverse = Animator.StringToHash("StartFastScaleReverse");
    private readonly int StartScaleNodeUnlockHash = Animator.StringToHash("StartScaleNodeUnlock");

    #endregion

    #region Properties

    private GameObject RewardCameraObject
    {
        get;
        set;
    }

    private bool IsRewardMayBeSkipped
    {
        get;
        set;
    }

    private OfferReward Reward
    {
        get;
        set;
    }

    private List<DailyRewardConfig> RewardsConfig
    {
        get
        {
            return rewardsConfig;
        }
    }

    /// <summary>
    /// Starts the hide sequence only on a false-to-true change, so the auto-skip timer and a touch
    /// can both set it without hiding twice.
    /// </summary>
    private bool IsRewardSkipped
    {
        get
        {
            return isRewardSkipped;
        }
        set
        {
            if (isRewardSkipped != value)
            {
                isRewardSkipped = value;
                if (value)
                {
                    HideOfferReward();
                }
            }
        }
    }

    private bool IsCurrentRewardCurrency
    {
        get
        {
            return Reward != null && Reward is OfferRewardCurrency;
        }
    }

    private bool IsCurrentRewardEnergy
    {
        get
        {
            var booster = Reward as OfferRewardBooster;
            return booster != null && booster.BoosterType == BoosterType.Energy;
        }
    }

    /// <summary>
    /// Currency rewards map to Coins or Gems, energy boosters to Energy, and every other reward to
    /// None.
    /// </summary>
    private OfferCounterType OfferCounterTypeByCurrentReward
    {
        get
        {
            OfferCounterType counterType = OfferCounterType.None;

            var currencyReward = Reward as OfferRewardCurrency;
            if (currencyReward != null)
            {
                counterType = (currencyReward.CurrencyType == InGameCurrencyType.Coins) ? OfferCounterType.Coins : OfferCounterType.Gems;
            }
            else
            {
                var energyReward = Reward as OfferRewardBooster;
                if (energyReward != null && energyReward.BoosterType == BoosterType.Energy)
                {
                    counterType = OfferCounterType.Energy;
                }
            }

            return counterType;
        }
    }

    private bool IsRewardCoins
    {
        get
        {
            var isCoin = false;
            if (IsCurrentRewardCurrency)
            {
                isCoin = (Reward as OfferRewardCurrency).CurrencyType == InGameCurrencyType.Coins;
            }
            return isCoin;
        }
    }

    private float CoinSpawnPositionY
    {
        get { return -1.2f; }
    }

    private GameObject[] CoinsPrefab
    {
        get { return coinsPrefab; }
    }

    #endregion

    #region Factory methods

    #endregion

    #region Events

    #endregion

    #region Public methods

    #endregion

    #region Protected methods

    #endregion

    #region Private methods

    /// <summary>
    /// Once skipping is allowed, any touch that is neither ended nor cancelled skips the reward.
    /// With the field defaults, a coins reward auto-skips at 1 s, before touch skipping opens at
    /// 1.7 s (0.2 s show delay plus 1.5 s).
    /// </summary>
    private void Update()
    {
        if (IsRewardMayBeSkipped && !IsRewardSkipped)
        {
            int touchCount = 0;
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    touchCount++;
                }
            }

            if (touchCount > 0)
            {
                IsRewardSkipped = true;
            }
        }
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable so the static events keep no reference to a
    /// destroyed instance.
    /// </summary>
    private void OnEnable()
    {
        Profile.OnCoinsChanged += Handler_Profile_OnCoinsChanged;
        Profile.OnGemsChanged += Handler_Profile_OnGemsChanged;
        EnergyManager.OnEnergyAmountWasAdded += Handler_EnergyManager_OnEnergyAmountWasAdded;
    }

    private void OnDisable()
    {
        Profile.OnCoinsChanged -= Handler_Profile_OnCoinsChanged;
        Profile.OnGemsChanged -= Handler_Profile_OnGemsChanged;
        EnergyManager.OnEnergyAmountWasAdded -= Handler_EnergyManager_OnEnergyAmountWasAdded;
    }

    private void Start()
    {

    }

    /// <summary>
    /// Entry point; the reward must be set before the coroutines start, because each one reads
    /// Reward on its first step.
    /// </summary>
    public void ShowResultScreenReward(OfferReward reward)
    {
        Reward = reward;

        StartCoroutine(StartRewardEffects());
        StartCoroutine(StartRewardAnimation());
        StartCoroutine(StartAutoSkip());
    }

    /// <summary>
    /// Fired when Reward.Apply changes the profile, so the counter animates from the value
    /// ShowCounter displayed to the new total.
    /// </summary>
    private void Handler_Profile_OnCoinsChanged()
    {
        UpdateCounterAfterApply(OfferCounterType.Coins);
    }

    private void Handler_Profile_OnGemsChanged()
    {
        UpdateCounterAfterApply(OfferCounterType.Gems);
    }

    private void Handler_EnergyManager_OnEnergyAmountWasAdded()
    {
        UpdateCounterAfterApply(OfferCounterType.Energy);
    }

    private void HideOfferReward()
    {
        StartCoroutine(StartHideOfferReward());
    }

    /// <summary>
    /// Coins trace: show counter, wait 0.1 s, collect coins, wait 0.3 s, Apply, wait 0.4 s, reset
    /// bounce, start destroy, wait 0.2 s, fade background, wait 0.5 s, hide counter. Rewards with
    /// no counter are applied at once.
    /// </summary>
    private IEnumerator StartHideOfferReward()
    {
        if (OfferCounterTypeByCurrentReward != OfferCounterType.None)
        {
            ShowCounter();

            if (IsRewardCoins)
            {
                yield return new WaitForSeconds(COINS_COLLECT_DELAY);
                CollectCoins();
            }

            yield return new WaitForSeconds(APPLY_CURRENCY_REWARD_DELAY);

            Reward.Apply();

            yield return new WaitForSeconds(HIDE_CURRENCY_REWARD_DELAY);
        }
        else
        {
            Reward.Apply();
        }

        counterBounce.enabled = false;
        counterBounce.SetEndStateImmediately();

        // Coins have no model Animator or effect object, so only gift rewards reverse-scale the
        // model and close the effects.
        if (!IsRewardCoins)
        {
            ApplyReverseScaleAnimation();
            rewardEffectControl.Stop();
            rewardEndGuiControl.Hide();
        }

        StartCoroutine(DestroyOfferReward());

        yield return new WaitForSeconds(BACKGROUND_HIDE_DELAY);
        backgroundTweenColor.SetBeginState();

        yield return new WaitForSeconds(HIDE_COUNTER_DELAY);
        HideCounter();
    }

    /// <summary>
    /// The wait of 1.1 s plus the counter tween's duration outlasts the 0.7 s of hide delays that
    /// follow this call plus the counter's slide-out. For example, a 0.3 s tween gives 1.4 s,
    /// leaving 0.4 s of margin.
    /// </summary>
    private IEnumerator DestroyOfferReward()
    {
        yield return new WaitForSeconds(1.1f + counterTween.duration);
        Reset();
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The coins object was parented to the render camera's parent in ShowReward, so the search
    /// starts there.
    /// </summary>
    private void CollectCoins()
    {
        if (IsRewardCoins)
        {
            var resultScreenCoins = rewardCell.RenderCamera.transform.parent.GetComponentInChildren<GUIResultScreenCoinsGift>();
            if (resultScreenCoins != null)
            {
                resultScreenCoins.HideCoins();
            }
        }
    }

    private void ApplyReverseScaleAnimation()
    {
        // Finds the Animator of the model that ShowReward placed under the render camera.
        var anim = rewardCell.RenderCamera.GetComponentInChildren<Animator>();
        if (anim != null)
        {
            anim.SetTrigger(StartFastScaleReverse);
        }
    }

    private IEnumerator StartAutoSkip()
    {
        yield return new WaitForSeconds(IsRewardCoins ? collectCoinsDelay : giftCollectDelay);
        IsRewardSkipped = true;
    }

    /// <summary>
    /// Coins rewards create no effect object, so rewardEndGuiControl and rewardEffectControl stay
    /// unset for them.
    /// </summary>
    private IEnumerator StartRewardEffects()
    {
        if (Reward != null && !IsRewardCoins)
        {
            CreateEffects();

            yield return new WaitForSeconds(SHOW_REWARD_DELAY);

            rewardEndGuiControl.Show();
            rewardEffectControl.Stop();
        }
    }

    /// <summary>
    /// Fades the background in, waits 0.2 s, spawns the camera prefab that matches the reward kind,
    /// shows the reward and allows skipping 1.5 s later. With a null reward it goes straight to
    /// destruction.
    /// </summary>
    private IEnumerator StartRewardAnimation()
    {
        if (Reward != null)
        {
            backgroundTweenColor.SetBeginStateImmediately();
            backgroundTweenColor.SetEndState();

            yield return new WaitForSeconds(SHOW_REWARD_DELAY);

            GameObject prefab = IsRewardCoins ? cameraCoinsPrefab : cameraPrefab;
            RewardCameraObject = Instantiate(prefab) as GameObject;

            // Must precede ShowReward, which parents the model or coins relative to this camera.
            rewardCell.RenderCamera = RewardCameraObject.GetComponentInChildren<Camera>();
            // Parented under this object so it moves with the popup; Reset still destroys it
            // explicitly before this object is destroyed.
            RewardCameraObject.transform.parent = transform;

            ShowReward();

            yield return new WaitForSeconds(1.5f);

            IsRewardMayBeSkipped = true;
        }
        else
        {
            StartCoroutine(DestroyOfferReward());
        }
    }

    private void ShowCounter()
    {
        if (OfferCounterTypeByCurrentReward != OfferCounterType.None)
        {
            UpdateCounter();
            counterTween.SetEndState();
        }
    }

    private void HideCounter()
    {
        counterTween.SetBeginState();
    }

    /// <summary>
    /// Sets the icon and current value, then sizes the layout cell to the label's mesh width plus
    /// four default offsets and reflows the root layout.
    /// </summary>
    private void UpdateCounter()
    {
        if (OfferCounterTypeByCurrentReward != OfferCounterType.None)
        {
            counterSprite.SetSprite(CounterIconByReward(OfferCounterTypeByCurrentReward));
            counter.SetValue(CurrencyValue(OfferCounterTypeByCurrentReward), true);
            counterCell.SizeValue = counter.CounterLabel.CurrentMeshBounds.size.x + 4 * GUILayouter.DEFAULT_OFFSET;

            rootLayouter.UpdateLayout();
        }
    }

    /// <summary>
    /// Runs for whichever counter type raised the event, even if it differs from the current
    /// reward's type.
    /// </summary>
    private void UpdateCounterAfterApply(OfferCounterType counterType)
    {
        counter.SetValue(CurrencyValue(counterType), false);
        counterBounce.SetEndState();
    }

    /// <summary>
    /// Returns 0 for None, since no case matches.
    /// </summary>
    private float CurrencyValue(OfferCounterType counterType)
    {
        var currency = 0f;

        switch (counterType)
        {
            case OfferCounterType.Coins:
                currency = Profile.Instance.Coins;
                break;
            case OfferCounterType.Gems:
                currency = Profile.Instance.Gems;
                break;
            case OfferCounterType.Energy:
                currency = SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount;
                break;
        }

        return currency;
    }

    /// <summary>
    /// Falls back to the coins icon for None.
    /// </summary>
    private string CounterIconByReward(OfferCounterType counterType)
    {
        var icon = "coins_store";

        switch (counterType)
        {
            case OfferCounterType.Coins:
                icon = "coins_store";
                break;
            case OfferCounterType.Gems:
                icon = "gems_store";
                break;
            case OfferCounterType.Energy:
                icon = "batteries_store";
                break;
        }

        return icon;
    }

    /// <summary>
    /// Any reward that matches no case, including unknown booster or currency types, maps to
    /// AmmoBooster.
    /// </summary>
    private DailyRewardType DailyRewardTypeByOfferType
    {
        get
        {
            var type = DailyRewardType.AmmoBooster;

            var reward = Reward;

            if (reward is OfferRewardBooster)
            {
                var booster = reward as OfferRewardBooster;

                switch (booster.BoosterType)
                {
                    case BoosterType.AmmoBonus:
                        type = DailyRewardType.AmmoBooster;
                        break;
                    case BoosterType.BonusMultiplier:
                        type = DailyRewardType.MultiplierBooster;
                        break;
                    case BoosterType.Headstart:
                        type = DailyRewardType.HeadstartBooster;
                        break;
                    case BoosterType.Energy:
                        type = DailyRewardType.EnergyBooster;
                        break;
                }
            }
            else if (reward is OfferRewardCurrency)
            {
                var currency = reward as OfferRewardCurrency;

                switch (currency.CurrencyType)
                {
                    case InGameCurrencyType.Gems:
                        type = DailyRewardType.Gems;
                        break;
                    case InGameCurrencyType.Coins:
                        type = DailyRewardType.Coins;
                        break;
                }
            }

            return type;
        }
    }

    /// <summary>
    /// Maps a coin count to a prefab index by subtracting the minimum and clamping. With 5 prefabs,
    /// 10 coins gives 10 − 8 = 2, 3 coins clamps to 0, and 30 coins clamps to 4.
    /// </summary>
    private GameObject GetTransformPrefabByCoinsToSpawn(int coinsCount)
    {
        if (CoinsPrefab.Length == 0)
        {
            CustomDebug.LogError("GUIOfferRewardControl error: CoinsPrefab.Length == 0!");
        }

        int delta = MIN_REWARD_COINS_COUNT;

        int countIndex = coinsCount - delta;
        countIndex = Mathf.Clamp(countIndex, 0, CoinsPrefab.Length - 1);

        return CoinsPrefab[countIndex];
    }

    private void ShowReward()
    {
        if (IsRewardCoins)
        {
            // Coins reward: a random coins prefab is cloned from the pool and given a random yaw
            // around Y.
            var coinsGO = ObjectPoolHelper.Clone(coinsPrefab.RandomObject());
            coinsGO.transform.parent = rewardCell.RenderCamera.transform.parent;

            coinsGO.transform.localRotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f) , 0f);

            SoundsManager.Play("ResultScreenCoinsAppear");
        }
        else
        {
            // Gift reward: the model is placed under the render camera using the position,
            // rotation, scale and field of view from its config entry.
            var currentConfig = GetRewardConfigForType(DailyRewardTypeByOfferType);

            GameObject model3d = Instantiate(currentConfig.model3D) as GameObject;
            Transform model3dTransform = model3d.transform;
            model3dTransform.parent = rewardCell.RenderCamera.transform;
            model3dTransform.localPosition = currentConfig.popupPosition;
            model3dTransform.localRotation = Quaternion.Euler(currentConfig.popupRotation);
            model3dTransform.localScale = currentConfig.popupScale;

            rewardCell.RenderCamera.fieldOfView = currentConfig.modelRenderCameraFov;

            var animator = rewardCell.RenderCamera.GetComponentInChildren<Animator>();

            if (animator != null)
            {
                // Clears every scale trigger before setting the fast scale-in, so a trigger still
                // queued from an earlier reveal cannot fire a different state.
                animator.ResetTrigger(StartScaleNodeUnlockHash);
                animator.ResetTrigger(StartScaleHash);
                animator.ResetTrigger(StartFastScaleHash);
                animator.ResetTrigger(StartFastScaleReverse);
                animator.SetTrigger(StartFastScaleHash);
                SoundsManager.Play("ResultScreenGiftAppear");
            }
        }
    }

    private void PlayRotationAnimation(Animation rotAnimation)
    {
        StartCoroutine(StartRotationAnimation(rotAnimation));
    }

    /// <summary>
    /// A random start offset of 0 to 0.4 s, so several rotation animations started together do not
    /// move in step.
    /// </summary>
    private IEnumerator StartRotationAnimation(Animation rotAnimation)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, ROTATION_SHIFT_DELAY));
        rotAnimation.Play();
    }

    /// <summary>
    /// Uses the first entry whose type matches, falling back to the list's first entry when none
    /// does.
    /// </summary>
    private DailyRewardConfig GetRewardConfigForType(DailyRewardType type)
    {
        DailyRewardConfig config = RewardsConfig.Find(x => x.type == type);

        if (config != null)
        {
            return config;
        }

        return RewardsConfig[0];
    }

    private void Reset()
    {
        if (RewardCameraObject != null)
        {
            GameObject.Destroy(RewardCameraObject);
        }
    }

    /// <summary>
    /// Loads the effect prefab from Resources, places it at the effect parent's origin at unit
    /// scale, and caches the two components that the show and hide steps drive.
    /// </summary>
    private void CreateEffects()
    {
        var effect = Resources.Load(EFFECTS_PATH, typeof(GameObject)) as GameObject;
        
        GameObject go = Instantiate(effect) as GameObject;
        Transform goTransform = go.transform;
        goTransform.parent = effectParent.transform;
        goTransform.localPosition = Vector3.zero;
        goTransform.localScale = Vector3.one;

        rewardEndGuiControl = go.GetComponentInChildren<GUITransparencyAndStarSizeControl>();
        rewardEffectControl = go.GetComponentInChildren<EffectControl>();
    }

    #endregion

    #region Inner and Anonymous classes
    #endregion
}
