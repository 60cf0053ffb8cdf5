/*
 * Drives the photo wall upgrade screen. Each upgrade kind is a row of UpgradeItem pips with a
 * price button; there is also a claim area for the free Rambo outfit and a first-game guide that
 * grants one free upgrade. Upgrades go through PhotoWallManager for the current photo. When coins
 * fall short, a mini bank popup opens, and its purchase callback retries the same upgrade using
 * the kind kept in iKinds. Opening the screen moves the shared actor rig down, sets the camera and
 * shows the Rambo hero model; Close, run from CloseAndNoOpenPreWind, restores the rig and hides
 * the model.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RamboHero;

public class PhotoWallUpgradeUI : BaseUI
{
	[SerializeField]
	private GameObject photoWall;

	/// <summary>
	/// The same index in UpgradeKind, UpgradeKindButton and UpgradeKindText refers to one kind. The
	/// button and text arrays are indexed by UpgradeKind's length and kindData's count, so they
	/// must be at least that long.
	/// </summary>
	[SerializeField]
	private GameObject[] UpgradeKind;
	[SerializeField]
	private GameObject[] UpgradeKindButton;
	[SerializeField]
	private GameObject[] MaxText;

	[SerializeField]
	private Text[] UpgradeKindText;

	[SerializeField]
	private GameObject GetFreeRole;
	[SerializeField]
	private Text FreeRoleReward;
	[SerializeField]
	private GameObject BottomFrame;

	[SerializeField]
	private GameObject RewardNoFinish;
	[SerializeField]
	private GameObject RewardHadGet;
	[SerializeField]
	private GameObject m_guideUpgrade;
	[SerializeField]
	private UITweener m_tweener;

	/// <summary>
	/// Kind index of the last upgrade request, kept so the mini bank purchase callbacks can retry
	/// that kind.
	/// </summary>
	private int iKinds;
	/// <summary>
	/// One array of pips per kind, in UpgradeKind order, captured once in Awake.
	/// </summary>
	private List<UpgradeItem[]> kindData = new List<UpgradeItem[]>();

    void Awake()
    {
		UIEventListener.Get(GetFreeRole).onClick = GetNewRoleReward;
		UIEventListener.Get(photoWall).onClick = ShowPhotoWall;
		UIEventListener.Get(m_guideUpgrade).onClick = OnFreeUpgrade;
	
		for (int i = 0; i < UpgradeKind.Length; i++) 
		{
			// Each button is named with its index so UpgradeKindAction can recover the kind with
			// int.Parse.
			UpgradeKindButton[i].name = i.ToString();
			UIEventListener.Get(UpgradeKindButton[i]).onClick = UpgradeKindAction; 
			
			kindData.Add(UpgradeKind[i].GetComponentsInChildren<UpgradeItem>());
		}
    }

    public override void Open(bool isClosePreScreen = false)
	{
		base.Open(isClosePreScreen);
		// Moves the actor's current rig 50 units down on Y. Close restores it through
		// RestoreRigPos.
		SingletonMonoBehaviour<Actor>.Instance.RigController.ChangeRigpos(SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig.transform.position + new Vector3(0, -50, 0));
		ShowUpGradeUI();

		UIManager.Instance.OnShowNavigation();
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraParentTransform.localPosition = new UnityEngine.Vector3(2.96f, 0.79f, 0.0f);
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraParentTransform.localEulerAngles = new UnityEngine.Vector3(0, 0.0f, 3.358954f);
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CameraParentTransform.localScale = Vector3.one;
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.GetCamera().fieldOfView = 46.0f;
		// While the first-game guide is unfinished: if any photo already has upgrade data, the
		// guide is marked done; otherwise it is shown, pointing at m_guideUpgrade.
		if (!GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID))
		{
			if (PhotoWallManager.Instance.photoGradeData.Count > 0)
			{
				GuideManager.Instance.SetFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID);
				UIManager.Instance.navigationBar.CheckGuide();
			}
			else 
			{
				GuideManager.Instance.TryShowGuide(GuideManager.Instance.FIRST_GAME_GUIDE_ID, this.gameObject, m_guideUpgrade,true,m_tweener.gameObject);
			}
		}

		if (m_guideUpgrade != null)
		{
			// The free-upgrade button stays visible only while that guide is unfinished.
			m_guideUpgrade.SetActive(!GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID));
		}
		HeroModelManager.Instance.ShowHeroModel(OutfitID.Rambo, GunID.Rambo, HeroModelType.PhotoWall);
	}

	public void Close()
	{
		HeroModelManager.Instance.HideHeroModel();
		SingletonMonoBehaviour<Actor>.Instance.RigController.RestoreRigPos();
	}

	public void ShowUpGradeUI()
    {
		var tempGradeData = PhotoWallManager.Instance.photoGradeData;

		for (int i = 0; i < kindData.Count; i++) 
		{
			// Level-1 prices are set first for every kind; kinds with saved data are overwritten
			// below. UpGradeGold numbers kinds from 1, so kind index 0 is passed as 1.
			UpgradeKindText[i].text = PhotoWallManager.Instance.UpGradeGold(PhotoWallManager.Instance.CurrentPhotoID, i+1, 1).ToString();
		}
		
		if (tempGradeData.ContainsKey(PhotoWallManager.Instance.CurrentPhotoID)) 
		{
			int[] tempArray = tempGradeData[PhotoWallManager.Instance.CurrentPhotoID];

			// tempArray holds each kind's current level. For example, level 2 in a row of 5 pips
			// lights pips 0 and 1 and shows the price of level 3. Pips are only switched on here;
			// their gray state comes from UpgradeItem.Awake.
			for (int i = 0; i < tempArray.Length; i++) 
			{
				UpgradeItem[] tempUpgrade = kindData[i];
				for (int j = 0; j < tempArray[i]; j++) 
				{
					tempUpgrade[j].UpdateSpirte(true);
				}
				
				// A kind at its last level hides its button.
				if (tempArray[i] == tempUpgrade.Length) 
				{
					UpgradeKindButton[i].gameObject.SetActive(false);
				}

				UpgradeKindText[i].text = PhotoWallManager.Instance.UpGradeGold(PhotoWallManager.Instance.CurrentPhotoID, i+1, tempArray[i]+1).ToString();
			}
		}

		var hero = OutfitViewController.Instance.GetHeroOutfitByID(OutfitID.Rambo);

		if (hero.IsBought) 
		{
			RewardHadGet.SetActive(true);
			RewardNoFinish.SetActive(false);
			GetFreeRole.SetActive(false);
		}
		else 
		{
			// The outfit claim button appears only when the value is exactly 100 and the outfit is
			// not yet bought.
			bool isTrue=(PhotoWallManager.Instance.UseUpGradeValue(PhotoWallManager.Instance.CurrentPhotoID) == 100);

			RewardHadGet.SetActive(false);
			RewardNoFinish.SetActive(!isTrue);	

			GetFreeRole.SetActive(isTrue);	
		}
	}

	private void ShowPhotoWall(GameObject obj)
	{
		UIManager.Get(UIScreens.PhotoWallItemPopup).Open(false);
	}

	private void GetNewRoleReward(GameObject obj)
	{
		// Both conditions are checked again at click time before the reward UI opens for one
		// Heroes_RamBo booster.
		if (PhotoWallManager.Instance.UseUpGradeValue(PhotoWallManager.Instance.CurrentPhotoID) == 100) 
		{
			var hero = OutfitViewController.Instance.GetHeroOutfitByID(OutfitID.Rambo);
			
			if (!hero.IsBought) 
			{
				Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen,
				                                              UIManager.Instance.CurrentScreen.ID, 
				                                              BoosterType.Heroes_RamBo, 1);
			}
		}
	}

	private void UpgradeKindAction(GameObject obj)
	{
		iKinds = int.Parse(obj.name);
		
		var tempGradeData = PhotoWallManager.Instance.photoGradeData;

		if (tempGradeData.ContainsKey(PhotoWallManager.Instance.CurrentPhotoID)) 
		{
			int[] tempArray = tempGradeData[PhotoWallManager.Instance.CurrentPhotoID];

			// Logs the kind as a PhotoWallItem name with its current level, before the upgrade is
			// attempted.
			DlogManager.DlogButtonOnClick(UIScreens.PhotoWallUpgradeUI, string.Format("Upgrade_{0}_Lv{1}", (PhotoWallItem)iKinds, tempArray[iKinds].ToString()));
		}
		
		if (PhotoWallManager.Instance.UpGradePhotoWall(PhotoWallManager.Instance.CurrentPhotoID, iKinds)) 
		{	
			ShowUpGradeUI();
		} 
		else 
		{
			// Opens a mini bank for the shortfall: needing 500 coins with 320 asks for 180.
			var bank = UIManager.Instance.ShowMiniBank(PhotoWallManager.Instance.CurrentNeedCoins - Profile.Instance.TotalCoins, InGameCurrencyType.Coins, null);
			SetBuyCallBack(bank);
		}
	}
	
	/// <summary>
	/// The popup returned decides which purchase event is hooked; a null bank or any other screen
	/// hooks nothing. Removing before adding keeps one subscription.
	/// </summary>
	void SetBuyCallBack(BaseUI ba)
	{
		if (ba!=null) 
		{
			if (ba.ID == UIScreens.MiniBankDoublePopup) 
			{
				MiniBankDoublePopup.PuchaseCompleteCallBack -= DoublePriceBuyCallBack;
				MiniBankDoublePopup.PuchaseCompleteCallBack += DoublePriceBuyCallBack;
			}
			else if (ba.ID == UIScreens.MiniBankPopup) 
			{
				MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
				MiniBankPopup.PuchaseCompleteCallBack += PriceBuyCallBack;
			}
		}
	}
	
	void DoublePriceBuyCallBack(StoreKitShopItem obj)
	{
		// Unsubscribes first, so one purchase retries the upgrade once. The view is refreshed
		// whatever the retry returns.
		MiniBankDoublePopup.PuchaseCompleteCallBack -= DoublePriceBuyCallBack;
		//升级
		PhotoWallManager.Instance.UpGradePhotoWall(PhotoWallManager.Instance.CurrentPhotoID, iKinds);
		ShowUpGradeUI();
		
	}
	
	void PriceBuyCallBack(StoreKitShopItem obj)
	{
		// Same one-shot retry as DoublePriceBuyCallBack, for the single-price popup.
		MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
		//升级
		PhotoWallManager.Instance.UpGradePhotoWall(PhotoWallManager.Instance.CurrentPhotoID, iKinds);
		ShowUpGradeUI();
	}

	public override void UpdateUI()
	{

	}
	public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind(isSetCurrent);
		Close();
	}

	public void OnShowUI()
	{
		if (m_tweener != null)
		{
			m_tweener.PlayForward();
			m_tweener.RemoveAllOnFinished();
		}
		UIManager.Instance.OnShowNavigation();
		SingletonMonoBehaviour<Actor>.Instance.RigController.SetRig(true);
		HeroModelManager.Instance.CurrentRig.gameObject.SetActive(true);
	}

	/// <summary>
	/// tCall is only added when a tweener exists; without one, this method never invokes it.
	/// </summary>
	public void OnHideUI(EventDelegate.Callback tCall)
	{
		if (m_tweener != null)
		{
			m_tweener.PlayReverse();
			m_tweener.AddOnFinished(tCall);
		}
		UIManager.Instance.OnHideNavigation();
		SingletonMonoBehaviour<Actor>.Instance.RigController.SetRig(false);
		HeroModelManager.Instance.CurrentRig.gameObject.SetActive(false);
	}

	void OnFreeUpgrade(GameObject go)
	{
		// The guided free upgrade uses kind index 2 directly. The guide is then marked finished
		// and its button hidden, and Open keeps it hidden from then on.
		PhotoWallManager.Instance.UpGradePhotoWall(PhotoWallManager.Instance.CurrentPhotoID, 2);
		ShowUpGradeUI();
		GuideManager.Instance.SetFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID);
		GuideManager.Instance.TryHideGuide();
        if (m_guideUpgrade != null)
		{
			m_guideUpgrade.SetActive(false);
		}
	}
}
