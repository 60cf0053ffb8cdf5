/*
 * Popup that urges the player to upgrade one shop item. Assigning ShopItem shows the upgradable
 * item view only for an UpgradableShopItem and refreshes its description. Each purchase updates
 * the result-screen count on the game over screen and refreshes the text. Reaching max level
 * schedules a delayed hide, which AfterHideAction cancels if the popup hides first.
 */
using UnityEngine;

public class GUIUpgradeSuggestionPopup : GUIPopup
{
    const int CELL_HEIGHT = 180;
    
    [SerializeField]
    ShopItem shopItem;
    [SerializeField]
    GUIUpgradableShopItem upgradabelitemRepresentation;
    const string GET_KEY = "force.upgrade.get";
    [SerializeField]
    tk2dTextMesh upgradeDescription;

    protected override void OnEnable ()
    {
        // Purchases made in the embedded item view arrive through HandleOnItemBought.
        upgradabelitemRepresentation.OnItemBought += HandleOnItemBought;
        
        base.OnEnable ();
    }
    
    /// <summary>
    /// Updates the opened result-screen count before closing.
    /// </summary>
    protected override void CloseButtonClicked ()
    {
        GUIResultScreenControl.UpdateOpenedResultScreensCount(true);
        base.CloseButtonClicked ();
    }

    public ShopItem ShopItem {
        get {
            return shopItem;
        }
        set {
            shopItem = value;
            if (shopItem != null && shopItem is UpgradableShopItem) {
                UpdateItemDescription();
                upgradabelitemRepresentation.gameObject.SetActive(true);
            }else{
                upgradabelitemRepresentation.gameObject.SetActive(false);
            }
        }
    }
    protected override void PreShowActions ()
    {
        base.PreShowActions ();
        // Reassigns through the setter so the type check, description and visibility run again for
        // the current item.
        ShopItem = shopItem;
        upgradabelitemRepresentation.ShopItemInfo = shopItem;
        // The view's layout is rebuilt after its item info changes.
        upgradabelitemRepresentation.Layouter.UpdateLayout();
        VoiceoverManager.Instance.Play("encouragement-to-upgrade");
    }
    
    void HandleOnItemBought ()
    {
        // Only on the game over screen does a purchase update the result-screen count.
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.GameOverUI)
            GUIResultScreenControl.UpdateOpenedResultScreensCount(false);
        
        if (upgradabelitemRepresentation.gameObject.activeSelf &&
            upgradabelitemRepresentation.ShopItemInfo != null && upgradabelitemRepresentation.ShopItemInfo is UpgradableShopItem) {
            
            UpgradableShopItem currentItem = (UpgradableShopItem)upgradabelitemRepresentation.ShopItemInfo;
            // At max level, the popup hides after a delay of 2 through the Scheduler, which is
            // keyed to this popup.
            if (currentItem.IsMaxLevelReached) {
                SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay (this, () => {
                    base.Hide ();
                }, 2);
            }
        } 
        UpdateItemDescription ();   
    }

    /// <summary>
    /// shopItem must be an UpgradableShopItem, because the explicit cast throws
    /// InvalidCastException otherwise.
    /// </summary>
    void UpdateItemDescription() {
        UpgradableShopItem upgradableShopItem = (UpgradableShopItem)shopItem;
        if (upgradableShopItem.ConnectedAbility != null) {
            string upgradTileString = upgradableShopItem.ConnectedAbility.UpdateShopDescription ();
            // The get prefix is added only while the ability can still be upgraded.
            upgradeDescription.text = upgradableShopItem.ConnectedAbility.CanMakeUpgrade ? 
                LocalisationManager.Instance.GetTextByKey (GET_KEY) + upgradTileString : upgradTileString;
        } else {
            string boosterDescription = SingletonMonoBehaviour<BoosterManager>.Instance.GetDescriptionByType (upgradableShopItem.ConnectedBooster, BoosterDescriptionType.NextLevel);   
            // A booster upgraded to max shows the bare description; otherwise the get prefix comes
            // first.
            upgradeDescription.text = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType (upgradableShopItem.ConnectedBooster).IsBoosterUpgradedToMax ? 
                boosterDescription :
                LocalisationManager.Instance.GetTextByKey (GET_KEY) + boosterDescription;
        }
    }
    
    protected override void AfterHideAction ()
    {
        // Cancels a pending delayed hide so it cannot fire after the popup is already hidden.
        SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleAllMethodForTarget (this);
        base.AfterHideAction ();
    }
}
