/*
 * Drives a game-over screen button, routing each click by its GameOverButtoType. OK and replay
 * clicks go to eventCallBack, share posts to Facebook, rank opens the rank popup, and every other
 * type chooses the linked offer. InitButton sets the type and offer, and it shows an icon and text
 * for outfit offers. The video type can instead resolve its offer lazily. A private Replay spends
 * energy and logs analytics. After a button animation it resets the actor, camera and pre-game
 * screen, and then a coroutine restarts the game state machine.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class GameOverButton : MonoBehaviour {

    private Offer currentOffer;

    /// <summary>
    /// Resolves the offer lazily for EVENT_VIDEO only, picking the advertisement offer. For other
    /// types with no offer from InitButton it stays null, and the click's default branch then does
    /// nothing.
    /// </summary>
    public Offer CurrentOffer
    {
        get
        {
            if (currentOffer == null)
            {
                switch (buttoType)
                {
                    case GameOverButtoType.EVENT_VIDEO:
                        currentOffer = OfferManager.Instance.GetOfferByType(OfferType.Advertisement);
                        break;
                }
            }
            return currentOffer;
        }
    }
    /// <summary>
    /// Invoked with this button for EVENT_OK and EVENT_REPLAY clicks; other types never call it.
    /// </summary>
    public Action<GameOverButton> eventCallBack;

    [SerializeField]
    private Image functionIcon;
    [SerializeField]
    private Text functionText;
    [SerializeField]
    private GameObject buttonEffect;

    public GameOverButtoType buttoType = GameOverButtoType.NONE;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += Button_OnClick;
    }

    /// <summary>
    /// Hides the icon and text first, so a reused button shows nothing from an earlier offer. Only
    /// OutfitTest and OutfitSupperBuy offers show them again, with the sprite looked up by the
    /// offer's icon name and fValue as the text.
    /// </summary>
    public void InitButton(GameOverButtoType type, Offer _offer,string fValue,bool gameEffect= false)
    {
        if(functionIcon != null)
        {
            functionIcon.gameObject.SetActive(false);
        }
        if (functionText != null)
        {
            functionText.gameObject.SetActive(false);
        }
        if (buttonEffect != null)
        {
            buttonEffect.SetActive(gameEffect);
        }
        buttoType = type;
        currentOffer = _offer;
        if (currentOffer != null)
        {
            switch (_offer.OfferType)
            {
                case OfferType.OutfitTest:
                case OfferType.OutfitSupperBuy:
                    functionIcon.gameObject.SetActive(true);
                    functionText.gameObject.SetActive(true);
                    functionIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, _offer.OfferIcon);
                    functionText.text = fValue;
                    break;
            }
        }
    }

    private void Button_OnClick(GameObject obj)
    {
        switch (buttoType)
        {
            case GameOverButtoType.EVENT_OK:
            case GameOverButtoType.EVENT_REPLAY:
                if (eventCallBack != null)
                {
                    eventCallBack(this);
                }
                break;
            case GameOverButtoType.EVENT_SHARE:
                ShareGame();
                break;
            case GameOverButtoType.EVENT_RANK:
                UIManager.Get(UIScreens.RankPopup).Open(false);
                break;
            default:
                if (CurrentOffer != null)
                {
                    CurrentOffer.ChooseOffer();
                    // Outfit offers leave the dark overlay as it is; every other offer plays it
                    // backwards once chosen.
                    if(CurrentOffer.OfferType != OfferType.OutfitSupperBuy && CurrentOffer.OfferType != OfferType.OutfitTest)
                    {
                        UIManager.Instance.excessiveBlack.PlayReverse();
                    }
                }
                break;
        }
    }

    private void ShareGame()
    {
        // With no network, a dialog is shown and no share is attempted.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UIManager.Instance.OpenDialog("gui.DialogPopup.content", "gui.DialogPopup.title", "gui.button.ok");
        }
        else
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, "Click Facebook Share Picture");
            FacebookManager.ShareContentToFacebook(SkyNet.shareLinkUrl, SkyNet.shareTitle, SkyNet.shareMessageIos, "http://cdn.example/global/img/6D0FCF29-9302-4ABA-8C6C-66DE45AF34EB.png");
        }
    }

    /// <summary>
    /// Does nothing while the current screen is the game-over UI but not shown. Otherwise, unless
    /// isOffer is set, it needs at least EnergyAmountForPlay energy. For example, with 4 energy and
    /// a cost of 5 it only logs the shortfall and shows the energy alert.
    /// </summary>
    private bool Replay(bool isOffer = false)
    {
        bool isOpenPopup = false;
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI && !UIManager.Instance.CurrentScreen.IsShow)
        {

        }
        else if (!isOffer && EnergyManager.Instance.EnergyAmount < EnergyManager.Instance.EnergyAmountForPlay)
        {            
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(String.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_NO_SUFFICIENT_PLAY));
            }
            UIManager.Instance.ShowEnergyAlertPopup();
        }
        else
        {
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(String.Format("{0}.{1}", UIManager.Instance.CurrentScreen.ID, DlogManager.ENERGY_SUFFICIENT_PLAY));
            }

            DlogManager.DlogGameEvent(String.Format("{0}.{1}", DlogManager.USE_CHARACTER_NAME, GunViewController.Instance.CurrentGunID));
            DlogManager.DlogGameEvent(String.Format("{0}.{1}", DlogManager.PLAY_NUMBER, DlogManager.CurrentDate));
            // The reset waits for the length of the "-5" animation on a child
            // ButtonTextWithObject, or for zero seconds when there is none.
            float delayTime = 0;
            DRAROLIXScreenShotManager.Instance.StartGame();
            // Offer-driven replays skip both the energy check above and this deduction.
            if (!isOffer)
            {
                EnergyManager.Instance.SubEnergyAmount(EnergyManager.Instance.EnergyAmountForPlay);
            }

            ButtonTextWithObject btnTxtWithObj = GetComponentInChildren<ButtonTextWithObject>();
            if (btnTxtWithObj != null)
            {
                delayTime = btnTxtWithObj.PlayAnimation("-5");
            }

            ScreenRecordManager.Instance.DiscardScreenRecording();
            // The reset, camera change and pre-game screen happen inside this callback after
            // delayTime, not before the method returns.
            Scheduler.Instance.CallMethodWithDelay(this, () =>
                {
                    FyberManager.Instance.RequestVideoAd();
                    Actor.Instance.ResetToStart(true);
                    ThirdPersonCameraControl.Instance.CameraBoundsController.CurrentBottomOffset = 0;
                    ThirdPersonCameraControl.Instance.PlayIntroIdleAnimation();

                    UIManager.Get(UIManager.Instance.PreGameUIScreens(1)).Open(true);

                    AsyncOperationExtension.StartCoroutine(ReplayCoroutine());
                    isOpenPopup = true;
                }, delayTime);
            

        }
        return isOpenPopup;
    }

    /// <summary>
    /// Fires the actor's reset trigger, waits 0.3 s for that animation to begin, then tells the
    /// state machine to replay.
    /// </summary>
    IEnumerator ReplayCoroutine()
    {
        Actor.Instance.Animator.SetTrigger(Actor.Instance.ResetHash);
        yield return new WaitForSeconds(0.3f);

        GameStateMachine.Instance.Replay();
    }

    /// <summary>
    /// Does nothing when no functionText is assigned.
    /// </summary>
    internal void SetText(string p)
    {
        if(functionText != null)
        {
            functionText.text = p;
        }
    }
}
