/*
 * Drives the gift-reward popup: the gift appears, explodes on a click or after a timeout, shows a
 * 3D reward model with a sized caption, then applies the reward and raises CloseEvent.
 * IniteGiftReward starts the sequence, and timed coroutines chain the appear effect, the gift
 * animation, the explosion effect and the explosion animation. IsGiftSkipped is the switch that
 * moves the popup from the appear phase to the explosion phase. The reward comes from bonusReward
 * when set, otherwise from the offer manager's gift offer, and its type picks the config, the
 * camera and the apply path. OnEnable resets the visuals; OnDisable destroys cameras and clears
 * bonusReward.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = System.Object;

public class GUIOfferGiftRewardControl : MonoBehaviour
{
	private const float SHOW_TEXT_DELAY = 0.25f;		// Значение задержки показа текста
	private const float SKIP_PERMISSION_DELAY = 0.7f;	// Значение задержки разрешения на скип
	private const float AUTO_SKIP_DELAY = 4.65f;   // Задержка на автоматическое съедание подарка
	private const float GUI_TOP_CAMERA_DEPTH = 130f;	// Глубина 3D камеры
	private const float FIGT_CAMERA_DEPTH = 128f;	// Глубина 3D камеры
	private const string GUI_TOP_CAMERA_NAME = "GuiTopCamera";
	private const string GUI_TOP_CAMERA_LAYER_NAME = "GiftGUITop";

	private const string FX_GIFT_APPEAR_PATH = "FX_Gift_Appear";
	private const string FX_GIFT_EXPLOSION_PATH = "FX_Gift_Explosion";

	/// <summary>
	/// Trigger hashes for the gift animator are computed once per instance, so SetTrigger does not
	/// hash the strings on each call.
	/// </summary>
	private readonly int GiftAppear = Animator.StringToHash("GiftAppear");
	private readonly int GiftExplosion = Animator.StringToHash("GiftExplosion");

	/// <summary>
	/// Triggers on the reward model's animator; ShowReward resets all three before it fires the
	/// fast one.
	/// </summary>
	public readonly int StartScaleHash = Animator.StringToHash("StartScale");
	public readonly int StartFastScaleHash = Animator.StringToHash("StartFastScale");
	public readonly int StartScaleNodeUnlockHash = Animator.StringToHash("StartScaleNodeUnlock");

	[SerializeField] private UIScreenIDEnum screenID;
	[SerializeField] private Animator giftAnimator;					// Аниматор подарка
	[SerializeField] private GameObject giftGameObject;				// Модель не взорванного подарка
	[SerializeField] private GameObject giftBumpedGameObject;		// Модель взорванного подарка
    [SerializeField] private GUICameraCell rewardCell;
    [SerializeField] private GameObject cameraPrefab;
    [SerializeField] private GameObject cameraHeroes;
	[SerializeField] private Camera giftCamera;						// Камера для подарка
	[SerializeField] private Camera giftTopCamera;					// Камера для подарка	
	[SerializeField] private UnityEngine.UI.Text rewardText;		// Текст с ревардом
	[SerializeField] private float SHOW_REWARD_DELAY = 0.2f;		// Задержка перед выводом ревардами
	[SerializeField] private float BUMPED_ACTIVE_DELAY = 0.167f;	// Задержка на активацию подарка со взорвавшимися головоломками
	[SerializeField] private GUILayouter rootLayouter;				// Рутовый лейартер всего popup'а  
	[SerializeField] private UITweenScale textTween;				// Твин для анимации текста
	[SerializeField] private GameObject giftCell;					// Клетка с камерой, которая всплывает после взрыва
	[SerializeField] private EffectControl rewardEffectControl;		// Эффект на ревард
	[SerializeField] private List<DailyRewardConfig> rewardsConfig;	// Конфигурация наград
    [SerializeField] private TweenColor backgroundTween;            // tween for background texture
	[SerializeField] private float giftAppearEffectDelay;			// Задержка запуска эффекта появления подарка
	[SerializeField] private float giftAppearAninmationDelay;		// Задержка запуска анимации появления подарка
    [SerializeField] private float hideSceneDelay = 50f;			// Задержка перехода в сцену учебника, аля оверлей при получении прайза
	[SerializeField] private float giftExplosionEffectDelay;		// Задержка запуска эффекта взрыва подарка

	private EffectControl giftAppearEffectControl;					// Стартовый эффект
	private EffectControl giftExplosionEffectControl;				// Эффект взрыва подарка

	public Action CloseEvent;                                       // close event


    /// <summary>
    /// Lazily instantiates the appear effect under giftCell. Unity's equality check treats a
    /// destroyed object as null, so an effect destroyed by ResetControl is rebuilt on its next use.
    /// </summary>
    private EffectControl GiftAppearEffectControl
	{
		get
		{
			if (giftAppearEffectControl == null)
			{
				giftAppearEffectControl = CreateEffectControl(FX_GIFT_APPEAR_PATH, giftCell);
			}

			return giftAppearEffectControl;
		}
	}

	private EffectControl GiftExplosionEffectControl
	{
		get
		{
			if (giftExplosionEffectControl == null)
			{
				giftExplosionEffectControl = CreateEffectControl(FX_GIFT_EXPLOSION_PATH, giftCell);
			}

			return giftExplosionEffectControl;
		}
	}

	private List<DailyRewardConfig> RewardsConfig
	{
		get
		{
			return rewardsConfig;
		}
	}

	private Animator GiftAnimator
	{
		get
		{
			return giftAnimator;
		}
	}

	private GameObject GuiTopCameraObject { get; set; }

	private GameObject RewardCameraObject { get; set; }

	private bool IsGiftMayBeSkipped { get; set; }

	private bool isGiftSkipped;
	/// <summary>
	/// Only the change from false to true calls ExplodeGift, so a click and the timeout that both
	/// set true explode the gift once. Setting false, as ResetControl does, triggers nothing.
	/// </summary>
	private bool IsGiftSkipped
	{
		get
		{
			return isGiftSkipped;
		}
		set
		{
			if (isGiftSkipped != value)
			{
				isGiftSkipped = value;

				if (isGiftSkipped)
				{
					ExplodeGift();				
				}
			}
		}
	}

    /// <summary>
    /// A non-null bonusReward takes precedence over the offer manager's current gift reward, and it
    /// drives the caption, the model type and the apply path.
    /// </summary>
    private OfferReward UICurrentReward
    {
        get
        {
            return bonusReward == null
                   ? SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.CurrentReward
                   : bonusReward;
        }
    }

    /// <summary>
    /// Must be set before IniteGiftReward to affect a showing; DestroyCameras clears it, so it
    /// lasts one showing.
    /// </summary>
    public OfferReward bonusReward { get; set; }

    /// <summary>
    /// Each enable starts clean: effects are destroyed, flags are cleared, and the gift objects and
    /// cameras are hidden.
    /// </summary>
    private void OnEnable()
    {
        ResetControl();
    }
    
    private void OnDisable()
    {
        DestroyCameras();
    }

    /// <summary>
    /// Entry point for a showing. The background jumps straight to its end state, and the caption
    /// starts at zero scale until the text tween plays after the explosion.
    /// </summary>
    public void IniteGiftReward()
    {
        ShowGift();
        ShowBackground();

        textTween.transform.localScale = Vector3.zero;
    }

    private void Update()
    {
        // A click counts only after the skip window opens and before the gift has exploded.
        if (IsGiftMayBeSkipped && !IsGiftSkipped && Input.GetMouseButtonDown(0))
        {
            IsGiftSkipped = true;
        }
    }

    private void ShowFinish()
	{
		ResetControl();		
		DestroyCameras();
		StartAnimation();
	}

    private void ShowGift()
	{
		StartAnimation();
	}

    private void ShowBackground()
    {
        backgroundTween.SetEndStateImmediately();
    }

    private void HideBackground()
    {
        backgroundTween.SetBeginStateImmediately();      
    }

	/// <summary>
	/// The appear effect and the gift animation run as separate coroutines, each with its own
	/// configured delay.
	/// </summary>
	private void StartAnimation()
	{
		ResetControl();

		StartCoroutine(StartAppearEffect());
		StartCoroutine(StartGiftAnimation());
	}

	private IEnumerator StartAppearEffect()
	{
		yield return new WaitForSeconds(giftAppearEffectDelay);

		SoundsManager.Play("PrizeAppear");

		GiftAppearEffectControl.Play();
	}

	/// <summary>
	/// Timeline with an appear delay d: at d the caption is filled and the cameras and gift are
	/// shown; at d+0.7 clicks may skip; at d+5.35 the gift explodes on its own if it has not
	/// already.
	/// </summary>
	private IEnumerator StartGiftAnimation()
	{
		yield return new WaitForSeconds(giftAppearAninmationDelay);

		UpdateText();

		giftCamera.gameObject.SetActive(true);
		giftTopCamera.gameObject.SetActive(true);

		// Uses the same depth of 130 as the reward render camera created after the explosion.
		giftTopCamera.depth = GUI_TOP_CAMERA_DEPTH;

		giftGameObject.SetActive(true);

		GiftAnimator.SetTrigger(GiftAppear);

		yield return new WaitForSeconds(SKIP_PERMISSION_DELAY);

		IsGiftMayBeSkipped = true;

		yield return new WaitForSeconds(AUTO_SKIP_DELAY);
        
        IsGiftSkipped = true;
    }

	private void ExplodeGift()
	{
		StartCoroutine(StartExplosionEffect());
		StartCoroutine(StartExplosionAnimation());
	}

	private IEnumerator StartExplosionEffect()
	{
		yield return new WaitForSeconds(giftExplosionEffectDelay);

		SoundsManager.Play("PrizeExplosion");
		SoundsManager.Play("PrizeExplosionAdd");

		GiftExplosionEffectControl.Play();
	}

    private GameObject CurrentCameraPrefab
    {
        get
        {
            if(DailyRewardTypeByOfferType == DailyRewardType.Heroes_RamBo)
            {
                return cameraHeroes;
            }

            return cameraPrefab;
        }
    }

	/// <summary>
	/// After the trigger it waits BUMPED_ACTIVE_DELAY and swaps the intact model for the burst one.
	/// It waits SHOW_REWARD_DELAY, builds the reward camera and model and hides the burst model. It
	/// waits SHOW_TEXT_DELAY and plays the caption tween, then waits hideSceneDelay, applies the
	/// reward and closes.
	/// </summary>
	private IEnumerator StartExplosionAnimation()
	{
		GiftAnimator.SetTrigger(GiftExplosion);

		yield return new WaitForSeconds(BUMPED_ACTIVE_DELAY);

		giftGameObject.SetActive(false);
		giftBumpedGameObject.SetActive(true);

		yield return new WaitForSeconds(SHOW_REWARD_DELAY);

        // The hero reward is shown through HeroModelManager, so no render camera is made for it.
        // For other types the camera must exist before ShowReward, which parents the model under
        // it.
        if (DailyRewardTypeByOfferType != DailyRewardType.Heroes_RamBo)
        {
            RewardCameraObject = Instantiate(CurrentCameraPrefab);
            rewardCell.RenderCamera = RewardCameraObject.GetComponentInChildren<Camera>();
            rewardCell.RenderCamera.depth = GUI_TOP_CAMERA_DEPTH;
        }

		ShowReward();

		giftBumpedGameObject.SetActive(false);

		yield return new WaitForSeconds(SHOW_TEXT_DELAY);

		textTween.ResetToBeginning();
		textTween.PlayForward();

		yield return new WaitForSeconds(hideSceneDelay);

        // Without a bonus, the gift offer's reward is applied and logged; a bonus is applied
        // through the energy or hero branches below.
        if (bonusReward == null)
        {
            // apply prize
		    SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.CurrentReward.Apply();

		    // log
		    SingletonMonoBehaviour<OfferManager>.Instance.LogEvent(OfferEventType.Gift, true);
        }
        else
        {
            // apply energy prize
            if(DailyRewardTypeByOfferType == DailyRewardType.EnergyBooster)
            {
                bonusReward.Apply();
                Profile.Instance.HasFreeEnergys = true;
                LLParseManagerOURS.Instance.GetTheEnergyReward(bonusReward);
            } 
            // apply heroes rambon prize
            else if (DailyRewardTypeByOfferType == DailyRewardType.Heroes_RamBo)
            {
                var heroRambo = OutfitViewController.Instance.GetHeroOutfitByID(OutfitID.Rambo);
                // The outfit and gun are bought and selected only when not already owned, so a
                // repeated hero reward does not buy them again.
                if(!heroRambo.IsBought)
                {
                    heroRambo.HeroPurchased(null);
                    OutfitViewController.Instance.ChooseOutfit(OutfitID.Rambo);
                }

                var gun = SingletonMonoBehaviour<GunViewController>.Instance.GetShootingGunByID(GunID.Rambo);
                if(!gun.IsBought)
                {
                    gun.GunPurchased(null);
                    SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(GunID.Rambo);
                }

                HeroModelManager.Instance.HideHeroModel();

                // log
                LLParseManagerOURS.Instance.BuyBuddyMan();
            }
        }

		// Sounds are unmuted and CloseEvent is raised after whichever apply path ran.
		SingletonMonoBehaviour<MusicManager>.Instance.UnMuteSoundsByPrize();

        // call close event
        if (CloseEvent != null)
            CloseEvent();
    }

    private Gun GetGunById(GunID id)
    {
        var guns = SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns;
        Gun gun = null;

        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i].GunId == id)
            {
                gun = guns[i];
            }
        }

        return gun;
    }

	private void ShowReward()
	{
		var config = GetRewardConfigForType(DailyRewardTypeByOfferType);

        GameObject model = null;

        if(DailyRewardTypeByOfferType == DailyRewardType.Heroes_RamBo)
        {
            HeroModelManager.Instance.ShowHeroModel(OutfitID.Rambo, GunID.Rambo, HeroModelType.Gift);
        } 
        else
        {
            model = Instantiate(config.model3D);
        }
        
        // model stays null for the hero type, so placement runs only for models cloned from the
        // config.
        if (model != null)
		{			
			Transform modelTransform = model.transform;
            modelTransform.parent = rewardCell.RenderCamera.transform;
			modelTransform.localPosition = config.popupPosition;
			modelTransform.localRotation = Quaternion.Euler(config.popupRotation);
			modelTransform.localScale = config.popupScale;
            
            // Position, rotation, scale and field of view all come from the config for the reward
            // type, so each reward is framed on its own terms.
            rewardCell.RenderCamera.fieldOfView = config.modelRenderCameraFov;
			
			Animator modelAnimation = rewardCell.RenderCamera.GetComponentInChildren<Animator>();

			if (modelAnimation != null)
			{				
				// Clearing all three triggers first stops a trigger still set on the animator from
				// firing alongside StartFastScale.
				modelAnimation.ResetTrigger(StartScaleNodeUnlockHash);
				modelAnimation.ResetTrigger(StartScaleHash);
				modelAnimation.ResetTrigger(StartFastScaleHash);

				modelAnimation.SetTrigger(StartFastScaleHash);
			}

            Utils.SetLayer(model, rewardCell.RenderCamera.gameObject);
		}
	}

    /// <summary>
    /// Maps the current reward to a DailyRewardType. Booster rewards map by BoosterType and
    /// currency rewards by currency; any other reward class or unmatched value falls back to
    /// AmmoBooster. For example, an OfferRewardCurrency with Gems gives Gems.
    /// </summary>
    DailyRewardType DailyRewardTypeByOfferType
    {
        get
        {
            var type = DailyRewardType.AmmoBooster;

            var reward = UICurrentReward;
            if (reward is OfferRewardBooster)
            {
                var boosterReward = reward as OfferRewardBooster;
                
                switch (boosterReward.BoosterType)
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
                    case BoosterType.Heroes_RamBo:
                        type = DailyRewardType.Heroes_RamBo;
                        break;
                    case BoosterType.Gems:
                        type = DailyRewardType.Gems;
                        break;
                    case BoosterType.Coins:
                        type = DailyRewardType.Coins;
                        break;
                }
            }
            else if (reward is OfferRewardCurrency)
            {
                switch ((reward as OfferRewardCurrency).CurrencyType)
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

	private void UpdateText()
	{
        rewardText.text = UICurrentReward.GiftInfoText;

		var rectTransform = textTween.GetComponent<RectTransform>();
        // The box width is the measured text width plus 30 padding, and the height is fixed at 90.
        // For example, ten glyphs advancing 18 each give 180 + 30 = 210 by 90.
        rectTransform.sizeDelta = new Vector2(GetTextX(rewardText) + 30.0f, 90.0f);
	}

	/// <summary>
	/// Sums the advance of each character at the text's font size, which measures the string as a
	/// single line. Requesting the characters first puts the glyphs into the font texture, so
	/// GetCharacterInfo returns their metrics.
	/// </summary>
	private float GetTextX(UnityEngine.UI.Text text)
	{
		CharacterInfo currentCharInfo;
		float x = 0;

		text.font.RequestCharactersInTexture(text.text, text.fontSize, text.fontStyle);

		for (int i = 0; i < text.text.Length; i++)
		{
			text.font.GetCharacterInfo(text.text[i], out currentCharInfo, text.fontSize);
			x += currentCharInfo.advance;
		}

		return x;
	}

	/// <summary>
	/// Returns the popup to its pre-show state. The effect objects destroyed here are created again
	/// lazily by their properties.
	/// </summary>
	private void ResetControl()
	{
		if (giftAppearEffectControl != null)
		{
			Destroy(giftAppearEffectControl.gameObject);
		}

		if (giftExplosionEffectControl != null)
		{
			Destroy(giftExplosionEffectControl.gameObject);
		}

		IsGiftSkipped = false;
		IsGiftMayBeSkipped = false;
		textTween.enabled = false;
		giftGameObject.SetActive(false);
		giftBumpedGameObject.SetActive(false);
		giftCamera.gameObject.SetActive(false);
		giftTopCamera.gameObject.SetActive(false);		

        Destroy(RewardCameraObject);
    }

	/// <summary>
	/// Runs on disable: it clears bonusReward, destroys the camera objects and asks Unity to unload
	/// assets that are no longer referenced.
	/// </summary>
	private void DestroyCameras()
	{
        // reset bonus reward
        bonusReward = null;

		if (GuiTopCameraObject != null)
		{
			Destroy(GuiTopCameraObject);
		}

        Destroy(RewardCameraObject);

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Returns the config whose type matches. When none does, it logs an error and returns the
	/// first entry, so rewardsConfig needs at least one element.
	/// </summary>
	private DailyRewardConfig GetRewardConfigForType(DailyRewardType type) 
	{
		DailyRewardConfig config = RewardsConfig.Find(x => x.type == type);

        if (config != null)
        {
		    return config;
        }
        else
        {
		    CustomDebug.LogError("No reward config for type! = " + type);

		    return RewardsConfig[0];
        }
	}

	/// <summary>
	/// Loads the prefab from Resources by path and instantiates it under parent at zero local
	/// position and unit scale. Its EffectControl then collects its particle systems so Play can
	/// drive them.
	/// </summary>
	private EffectControl CreateEffectControl(string path, GameObject parent)
	{
		EffectControl effectControl = null;

		Object resource = Resources.Load(path, typeof(GameObject));
		GameObject effectObject = Instantiate(resource as GameObject);
		Transform effectObjectTransform = effectObject.transform;

		effectObjectTransform.parent = parent.transform;
		effectObjectTransform.localPosition = Vector3.zero;
		effectObjectTransform.localScale = Vector3.one;

		effectControl = effectObject.GetComponent<EffectControl>();
		effectControl.CollectParticleSystems();

		return effectControl;
	}

	private void CreateGuiTopCamera()
	{
	}
}
