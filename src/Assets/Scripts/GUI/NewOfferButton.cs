/*
 * Drives the button row of the end-of-level screen and decides which buttons appear and what they
 * do. StarNum fixes the star count first, and StartInitOffer then hides every button, sets the
 * centre caption and calls UpdateOfferButton. UpdateOfferButton lays the row out once per round,
 * guarded by hasInitButton, which ClearOfferList resets. Button handlers are attached in OnEnable
 * and detached in OnDisable, so they live only while the object is active. Offer, login, friend
 * and video events all end in UpdateOfferButton, and purchases switch the offered gun back or mark
 * it as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class NewOfferButton : MonoBehaviour
{
    /// <summary>
    /// Index into the outfit offer list, drawn in GetTheFirstOffer as 0 to 5.
    /// </summary>
    private int RandomOffer;
    /// <summary>
    /// Coin flip drawn as 0 or 1; only 0 lets the try-outfit offer show.
    /// </summary>
    private int RandomTry;
    GridLayoutGroup LayoutGroup;
    /// <summary>
    /// Gun that was equipped and owned when an offer was chosen; BuyRoleFail switches back to it.
    /// </summary>
    GunID BuddyGunId;
    [SerializeField]
    BaseUI overUI;
    [SerializeField]
    private List<GameOverButton> functionButtons;

    [SerializeField]
    Text textCenter;
    [SerializeField]
    Image imageReplay;
    [SerializeField]
    Image imageHome;

    /// <summary>
    /// Gun taken from the stored OfferedGunId; SetOfferButton uses it to label the purchased slot.
    /// </summary>
    private Gun BuyGun;
    /// <summary>
    /// Star count set through StarNum; 1 or 2 stars move the offer to slots 6 and 7 and enable
    /// replay.
    /// </summary>
    private int starNum;

    void Awake()
    {
        // Clears any stored offered gun when the screen is created, so GetTheFirstOffer's first
        // branch runs only once something stores an id again.
        CustomPlayerPrefs.SetInt("OfferedGunId", 0, true);
    }

    void Start()
    {
        SingletonMonoBehaviour<OfferManager>.Instance.UIScreenManager_OnScreenWasChangedOldNew();
        functionButtons[0].buttoType = GameOverButtoType.EVENT_OK;
        functionButtons[1].buttoType = GameOverButtoType.EVENT_REPLAY;
        functionButtons[2].buttoType= GameOverButtoType.EVENT_SHARE;
        functionButtons[3].buttoType = GameOverButtoType.EVENT_HERO;
        functionButtons[4].buttoType = GameOverButtoType.EVENT_VIDEO;
        functionButtons[5].buttoType= GameOverButtoType.NONE;
    }

    private int aniIndex = -1;
    /// <summary>
    /// Starts the level again. It does nothing while the game-over screen is current but hidden,
    /// and shows the energy popup instead when energy is below the play cost.
    /// </summary>
    private void Replay(GameOverButton obj)
    {
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI && !UIManager.Instance.CurrentScreen.IsShow)
        {
            return;
        }
         
        if (EnergyManager.Instance.EnergyAmount< EnergyManager.Instance.EnergyAmountForPlay)
        {
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + "." + DlogManager.ENERGY_NO_SUFFICIENT_PLAY);
            }

            UIManager.Instance.ShowEnergyAlertPopup();
        }
        else
        {
            if (UIManager.Instance.CurrentScreen != null)
            {    
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + "." + DlogManager.ENERGY_SUFFICIENT_PLAY);
            }

            DlogManager.DlogGameEvent(DlogManager.USE_CHARACTER_NAME + "." + GunViewController.Instance.CurrentGunID.ToString());
            DlogManager.DlogGameEvent(DlogManager.PLAY_NUMBER + "." + DlogManager.CurrentDate);


            // Waits for the energy cost animation before resetting, so the "-N" text can finish;
            // with no text object or a zero cost, the reset runs with no delay.
            float delay = 0;
           
            DRAROLIXScreenShotManager.Instance.StartGame();
            // Energy is taken before the delayed reset, so a second tap during the delay already
            // sees the lower amount.
            EnergyManager.Instance.SubEnergyAmount(EnergyManager.Instance.EnergyAmountForPlay);
            ButtonTextWithObject textWithObject = obj.GetComponentInChildren<ButtonTextWithObject>();
            if (textWithObject != null && EnergyManager.Instance.EnergyAmountForPlay > 0)
            {
                
                delay = textWithObject.PlayAnimation("-" + EnergyManager.Instance.EnergyAmountForPlay);
            }

            ScreenRecordManager.Instance.DiscardScreenRecording();

            Scheduler.Instance.CallMethodWithDelay(this, () =>
            {
                FyberManager.Instance.RequestVideoAd();
                Actor.Instance.ResetToStart(true);

                ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentBottomOffset = 0;
                ThirdPersonCameraControl.Instance.PlayIntroIdleAnimation();

                if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless)
                {
                    UIManager.Get(UIManager.Instance.PreGameUIScreens((int)PreGameUIType.Endless)).Open(true);
                }
                else
                {
                    UIManager.Get(UIManager.Instance.PreGameUIScreens((int)PreGameUIType.GamePlay)).Open(true);
                }

                // Runs after the pre-game screen opens, so the actor's reset animation starts
                // before the state machine replays.
                AsyncOperationExtension.StartCoroutine(ReplayCoroutine());
            },
            delay);
        }
    }

    /// <summary>
    /// 免费体力回调
    /// </summary>
    void FreeEnergysCallBack(bool isOk)
    {
        if (isOk)
        {
            // Opens the free energy reward only on success, with 40 energy, tied to the game-over
            // screen.
            Profile.Instance.OpenFreeEnergysRewardUI(overUI, UIScreens.GameOverUI,BoosterType.Energy,40);
        }

    }


    private System.Collections.IEnumerator ReplayCoroutine()
    {
        Actor.Instance.Animator.SetTrigger(Actor.Instance.ResetHash);

        // Waits 0.3 seconds so the reset trigger can play before the state machine takes over.
        yield return new WaitForSeconds(0.3f);

        GameStateMachine.Instance.Replay();
    }

    /// <summary>
    /// Returns to the map. If the current gun is missing or not bought, for example a gun applied
    /// only for a trial, it first falls back to BuddyGun.
    /// </summary>
    private void RetureStartGame(GameOverButton obj)
    {
        ScreenRecordManager.Instance.DiscardScreenRecording();

        if (GunViewController.Instance.GetGunByID(GunViewController.Instance.CurrentGunID) == null || !GunViewController.Instance.GetGunByID(GunViewController.Instance.CurrentGunID).IsBought)
        {
            GunViewController.Instance.ChooseGun(GunID.BuddyGun);
            GunViewController.Instance.CurrentGunID = GunID.BuddyGun;
        }

        ThirdPersonCameraControl.Instance.PlayIntroIdleAnimation();

        // A player still at or before the first mission of the first launch is marked fully
        // complete and sent to the menu state, before the map opens.
        if (Profile.Instance.FirstLaunchState <= FirstLaunchStates.FirstMission)
        {
            Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
            Debug.LogError("--------Profile.Instance.FirstLaunchState ------" + Profile.Instance.FirstLaunchState);
            UIManager.Instance.excessiveManager.PlayReverse();
            GameStateMachine.Instance.Menu();
        }
        
        ChallengeManager.Instance.SetActiveChallenge(null);

        Actor.Instance.ResetToStart(true);
        UIManager.Get(UIScreens.MapUI).Open(true);
       
    }

    public void StartInitOffer()
    {
        for (int i = 0; i < functionButtons.Count; i++)
        {
            functionButtons[i].gameObject.SetActive(false);
        }
        functionButtons[1].gameObject.SetActive(true);
        // Caption choice: endless mode always shows "lost"; otherwise 1 or more stars give "next"
        // and 0 stars give "replay".
        textCenter.text = LocalisationManager.Instance.GetTextByKey(
            GameModeManager.Instance.gameMode == GameModeManager.GameMode.endless ?
            "gui.result.lost" : starNum > 0 ? "gui.result.next" : "gui.result.replay");

        UpdateOfferButton();

        if (functionButtons[4].CurrentOffer != null)
        {
            functionButtons[4].CurrentOffer.CurrentState = OfferState.Proposal;
        }
    }

    /// <summary>
    /// Every subscription here is removed in OnDisable; an unmatched add would fire the handler
    /// twice after the next enable.
    /// </summary>
    void OnEnable()
    {
        FacebookLoading.FBLoginSuccess += FacebookSuccessLogin;
        FacebookLoading.FBLoginFail += FacebookFailLogin;
        
        OfferManager.OnCurrentOfferChangeStateEvent += Handler_OfferManager_OnCurrentOfferChangeStateEvent;

        Offer.OnVideoAdFinishAchion += FinishVideo;

        FriendUI.OkFriend += CloseFriendPopup;
        FriendUI.ShowFriend += ShowFriendPopup;

        functionButtons[1].eventCallBack += RetureGameHome;

        functionButtons[8].eventCallBack += Replay;
        functionButtons[0].eventCallBack += RetureGameNext;
        
        functionButtons[8].gameObject.SetActive(true);
    }

    void RetureGameHome(GameOverButton obj)
    {
        GuideManager.Instance.TryHideGuide();
        Profile.Instance.JustStartGame = false;
        RetureStartGame(obj);
    }

    /// <summary>
    /// The next button replays when no star was earned or in endless mode. Otherwise it goes to the
    /// map with JustStartGame set, so the next level can begin from there.
    /// </summary>
    void RetureGameNext(GameOverButton obj)
    {
        if (starNum == 0 || GameModeManager.Instance.gameMode ==GameModeManager.GameMode.endless)
        {
            Replay(obj);
        }
        else
        {
            Profile.Instance.JustStartGame = true;
            RetureStartGame(obj);
        }
    }

    void OnDisable()
    {
   
        OfferManager.OnCurrentOfferChangeStateEvent -= Handler_OfferManager_OnCurrentOfferChangeStateEvent;

        FacebookLoading.FBLoginSuccess -= FacebookSuccessLogin;
        FacebookLoading.FBLoginFail -= FacebookFailLogin;

        Offer.OnVideoAdFinishAchion -= FinishVideo;

        FriendUI.OkFriend -= CloseFriendPopup;
        FriendUI.ShowFriend -= ShowFriendPopup;

        functionButtons[5].gameObject.SetActive(false);
        CancelInvoke("CheckButtonFlashing");


        functionButtons[1].eventCallBack -= RetureGameHome;

        functionButtons[8].eventCallBack -= Replay;
        functionButtons[8].gameObject.SetActive(false);
        functionButtons[0].eventCallBack -= RetureGameNext;
    }


    private void Handler_OfferManager_OnCurrentOfferChangeStateEvent(Offer offer)
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    private void BuyRoleFail()
    {
        // Reverts to the gun remembered by ChooseOffer when the gun now equipped was not bought.
        if (!GunViewController.Instance.GetGunByID(GunViewController.Instance.CurrentGunID).IsBought)
        {
            GunViewController.Instance.ChooseGunID(BuddyGunId);
        }

        if (functionButtons[3].CurrentOffer != null)
        {
            functionButtons[3].CurrentOffer.Reset();
        }

        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    private void BuyRoleSuccess()
    {
        // Shows the purchased gun's slot before marking the offer bought, then redraws.
        SetOfferButton(true);
        OfferButtonFreeze(true);

        if (functionButtons[3].CurrentOffer != null)
        {
            functionButtons[3].CurrentOffer.CurrentState = OfferState.Buy;
        }

        UpdateOfferButton();
    }

    private void FacebookFailLogin()
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    private void FacebookSuccessLogin()
    {
        FacebookManager.FacebookInGameOverLogin = true;
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    private void ShowFriendPopup()
    {
        UIManager.Instance.excessiveBlack.PlayForward();
        OfferButtonFreeze(true);
    }

    private void CloseFriendPopup()
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    private void FacebookLoginNetwork()
    {
        OfferButtonFreeze(true);
        UpdateOfferButton();
    }

    bool hasInitButton;
    #region 结束界面的逻辑

    //从换肤的独立界面回来重置所有按钮。
    public void ClearOfferList()
    {
        hasInitButton = false;
    }


    int randCount = 0;

    /// <summary>
    /// 更新界面按钮，
    /// </summary>
    public bool UpdateOfferButton()
    {
        functionButtons[1].gameObject.SetActive(true);
        functionButtons[9].gameObject.SetActive(true);

        bool isShowAll = false;
        if (!hasInitButton)
        {
            hasInitButton = true;
       
            if (GameModeManager.Instance.gameMode != GameModeManager.GameMode.endless)
            {
                GetTheFirstOffer();
            }
            else
            {
                functionButtons[0].gameObject.SetActive(true);
                functionButtons[1].gameObject.SetActive(true);
                if (FyberManager.Instance.IsVideoAvailable(VideoRequestFrom.Offer))
                {
                    functionButtons[4].gameObject.SetActive(true);

                }
                else
                {
                    functionButtons[2].gameObject.SetActive(true);
                }
            }
           
        }

        UIManager.Instance.excessiveBlack.PlayForward();
        return isShowAll;
    }

    /// <summary>
    /// 是否显示免费
    /// </summary>
    public bool IsCanShowTry
    {
        get
        {
            // Best stars saved for the current node; 2 or fewer allow the free try offer, and 3
            // does not.
            int max = Profile.Instance.MapData.GetNodeCompletedStarsForNode(Profile.Instance.CurrentNode, null);
            if (max <= 2)
            {
                isCanShowTry = true;
            }
            else
            {
                isCanShowTry = false;
            }
            return isCanShowTry;
        }
    }

    /// <summary>
    /// 找到第一次满足条件的
    /// </summary>
    /// <returns> 返回1表示显示换肤按钮，返回0表示不显示换肤按钮</returns>
    public int GetTheFirstOffer()
    {
        RandomOffer = UnityEngine.Random.Range(0, 6);
        RandomTry = UnityEngine.Random.Range(0, 2);
        int isShow = 0;
        int OfferedID = CustomPlayerPrefs.GetInt("OfferedGunId");
        Offer currentOffer = null;
        if (OfferedID != 0 && !IsBuy((GunID)OfferedID))
        {
            BuyGun = GunViewController.Instance.GetGunByID((GunID)OfferedID);
            GunViewController.Instance.ApplayOfferedWeapon(false, BuyGun.GunId);
            CustomPlayerPrefs.SetInt("OfferedGunId", 0, true);
            
        }
        else if (IsCanShowTry && Profile.Instance.FirstLaunchState != FirstLaunchStates.MissionComplete)
        {

            if (functionButtons[3].CurrentOffer != null)
            {
              
                functionButtons[3].CurrentOffer.CurrentState = OfferState.Proposal;
            }


            currentOffer = OfferManager.Instance.GetOutfitList()[RandomOffer];
          
            if (RandomTry == 0 && !IsBuy(((OfferOutfit)currentOffer).OfferedGunId))
            {
                       DlogManager.DlogCustomEvent(DlogManager.BUTTON_OCCURRENCES, UIScreens.GameOverUI.ToString(),currentOffer.OfferType.ToString());
                isShow = 1;
            }

        }


        // With no offer, slot 0 is shown together with one extra: replay for 1 or 2 stars,
        // otherwise video when an ad is ready, otherwise share.
        if (isShow == 0)
        {
            functionButtons[0].gameObject.SetActive(true);
            if (starNum == 1 || starNum == 2)
            {
                functionButtons[8].gameObject.SetActive(true);
            }
            else if (FyberManager.Instance.IsVideoAvailable(VideoRequestFrom.Offer))
            {
                functionButtons[4].gameObject.SetActive(true);

            }
            else
            {
                functionButtons[2].gameObject.SetActive(true);
            }
        }
        else
        {
            // Example: with 2 stars the offer goes into slot 6 next to slot 0. With 3 stars and an
            // ad ready, it goes into slot 3 next to video slot 4.
            int _index = 3;
            if (starNum == 1 || starNum == 2)
            {
                _index = 6;
                functionButtons[0].gameObject.SetActive(true);
            }
            else if (FyberManager.Instance.IsVideoAvailable(VideoRequestFrom.Offer))
            {
                functionButtons[4].gameObject.SetActive(true);

            }
            else
            {
                functionButtons[2].gameObject.SetActive(true);
            }

                functionButtons[_index].gameObject.SetActive(true);

            if (isShow == 1)
            {
                functionButtons[_index].InitButton(GameOverButtoType.EVENT_HERO,currentOffer, LocalisationManager.Instance.GetTextByKey("offer.text.proposal.outfit.try"), false);
            }
            else
            {
                functionButtons[_index].InitButton(GameOverButtoType.EVENT_HERO, currentOffer, LocalisationManager.Instance.GetTextByKey("offer.text.proposal.outfit.buy").Replace("%hero_name%", string.Empty), true);
            }
        }



        return isShow;
    }

    /// <summary>
    /// 检查角色是否购买过
    /// </summary>
    public bool IsBuy(GunID gunId)
    {
        Gun gun = GunViewController.Instance.GetGunByID(gunId);
        // A gun applied in offer mode counts as not owned even when IsBought is set.
        return gun.IsBought == true && gun.IsOfferMode == false;
    }

    private bool isCanShowTry = false;
    private void FinishVideo(bool _IsFinish)
    {
        if (_IsFinish)
        {
            // Only an advertisement offer in the video slot is marked won; the 1-gem reward opens
            // for any finished video.
            if (functionButtons[4].CurrentOffer != null && functionButtons[4].CurrentOffer.OfferType == OfferType.Advertisement)
            {
                functionButtons[4].CurrentOffer.CurrentState = OfferState.Win;
            }
            UIManager.Instance.OpenReward(1, InGameCurrencyType.Gems, false);
        }

        OfferButtonFreeze(true);
            UpdateOfferButton();
    }


    /// <summary>
    /// 选择offer中某个的事件
    /// </summary>
    private void ChooseOffer(GameObject obj)
    {
        // Clicks on a disabled Button, such as a running timer or claimed offer, are ignored.
        if (!obj.GetComponent<Button>().enabled)
        {
            return;
        }

       

      
        // Remembers the owned gun before the offer may equip another, so BuyRoleFail can return to
        // it.
        if (GunViewController.Instance.GetGunByID(GunViewController.Instance.CurrentGunID).IsBought)
        {
            BuddyGunId = GunViewController.Instance.CurrentGunID;
        }

        OfferButtonFreeze(false);


        Offer currentOffer = obj.GetComponent<OfferItem>().CurrentOffer;
        // Outfit try and buy offers keep the black overlay; all other offer types fade it out
        // before the offer runs.
        if (currentOffer.OfferType != OfferType.OutfitSupperBuy && currentOffer.OfferType != OfferType.OutfitTest)
        {
            UIManager.Instance.excessiveBlack.PlayReverse();
        }

        currentOffer.ChooseOffer();
    }

    #endregion


    #region 设置按钮

    /// <summary>
    /// 点击使用之后的设置按钮函数
    /// </summary>
    public void SetOfferButton(bool purchased)
    {
        // A purchase swaps the offer slot for the purchased slot, 3 to 5, or 6 to 7 with 1 or 2
        // stars. If the equipped weapon is the bought gun, it is put away and taken out of offer
        // mode.
        if (purchased)
        {
            int _index = 5;
            int _index2 = 3;
            if (starNum == 1 || starNum == 2)
            {
                _index = 7;
                _index2 = 6;
            }
            functionButtons[_index].gameObject.SetActive(true);
            functionButtons[_index2].gameObject.SetActive(false);
            if (BuyGun != null)
            {
                functionButtons[_index].SetText(LocalisationManager.Instance.GetTextByKey(BuyGun.GunName));
                ShootingGun currentGun = GunViewController.Instance.CurrentWeapon;
                if (currentGun != null && currentGun.GunId == BuyGun.GunId)
                {
                    currentGun.UnTake();
                    currentGun.IsOfferMode = false;
                }

            }
        }
        else
        {
            OfferButtonFreeze(true);
            UpdateOfferButton();
        }
    }

    private void OfferButtonFreeze(bool isFreeze = false)
    {
    }

    /// <summary>
    /// starNum：显示的颗数。
    /// </summary>
    public int StarNum
    {
        // Mission complete always yields 3. Replaying an earlier node while new nodes are not
        // locked yields 1. Otherwise the saved stars are used and LockNewNode is cleared.
        set
        {
            if (Profile.Instance.FirstLaunchState == FirstLaunchStates.MissionComplete)
            {
                starNum = 3;
            }
            else if (Profile.Instance.CurrentNode < Profile.Instance.AvailableNode && !Profile.Instance.LockNewNode)
            {
                starNum = 1;
            }
            else
            {
                starNum = Profile.Instance.MapData.GetNodeCompletedStarsForNode(Profile.Instance.CurrentNode, null);
                Profile.Instance.LockNewNode = false;
            }
        }
    }

    #endregion

}
