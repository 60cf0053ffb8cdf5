/*
 * Popup for the gun currently selected in GunViewController. UpdateUI fills the localized name and
 * description and then calls UpdatePerksInfo. A bought gun gets a back button; an unbought gun
 * goes to SetBuyState, which picks a priced buy button or a free-give button from the price tier
 * currency. Buying hands the gun's price data two actions, a direct purchase and a store purchase,
 * and both success paths end in OutfitPurchased, which raises BuyGunSuccess and closes the popup.
 * Listeners are added in OnEnable and removed in OnDisable, so reopening the popup does not stack
 * them.
 */
using System;
using GA.PVESystem;
using GA.Subsystems.GameOutfits;
using UnityEngine;
using UnityEngine.UI;

public class BuyGunPopup : BaseUI {
    
    /// <summary>
    /// Static hook raised after a successful purchase from either the direct or the store path.
    /// </summary>
    public static Action BuyGunSuccess;

    [SerializeField] private Button buyButton;
    [SerializeField] private Button giveButton;

    [SerializeField] private Button disBuyButton;
    [SerializeField] private Button loginFacebackButton;
    [SerializeField] private Button claimButton;
    [SerializeField] private GameObject loginFacebackText;
    [SerializeField] private Button backButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private Text titleText;
    [SerializeField] private Text abilitysContentText;
    [SerializeField] private Text giveText;
    [SerializeField] private PriceWithIcon priceWithIcon;
    [SerializeField] private PriceWithIcon disPriceWithIcon;

    /// <summary>
    /// Static hook raised when a store purchase fails.
    /// </summary>
    public static Action BuyFailRole;
    public static Action ChooseBuddyMan;

    
    /// <summary>
    /// Paired with OnDisable, which removes exactly these four listeners.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        
        buyButton.onClick.AddListener(OnBuyGun);
        giveButton.onClick.AddListener(OnGiveGun);
        backButton.onClick.AddListener(OnBack);
        closeButton.onClick.AddListener(OnCloseclicked);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        buyButton.onClick.RemoveListener(OnBuyGun);
        giveButton.onClick.RemoveListener(OnGiveGun);
        backButton.onClick.RemoveListener(OnBack);
        closeButton.onClick.RemoveListener(OnCloseclicked);
    }

    /// <summary>
    /// Marks the Rambo gun as purchased with no store item and notifies LLParseManagerOURS, but
    /// only when the gun is not already bought. The popup closes in both cases.
    /// </summary>
    private void OnClaim()
    {
        Gun gun = GetGunById(GunID.Rambo);
        if (gun.IsBought == false)
        {
            gun.GunPurchased(null);
            LLParseManagerOURS.Instance.BuyBuddyMan();
        }
        CloseAndNoOpenPreWind(true);
    }

    /// <summary>
    /// Linear scan of ShootingGuns that keeps the last matching entry and returns null when no gun
    /// has the id.
    /// </summary>
    private Gun GetGunById(GunID id)
    {
        var allGuns = GunViewController.Instance.ShootingGuns;
        Gun gun = null;
        for (int i = 0; i < allGuns.Length; i++)
        {
            if (allGuns[i].GunId == id)
            {
                gun = allGuns[i];
            }
        }
        return gun;
    }

    private void OnLoginFaceback()
    {
        FacebookManager.Login(true);
    }

    /// <summary>
    /// Closes the popup only when this is the first Facebook login and the Rambo gun is already
    /// bought.
    /// </summary>
    private void OnLoginSuccessEvent()
    {
        if (Profile.Instance.FirstLoginFacebook() && GunViewController.Instance.GetGunByID(GunID.Rambo).IsBought)
        {
            CloseAndNoOpenPreWind(true);
        }
    }

    private void OnCloseclicked()
    {
        Debug.LogError("OnCloseclickedaaaaaaaaaaaaaaaaa");
        CloseAndNoOpenPreWind(true);
    } 
    
    private void OnBack()
    {       
        CloseAndNoOpenPreWind(true);
    }

    /// <summary>
    /// Enables the scene camera and sets the UI camera to clear only depth, so the UI draws over
    /// the rendered scene instead of wiping its colour.
    /// </summary>
    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);
        ThirdPersonCameraControl.Instance.GetCamera().enabled = true;
        UIManager.Instance.UICamera.clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// Logs the click, then stops without buying when the current weapon's level is 3. Otherwise
    /// PreBuyAction receives the weapon and both purchase actions.
    /// </summary>
    private void OnBuyGun()
    {
        
        if (UIManager.Instance.CurrentScreen != null)
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, $"{GunViewController.Instance.CurrentGunID}-{DlogManager.BUY_CHARACTER}");
        }
        
        GunViewController weaponControl = GunViewController.Instance;
        if (weaponControl.CurrentWeapon.Level == 3){
            return;
        }
        // Direct path: it logs the upgrade and calls OutfitPurchased with null, which skips the
        // store unsubscribe and still raises success and closes.
        Action preAction = () =>
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID + "-UpgradeOutfit-" + weaponControl.CurrentWeapon.GunId + "." + weaponControl.CurrentWeapon.Level);
            OutfitPurchased(null);
        };
        // Both handlers are attached before TryBuy so either result is caught. Each handler
        // detaches only its own subscription.
        Action<StoreKitShopItem> buyAction = skItem =>
        {
            skItem.OnItemPurchased += OutfitPurchased;
            skItem.OnItemPurchaseFailed += OutfitPurchaseFailed;
            skItem.TryBuy();
        };
        weaponControl.CurrentWeapon.GunPriceData.PreBuyAction(weaponControl.CurrentWeapon, buyAction, preAction);
    }

    /// <summary>
    /// For Rambo, opens the photo wall upgrade screen, hides the intro effect, turns the rig off
    /// and logs the action. For Sprite, opens the bonuses screen. Other gun ids do nothing.
    /// </summary>
    private void OnGiveGun(){
        if (GunViewController.Instance.CurrentGunID == GunID.Rambo)
        {
            UIManager.Get(UIScreens.PhotoWallUpgradeUI).Open(true);
            Intro.Instance.EffectHide();
            HeroOutfit outfit = OutfitViewController.Instance.CurrentOutfit;
            Actor.Instance.RigController.SetRig(false);//设置枪的状态
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, $"{OutfitViewController.Instance.CurrentOutfitID}-{DlogManager.GUN_FREE_GIVE}");
        }else if (GunViewController.Instance.CurrentGunID == GunID.Sprite)
        {
            UIManager.Get(UIScreens.BonusesUI).Open(true);
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, $"{OutfitViewController.Instance.CurrentOutfitID}-{DlogManager.GUN_FREE_GIVE}");
        }

    }
    
    /// <summary>
    /// Raises BuyFailRole if anyone listens, then detaches from the failure event when a store item
    /// is given.
    /// </summary>
    private void OutfitPurchaseFailed(StoreKitShopItem skItem)
    {
        if (BuyFailRole != null){
            BuyFailRole();
        }
        if (skItem != null){
            skItem.OnItemPurchaseFailed -= OutfitPurchaseFailed;
        }
    }

    /// <summary>
    /// Reselects the current weapon by its own id.
    /// </summary>
    private void ChooseCurrentWeapon()
    {
        GunViewController.Instance.ChooseGun(GunViewController.Instance.CurrentWeapon.GunId);
    }

    /// <summary>
    /// Accepts null from the direct path; only a real store item is unsubscribed before
    /// BuyGunSuccess fires and the popup closes.
    /// </summary>
    private void OutfitPurchased(StoreKitShopItem skItem){
        if (skItem != null){
            skItem.OnItemPurchased -= OutfitPurchased;
        }
        if (BuyGunSuccess != null){
            BuyGunSuccess();
        }
        CloseAndNoOpenPreWind(true);
    }

    /// <summary>
    /// Marks the gun as seen. A bought gun shows only the back button among the purchase controls.
    /// An unbought gun shows the buy button, and SetBuyState then refines that choice.
    /// </summary>
    public void UpdatePerksInfo()
    {
        if (LLParseManagerOURS.Instance.GameVersionController())
        {
            abilitysContentText.fontSize = 30;
        }
        var gun = GunViewController.Instance.CurrentWeapon;
        gun.IsSee = true;
        if (gun.IsBought)
        {
            disBuyButton.gameObject.SetActive(false);
            loginFacebackButton.gameObject.SetActive(false);
            claimButton.gameObject.SetActive(false);
            loginFacebackText.SetActive(false);
            buyButton.gameObject.SetActive(false);
            backButton.gameObject.SetActive(true);
        }
        else
        {
            disBuyButton.gameObject.SetActive(false);
            loginFacebackButton.gameObject.SetActive(false);
            claimButton.gameObject.SetActive(false);
            loginFacebackText.SetActive(false);
            backButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
            SetBuyState(gun);
        }
    }
    
    /// <summary>
    /// Expects GunPriceData to be a PriceDataInGame; the direct cast throws otherwise. The give
    /// button is hidden first and shown again only for the Give currency.
    /// </summary>
    public void SetBuyState(Gun gun){
        var priceData = gun.GunPriceData;
        var priceTier = ((PriceDataInGame)priceData).PriceTier;
        giveButton.gameObject.SetActive(false);
        if (priceTier.Currency == InGameCurrencyType.Give)
        {
            buyButton.gameObject.SetActive(false);
            UpdateFreeGiveButtonUI();
        }else{
            // Coins and gems put the same store sprite on both price widgets. RMB hides the icon
            // and appends a currency suffix to the text instead, so price string 6 is shown as 6元.
            if (priceTier.Currency == InGameCurrencyType.Coins){
                priceWithIcon.IsIconHidden = false;
                var priceImg = disPriceWithIcon.PriceIcon;
                var sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "coins_store");
                priceWithIcon.PriceIcon.sprite = sprite;
                priceImg.sprite = sprite;

            }else if (priceTier.Currency == InGameCurrencyType.Gems){
                priceWithIcon.IsIconHidden = false;
                var priceImg = disPriceWithIcon.PriceIcon;
                var sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Currency, "gems_store");
                priceWithIcon.PriceIcon.sprite = sprite;
                priceImg.sprite = sprite;
            }else if (priceTier.Currency == InGameCurrencyType.RMB){
                priceWithIcon.IsIconHidden = true;
            }
            disBuyButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
            loginFacebackButton.gameObject.SetActive(false);
            claimButton.gameObject.SetActive(false);
            loginFacebackText.SetActive(false);
            if (priceTier.Currency == InGameCurrencyType.RMB)
            {
                disPriceWithIcon.SetPrice(priceData.PriceString + "元", false);
                priceWithIcon.SetPrice(priceData.PriceString + "元", false);
            }else{
                disPriceWithIcon.SetPrice(priceData.PriceString, false);
                priceWithIcon.SetPrice(priceData.PriceString, false);
            }
        }
    }

    /// <summary>
    /// Chooses the label by gun id. For ids other than Rambo and Sprite the button is shown with
    /// its previous text.
    /// </summary>
    private void UpdateFreeGiveButtonUI()
    {
        giveButton.gameObject.SetActive(true);
        if (GunViewController.Instance.CurrentGunID == GunID.Rambo)
        {
            giveText.text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.freeGive");
        }else if (GunViewController.Instance.CurrentGunID == GunID.Sprite)
        {
            giveText.text = LocalisationManager.Instance.GetTextByKey("gui.heroes.button.SuperVipGive");
        }
        
    }

    /// <summary>
    /// GunName and GunDescription are used as localisation keys, not as display text.
    /// </summary>
    public override void UpdateUI()
    {
        Gun gun = GunViewController.Instance.CurrentWeapon;
        titleText.text = LocalisationManager.Instance.GetTextByKey(gun.GunName);
        abilitysContentText.text = LocalisationManager.Instance.GetTextByKey(gun.GunDescription);
        UpdatePerksInfo();
    }


}
