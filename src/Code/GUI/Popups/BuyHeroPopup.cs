/*
 * Shows the purchase popup for the hero outfit that is currently selected and runs its purchase.
 * UpdateUI calls UpdatePerksInfo, which fills the title and description from localisation and
 * switches buttons on or off depending on whether the outfit is already bought. SetBuyState then
 * picks the price icon and price text from the outfit's currency tier. A buy click goes through
 * OnBuyHero. Give-currency outfits close the popup and open another screen, while other currencies
 * go through the price data's PreBuyAction, whose callbacks end in OutfitPurchased or
 * OutfitPurchaseFailed. The static actions BuyRoleSuccess and BuyFailRole let other code react to
 * either outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuyHeroPopup : BaseUI
{

    /// <summary>
    /// Raised from OutfitPurchased, which also runs when PreBuyAction calls its fail callback,
    /// because that callback passes null into OutfitPurchased.
    /// </summary>
    public static Action BuyRoleSuccess;

    [SerializeField]
    private Button buyButton;

    [SerializeField]
    private Button disBuyButton;

    [SerializeField]
    private Button loginFacebackButton;
    [SerializeField]
    private Button claimButton;
    [SerializeField]
    private GameObject loginFacebackText;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text abilitysContentText;

    [SerializeField]
    private PriceWithIcon priceWithIcon;

    [SerializeField]
    private GameObject buyUpWithIcon;

    [SerializeField]
    private Text buyGiveWithIcon;

    [SerializeField]
    private PriceWithIcon disPriceWithIcon;

    /// <summary>
    /// Raised only from OutfitPurchaseFailed, after a store item reports a failed purchase.
    /// </summary>
    public static Action BuyFailRole;
    public static Action  ChooseBuddyMan;

    public override void OnEnable ()
    {
        base.OnEnable ();
        // Listeners are added here and removed in OnDisable, so each enable leaves exactly one
        // handler on each button instead of piling up across re-opens.
        buyButton.onClick.AddListener(OnBuyHero);
        backButton.onClick.AddListener(OnBack);
        closeButton.onClick.AddListener(OnCloseclicked);
    }

    public override void OnDisable ()
    {
        base.OnDisable ();
        buyButton.onClick.RemoveListener(OnBuyHero);
        backButton.onClick.RemoveListener(OnBack);
        closeButton.onClick.RemoveListener (OnCloseclicked);
    }

    /// <summary>
    /// Called when [claim].
  /// </summary>
    void OnClaim ()
    {
        // GetGunById returns null when no gun matches, so the Rambo gun must be present in
        // ShootingGuns for the IsBought check below to work.
        Gun heroGun = GetGunById (GunID.Rambo);
        if (!heroGun.IsBought) {
            heroGun.GunPurchased (null);
            LLParseManagerOURS.Instance.BuyBuddyMan ();
        }
        
        CloseAndNoOpenPreWind (true);
    }


    /// <summary>
    /// Gets the gun by identifier.
  /// </summary>
  /// <returns>The gun by identifier.</returns>
  /// <param name="id">Identifier.</param>
    Gun GetGunById (GunID id)
    {
        // Linear scan that keeps overwriting result, so if several guns share an id the last one
        // wins; it returns null when none match.
        var allguns = GunViewController.Instance.ShootingGuns;
        Gun result = null;
        for (int i = 0; i < allguns.Length; i++) {
            if (allguns [i].GunId == id) {
                result = allguns [i];
            }
        }
        return result;
    }

    /// <summary>
    /// Ons the login faceback.
  /// </summary>
    void OnLoginFaceback ()
    {
        FacebookManager.Login (true);
    }

    /// <summary>
    /// Ons the login success event.
  /// </summary>
    private void OnLoginSuccessEvent ()
    {
        // Closes only when both hold: this is the first Facebook login and the Rambo gun is
        // already bought.
        if (Profile.Instance.FirstLoginFacebook () && GunViewController.Instance.GetGunByID (GunID.Rambo).IsBought) {
            CloseAndNoOpenPreWind (true);
        }
    }

    void OnCloseclicked ()
    {
        Debug.LogError ("OnCloseclickedaaaaaaaaaaaaaaaaa");
        CloseAndNoOpenPreWind (true);
    }

    private void OnBack ()
    {
        CloseAndNoOpenPreWind (true);
    }

    public override void Open (bool isClosePreScreen = false)
    {
        base.Open (isClosePreScreen);

        // Enabling the 3D camera and setting the UI camera to clear only depth lets the popup draw
        // over the live scene instead of wiping it.
        ThirdPersonCameraControl.Instance.GetCamera ().enabled = true;
        UIManager.Instance.UICamera.clearFlags = CameraClearFlags.Depth;
    }

    void  OnBuyHero ()
    {
        if (UIManager.Instance.CurrentScreen != null) {
            // The logged label is the outfit id joined to BUY_CHARACTER with a dash, e.g. "Rambo-"
            // followed by that constant.
            DlogManager.DlogButtonOnClick (UIManager.Instance.CurrentScreen.ID, string.Format ("{0}-{1}", OutfitViewController.Instance.CurrentOutfitID, DlogManager.BUY_CHARACTER));
        }


        OutfitViewController outfitManager = OutfitViewController.Instance;
        // An outfit at level 3 ignores the click entirely, after the click has already been logged
        // above.
        if (outfitManager.CurrentOutfit.Level == 3) {
            return;
        }
        PriceData pd = outfitManager.CurrentOutfit.OutfitPriceData;
        // The cast assumes the price data is PriceDataInGame; any other PriceData subtype throws
        // InvalidCastException here.
        PriceTierManager.PriceTier pt = ((PriceDataInGame)pd).PriceTier;
        // Give-currency outfits are never bought here. The popup closes first, then Rambo opens
        // the photo wall upgrade screen, hides the intro effect and turns the rig off, while
        // Sprite opens the bonuses screen; any other id just closes.
        if (pt.Currency == InGameCurrencyType.Give) {
            CloseAndNoOpenPreWind (true);
            if (OutfitViewController.Instance.CurrentOutfitID == OutfitID.Rambo) {
                UIManager.Get (UIScreens.PhotoWallUpgradeUI).Open (true);
                SingletonMonoBehaviour<Intro>.Instance.EffectHide ();
                var curHero = OutfitViewController.Instance.CurrentOutfit;
                SingletonMonoBehaviour<Actor>.Instance.RigController.SetRig (false);
            } else if (OutfitViewController.Instance.CurrentOutfitID == OutfitID.Sprite) {
                UIManager.Get (UIScreens.BonusesUI).Open (true);
            }
            
            return;
        }
        // On failure, PreBuyAction routes to OutfitPurchased with a null item, which closes the
        // popup and raises BuyRoleSuccess.
        Action fail = () => OutfitPurchased (null);
        // Both store events are subscribed before TryBuy, so a result that arrives during TryBuy
        // still reaches a handler.
        Action<StoreKitShopItem> success = (skItem) => {
            skItem.OnItemPurchased += OutfitPurchased;
            skItem.OnItemPurchaseFailed += OutfitPurchaseFailed;
            skItem.TryBuy ();
        };

        outfitManager.CurrentOutfit.OutfitPriceData.PreBuyAction (outfitManager.CurrentOutfit, success, fail);
    }

    void OutfitPurchaseFailed (StoreKitShopItem skItem)
    {
        if (BuyFailRole != null)
            BuyFailRole ();

        if (skItem != null) {
            skItem.OnItemPurchaseFailed -= OutfitPurchaseFailed;
        }
    }

    void ChooseCurrentWeapon ()
    {
        GunViewController.Instance.ChooseGun (GunViewController.Instance.CurrentWeapon.GunId);
    }

    /// <summary>
    /// Unsubscribes itself from the store item first, so a later purchase on the same item does not
    /// reach this popup.
    /// </summary>
    void OutfitPurchased (StoreKitShopItem skItem)
    {
        if (skItem != null) {
            skItem.OnItemPurchased -= OutfitPurchased;
        }

        if (BuyRoleSuccess != null)
            BuyRoleSuccess ();

        CloseAndNoOpenPreWind (true);
    }

    public void UpdatePerksInfo ()
    {

        HeroOutfit heroOutfit = OutfitViewController.Instance.CurrentOutfit;
        // Opening the details marks the outfit as seen, as a side effect of every refresh.
        heroOutfit.IsSee = true;

        titleText.text = LocalisationManager.Instance.GetTextByKey (heroOutfit.GunName);
        abilitysContentText.text = LocalisationManager.Instance.GetTextByKey (heroOutfit.GunDescription);

        Debug.LogError ("about currentHero :" + heroOutfit.outfitId.ToString () + " IsBought:" + heroOutfit.IsBought);


        // A bought outfit shows only the back button. An unbought one shows the buy button and
        // price widgets, and SetBuyState then decides which of those stay visible.
        if (heroOutfit.IsBought) {
            buyButton.gameObject.SetActive (false);
            disBuyButton.gameObject.SetActive (false);
            loginFacebackButton.gameObject.SetActive (false);
            claimButton.gameObject.SetActive (false);
            loginFacebackText.SetActive (false);
            backButton.gameObject.SetActive (true);
        } else {
            backButton.gameObject.SetActive (false);
            buyButton.gameObject.SetActive (true);
            priceWithIcon.gameObject.SetActive (true);
            buyUpWithIcon.gameObject.SetActive (true);

            // The description font is set to 30 only when GameVersionController returns true;
            // otherwise the size is left as it was.
            if (LLParseManagerOURS.Instance.GameVersionController ()) {
                abilitysContentText.fontSize = 30;
            }
            
            SetBuyState (heroOutfit);
        }
    }

    /// <summary>
    /// Resets every optional widget to hidden and shows the buy button, then turns widgets back on
    /// by currency. Give shows the give label, Coins and Gems put the same store sprite on both
    /// price widgets, and RMB hides the icon.
    /// </summary>
    public void SetBuyState (HeroOutfit hero)
    {
        disBuyButton.gameObject.SetActive (false);
        buyGiveWithIcon.gameObject.SetActive (false);
        buyButton.gameObject.SetActive (true);
        loginFacebackButton.gameObject.SetActive (false);
        claimButton.gameObject.SetActive (false);

        loginFacebackText.SetActive (false);

        PriceData pd = hero.OutfitPriceData;
        PriceTierManager.PriceTier pt = ((PriceDataInGame)pd).PriceTier;

        Debug.LogError ("~~~~~~~~~~~~~~~~~~~~~~~priceTier.Currency :" + pt.Currency.ToString ());

        if (pt.Currency == InGameCurrencyType.Give) {
            priceWithIcon.gameObject.SetActive (false);
            buyUpWithIcon.gameObject.SetActive (false);
            buyGiveWithIcon.gameObject.SetActive (true);
            
            UpdateFreeGiveButtonUI ();
        } else {
            if (pt.Currency == InGameCurrencyType.Coins) {
                Sprite tempSprite;
                priceWithIcon.IsIconHidden = false;
                
                Image tempImage = disPriceWithIcon.PriceIcon;
                tempSprite = ResourcesSpriteManager.Instance.GetSpriteByName (ResourcesSpriteManager.SpriteType.Currency, "coins_store");
                priceWithIcon.PriceIcon.sprite = tempSprite;
                tempImage.sprite = tempSprite;
            } else if (pt.Currency == InGameCurrencyType.Gems) {
                priceWithIcon.IsIconHidden = false;
                
                Image tempImage = disPriceWithIcon.PriceIcon;
                Sprite tempSprite;
                
                tempSprite = ResourcesSpriteManager.Instance.GetSpriteByName (ResourcesSpriteManager.SpriteType.Currency, "gems_store");
                priceWithIcon.PriceIcon.sprite = tempSprite;
                tempImage.sprite = tempSprite;
            } else if (pt.Currency == InGameCurrencyType.RMB) {
                priceWithIcon.IsIconHidden = true;
                disPriceWithIcon.SetPrice (pd.PriceString + "元");
                priceWithIcon.SetPrice (pd.PriceString + "元");
            }
        }
        // The price text is written after the branch for every currency, Give included; RMB adds
        // the 元 suffix, so a PriceString of "6" becomes "6元".
        if (pt.Currency == InGameCurrencyType.RMB) {
            disPriceWithIcon.SetPrice (pd.PriceString + "元");
            priceWithIcon.SetPrice (pd.PriceString + "元");
        } else {
            disPriceWithIcon.SetPrice (pd.PriceString);
            priceWithIcon.SetPrice (pd.PriceString);
        }
        
    }



    /// <summary>
    /// Only Rambo and Sprite get a label; for any other outfit the label keeps whatever text it had
    /// before.
    /// </summary>
    private void UpdateFreeGiveButtonUI ()
    {
        if (OutfitViewController.Instance.CurrentOutfitID == OutfitID.Rambo) {
            buyGiveWithIcon.text = LocalisationManager.Instance.GetTextByKey ("gui.heroes.button.freeGive");
        } else if (OutfitViewController.Instance.CurrentOutfitID == OutfitID.Sprite) {
            buyGiveWithIcon.text = LocalisationManager.Instance.GetTextByKey ("gui.heroes.button.SuperVipGive");
        }
    }

    public override void UpdateUI ()
    {
        UpdatePerksInfo ();
    }
}
