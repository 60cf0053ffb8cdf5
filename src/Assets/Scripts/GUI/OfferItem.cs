/*
 * Draws one offer tile from the state of its Offer. ShowOfferItem stores the offer and picks a
 * display mode from its type and state. GiftStateShow then switches the tile's child objects, its
 * tint and its icon for that mode. CanAddAni reports whether the tile may be animated, based on
 * the offer's timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OfferItem : MonoBehaviour 
{
    /// <summary>
    /// Display modes used by GiftStateShow; each switches a different set of child objects on and
    /// off.
    /// </summary>
    public enum ShowOffer
    {
        FreeGift,
        TimerGift,
        ReceivedGift,
        ReceivedText,
        OfferBuy,
        OfferYour
    }

    [HideInInspector]
    public Offer CurrentOffer;

    public Image offerIcon;

    [SerializeField]
    public GameObject ShowPrice;

    [SerializeField]
    private GameObject priceIcon;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private GameObject FreeIcon;

    [SerializeField]
    private Text TryText;

    [SerializeField]
    private GameObject offerbuy;

    [SerializeField]
    private Text offerbuyText;

    [SerializeField]
    private GameObject Notifyme;

    [SerializeField]
    private GameObject TimeText;

    [SerializeField]
    private GameObject NotifyButton;

    [SerializeField]
    private GameObject Received;

    [SerializeField]
    private GameObject ReceivedText;

    [SerializeField]
    private GameObject LoginButton;

    [SerializeField]
    public Text textPurchased;

    [SerializeField]
    private GameObject SentInviteButton;

    [SerializeField]
    private GameObject FirstLoginRole;



    /// <summary>
    /// Any UITweenScale is destroyed and the scale set back to 1, so a reused tile does not keep a
    /// half-played scale tween.
    /// </summary>
    public void ShowOfferItem(Offer _currentOffer)
    {
        
        CurrentOffer = _currentOffer;
        OfferButtonUpdate(CurrentOffer);

        UITweenScale tweenScale = this.gameObject.GetComponent<UITweenScale>();
        if (tweenScale != null)
        {
            DestroyImmediate(tweenScale);
            this.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
        }
       
    }

    /// <summary>
    /// Chooses the display mode. Gift and advertisement offers depend on their state, and a running
    /// timer or a claimed advertisement also disables the tile's Button, which makes ChooseOffer
    /// ignore clicks. A bought outfit shows as owned and cannot be clicked.
    /// </summary>
    private void OfferButtonUpdate(Offer _offer)
    {
        // Both are hidden first and shown again only by the cases that need them, such as the
        // invite case.
        FirstLoginRole.gameObject.SetActive(false);
        SentInviteButton.gameObject.SetActive(false);
        switch (_offer.OfferType)
        {
            case OfferType.Gift:
               
                if (_offer.CurrentState == OfferState.Literal)
                {
                    TryText.text = string.Empty;
                    FreeIcon.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("offer.text.proposal.prize");
                    GiftStateShow(ShowOffer.FreeGift, "free gift", string.Empty);
                }
                else if (_offer.CurrentState == OfferState.Timer) 
                {
                    this.gameObject.GetComponent<Button>().enabled = false;
                    GiftStateShow(ShowOffer.TimerGift, "00:08:00", string.Empty);
                }

                break;
            case OfferType.Advertisement:

                if (_offer.CurrentState == OfferState.Literal)
                {
                    GiftStateShow(ShowOffer.ReceivedGift, "1", string.Empty);
                }
                else
                {
                    this.gameObject.GetComponent<Button>().enabled = false;
                    GiftStateShow(ShowOffer.ReceivedText, "+1", string.Empty);
                }
                break;
            case OfferType.FacebookLogin:
				LoginButton.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.map.button.login");
                GiftStateShow(ShowOffer.ReceivedGift, "10", string.Empty);
                updateButton();
                break;
            case OfferType.FacebookInvite:
                GiftStateShow(ShowOffer.ReceivedGift,  "+10", string.Empty);
                LoginButton.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.map.button.login");
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);

                SentInviteButton.gameObject.SetActive(true);
                priceIcon.SetActive(false);
                break;
            case OfferType.OutfitTest:

           

                this.FreeIcon.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("offer.text.proposal.outfit.try");
                TryText.text = LocalisationManager.Instance.GetTextByKey("gui.boosters.use");
               

                GiftStateShow(ShowOffer.FreeGift, "try it", "free");
                break;
            case OfferType.OutfitSupperBuy:

           
                if (_offer.CurrentState == OfferState.Buy)
                {
                    this.gameObject.GetComponent<Button>().enabled = false;
                    GiftStateShow(ShowOffer.OfferYour, string.Empty, string.Empty);
                }
                else
                {
                    this.FreeIcon.GetComponent<Text>().text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.get");
                    GiftStateShow(ShowOffer.OfferBuy, "get");
                }
                break;
        }
    }

    /// <summary>
    /// The login button and the owned label are hidden and the tint reset to opaque white before
    /// each mode sets its own children. Modes that leave a child untouched keep its previous state.
    /// </summary>
    public void GiftStateShow(ShowOffer _offer, string _showString,string _try="")
    {
        LoginButton.gameObject.SetActive(false);
        offerbuyText.gameObject.SetActive(false);
       



        Image image = this.GetComponent<Image>();
        image.color = new Color(1,1,1,1);


        switch (_offer)
        {
            case ShowOffer.FreeGift://预告gift
                ShowPrice.SetActive(true);
                Notifyme.SetActive(false);
                Received.SetActive(false);
                priceIcon.SetActive(false);
                FreeIcon.SetActive(true);
                offerbuy.SetActive(false);
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                break;
            case ShowOffer.TimerGift://计时gift
                // Timer and claimed modes dim the tile to black at 0.3 alpha; the owned mode uses
                // 0.4.
                image.color = new Color(0, 0, 0, 0.3f);
                ShowPrice.SetActive(false);
                Notifyme.SetActive(true);
                TimeText.GetComponent<Text>().text = _showString;
                UIEventListener.Get(NotifyButton).onClick = SendNotify;
                Received.SetActive(false);
                break;
            case ShowOffer.ReceivedGift://2是奖励
                image.color = new Color(1,1,1,1);
                ShowPrice.SetActive(true);
                Notifyme.SetActive(false);
                Received.SetActive(false);
                priceIcon.SetActive(true);
                // A plus sign is put in front of the amount, so "10" is shown as "+10".
                priceText.text ="+"+ _showString;
                FreeIcon.SetActive(false);
                offerbuy.SetActive(false);
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                break;
            case ShowOffer.ReceivedText://3是已领取
                 image.color = new Color(0, 0, 0, 0.3f);
                ShowPrice.SetActive(false);
                Notifyme.SetActive(false);
                Received.SetActive(true);
                ReceivedText.GetComponent<Text>().text = _showString;
                break;
            case ShowOffer.OfferBuy:
                ShowPrice.SetActive(true);
                Notifyme.SetActive(false);
                Received.SetActive(false);
                priceIcon.SetActive(false);
                FreeIcon.SetActive(true);
                TryText.text = _try;
                offerbuy.SetActive(true);
                offerIcon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.OverIcon, CurrentOffer.OfferIcon);
                break;
            case ShowOffer.OfferYour:
                image =this.GetComponent<Image>();
                image.color = new Color(0, 0, 0, 0.4f);
                offerbuyText.gameObject.SetActive(true);
                
                break;
        }
    }


    void updateButton()
    {
        // The price icon shows when FirstLoginFacebook returns false; otherwise the login button
        // shows in its place.
        if (!Profile.Instance.FirstLoginFacebook())
        {
            priceIcon.SetActive(true);
			LoginButton.SetActive(false);
            
        }
        else
        {

            priceIcon.SetActive(false);
            LoginButton.SetActive(true);
        }
    }
    
    private void SendNotify(GameObject obj)
    {
       
    }

    public bool CanAddAni
    {
        get
        {
            if (CurrentOffer != null)
            {
                // True unless the offer is on a running timer: a non-timer state, a missing timer
                // or zero time left all allow it. A tile with no offer falls back to whether it is
                // active.
                return (CurrentOffer.CurrentState != OfferState.Timer) || CurrentOffer.OfferTimer == null || (CurrentOffer.OfferTimer != null && CurrentOffer.OfferTimer.LeftTime == new TimeSpan(0));
            }
            return this.gameObject.activeSelf;
        }
    }
}
