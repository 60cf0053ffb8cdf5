/*
 * Shows a pre-game booster button either as free uses left or as a price. UpdateContent reads the
 * available count from BoosterManager and sets IsAvailableStateActivated. That setter fills the
 * count or the icon and price, toggles which elements are visible, starts the bounce in the free
 * state and sets the localized title. Pressing the button hides the bounce and all four elements.
 * BoosterInfo is looked up again on every access, so each value reflects the manager's current
 * data.
 */
using System;
using UnityEngine;

public class PreGameBoosterPriceView : MonoBehaviour
{
    #region Constants
    private const string AVAILABLE_COUNT_PREFIX = "x";
    private const string HEADSTART_TITLE_KEY = "gui.boosters.headstart";
    private const string BONUS_MULTIPLIER_TITLE_KEY = "gui.boosters.multiplierBooster";
    private const string BONUS_AMMO_TITLE_KEY = "gui.boosters.ammo";
    #endregion
    
    #region Inspector serialized fields
    //Serialized in inspector to attach to booster object
    [SerializeField]
    private BoosterType boosterType;
    [SerializeField]
    private GUICustomizablePanelButton targetButton;
    [SerializeField]
    private tk2dTextMesh title;
    [SerializeField]
    private tk2dTextMesh price;
    [SerializeField]
    private tk2dTextMesh availableCount;
    [SerializeField]
    private GameObject useText;
    [SerializeField]
    private tk2dSprite icon;
    #endregion

    #region Member fields
    //bounce control that should bounce when we have available 
    //count of boosters or should not otherwise.
    private GUIBounceControl bounceControl;
    private bool isAvailableStateActivated;
    #endregion
    
    #region Unity interface
    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps exactly one handler attached across
    /// repeated enable cycles.
    /// </summary>
    private void OnEnable()
    {
        targetButton.OnPressed += TargetButton_OnPressed;
    }

    private void OnDisable()
    {
        targetButton.OnPressed -= TargetButton_OnPressed;
    }
    #endregion
    
    #region Public methods
    public void UpdateContent()
    {
        //If free booster is available then set up the according state
        if (BoosterInfo.AvailableCount > 0)
        {
            IsAvailableStateActivated = true;
            targetButton.IsFreeUseAvailable = true;
        }
        else
        {
            IsAvailableStateActivated = false;
            targetButton.IsFreeUseAvailable = false;
        }
    }
    #endregion
    
    #region Helpers
    private bool IsAvailableStateActivated
    {
        get
        {
            return isAvailableStateActivated;
        }
        
        set
        {
            // The setter does the work: it writes the field and also rebuilds every visible
            // element for the chosen state.
            isAvailableStateActivated = value;
            
            //If need to switch on the free to use state
            if (value)
            {
                //Update available count and bounce state
                availableCount.text = AVAILABLE_COUNT_PREFIX + BoosterInfo.AvailableCount;
                IsBounceActivated = true;
            }
            //If need to switch on the booster not free to use state
            else
            {
                //Update icon and price
                icon.SetSprite(BoosterInfo.InGameCurrencyType == InGameCurrencyType.Coins ? "coins_store" : "gems_store");
                price.text = BoosterInfo.Price.ToString();
                
                // The price text has just changed, so the icon and price are laid out again around
                // the new width.
                UpdatePricePosition();
            }
            
            //Switch on/off elements according to current targetState
            availableCount.gameObject.SetActive(value);
            useText.SetActive(value);
            icon.gameObject.SetActive(!value);
            price.gameObject.SetActive(!value);
            
            //Set up title
            SetUpTitle();
        }
    }
    
    private BoosterShopItem BoosterInfo
    {
        get
        {
            return BoosterManager.Instance.GetBoosterByType(boosterType);
        }
    }
    
    private GUIBounceControl BounceControl
    {
        get
        {
            // Looked up lazily and cached; if no child bounce control exists, IsBounceActivated
            // does nothing.
            if (bounceControl == null)
            {
                bounceControl = GetComponentInChildren<GUIBounceControl>();
            }
            
            return bounceControl;
        }
    }

    private bool IsBounceActivated
    {
        set
        {
            if (BounceControl != null)
            {
                if (value)
                {
                    BounceControl.Show();
                }
                else
                {
                    BounceControl.Hide();
                }
            }
        }
    }
    
    private void SetUpTitle()
    {
        //Setup title with corresponded localized value
        if (boosterType == BoosterType.Headstart)
        {
            title.text = LocalisationManager.Instance.GetTextByKey(HEADSTART_TITLE_KEY);
        }
        
        else if (boosterType == BoosterType.AmmoBonus)
        {
            // The ammo title shows the number of shots the current weapon gets at its current ammo
            // booster upgrade count.
            string localized = LocalisationManager.Instance.GetTextByKey(BONUS_AMMO_TITLE_KEY);
            GunViewController gun = GunViewController.Instance;
            title.text = localized.Replace("%tag_target%", 
                gun.CurrentWeapon.GetShotsForValue(gun.CurrentWeapon.CurrentAmmoBoosterUpgradeCount).ToString());
        }

        else
        {
            // Any booster type other than Headstart and AmmoBonus gets the multiplier title with
            // its current boost value.
            string localized = LocalisationManager.Instance.GetTextByKey(BONUS_MULTIPLIER_TITLE_KEY);
            title.text = localized.Replace("%tag_target%", BoosterInfo.CurrentBoostValue.ToString());
        }
    }
    
    //Calculates position for components
    private void UpdatePricePosition()
    {
        float priceWidth = price.CurrentMeshBounds.size.x;
        float iconWidth = icon.GetBounds().size.x;
        float overallWidth = priceWidth + iconWidth;
        
        // Centres icon plus price as one group on the local origin. Example: priceWidth 2 and
        // iconWidth 1 give overallWidth 3, iconOffsetX -1.5 and priceOffsetX -1.5 + 1 + 1 = 0.5.
        // Only x changes; y and z are kept.
        float iconOffsetX = -overallWidth / 2;
        float priceOffsetX = iconOffsetX + iconWidth + priceWidth / 2;
        
        Transform iconTransform = icon.transform;
        Transform priceTransform = price.transform;
        
        iconTransform.localPosition = new Vector3(iconOffsetX, 
            iconTransform.localPosition.y, iconTransform.localPosition.z);
        
        priceTransform.localPosition = new Vector3(priceOffsetX, 
            priceTransform.localPosition.y, priceTransform.localPosition.z);
    }
    #endregion
    
    #region Event handlers
    private void TargetButton_OnPressed()
    {
        //Turn off sprites
        IsBounceActivated = false;
        availableCount.gameObject.SetActive(false);
        useText.SetActive(false);
        icon.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
    }
    #endregion
}
