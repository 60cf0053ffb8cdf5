/*
 * Popup for unlocking a map zone, configured by SetUnclockConfig with a 1-based zone number, the
 * keys needed and a gate price. Whether the zone's last entry, its boss node, has stars decides
 * which root is shown, whether close is available, and which hint text appears. The pay button
 * tries to buy the gate with a temporary ShopItem. The invite button either closes the popup or
 * starts a login. Both close paths hide with a callback that opens the zone's gate. A static
 * invited-friends event keeps the remaining-friends text current while enabled.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIUnlockPopup : GUIPopup
{
    [SerializeField]
    tk2dUIItem buttonOk;
    [SerializeField]
    tk2dUIItem inviteMoreFriendsButton;
    [SerializeField]
    tk2dUIItem payToUnlockButton;

    [SerializeField]
    tk2dTextMesh titleText;
    [SerializeField]
    tk2dTextMesh keyCount;

	[SerializeField]
	tk2dTextMesh unlockForGems;
	[SerializeField]
	tk2dSprite icon;

    [SerializeField]
    tk2dTextMesh friendsText;
    [SerializeField]
    tk2dTextMesh hintText;
    [SerializeField]
    tk2dSprite keySprite;
    /// <summary>
    /// Number of invited friends the zone requires; FriendsLeft counts down from it.
    /// </summary>
    [SerializeField]
    int friendsToInviteCount;
    
    [SerializeField]
    Transform readyRoot;
    [SerializeField]
    Transform notReadyRoot;

    [SerializeField]
    Transform closeButtonTransform;

    [SerializeField]
    List<string> areaSpriteNames;
    
    const string SWRVE_ZONE_UNLOCK_KEY = "Zone.Unlock.";
    const string MISSION_MESSAGE = "gui.unlockzone.message_mission";
    const string COLLECT_MESSAGE = "gui.unlockzone.message_collect";
    const string KEYS_MESSAGE = "gui.unlockzone.message_keys";
    const string UNLOCK_MESSAGE = "gui.unlockzone.message_unlock";
    const string AND_MESSAGE = "gui.unlockzone.message_and";
    const string FRIENDS_UNLOCK_TEXT = "gui.unlockzone.invitefriends";
    const string CAN_OPEN_TEXT = "gui.unlockzone.canopentext";
    const string UNLOCK_TITLE = "gui.unlockzone.title";
    const string UNLOCK_ZONE = "gui.unlockzone.zone";

    /// <summary>
    /// 1-based zone number; every lookup in ZoneControllers subtracts 1.
    /// </summary>
    int ScreenOpenedOnZone {
        get;
        set;
    }

    int KeyNeededToOpen {
        get;
        set;
    }

    int FriendsLeft {
        get;
        set;
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();

        buttonOk.OnClick += ClosePopup;
        inviteMoreFriendsButton.OnClick += InviteFriendsUnlock;
        payToUnlockButton.OnClick += PayUnlock;
        
        FacebookManager.OnInvitedFriendsChanged += UpdateInviteText;
    }
	
    protected override void OnDisable ()
    {
        base.OnDisable ();

        buttonOk.OnClick -= ClosePopup;
        inviteMoreFriendsButton.OnClick -= InviteFriendsUnlock;
        payToUnlockButton.OnClick -= PayUnlock;

        FacebookManager.OnInvitedFriendsChanged -= UpdateInviteText;
    }
    /// <summary>
    /// Passed to Hide as the finish callback, so the gate opens after the popup has hidden.
    /// </summary>
    void CloseWithOpenGateEvent (GUIControl control)
    {
        SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers [ScreenOpenedOnZone - 1].OpenGate ();
    }

    void ClosePopup ()
    {
        Hide ();
    }

    /// <summary>
    /// Acts only when the boss node has stars. gateOpenPrice is whatever the last SetUnclockConfig
    /// stored.
    /// </summary>
    void PayUnlock ()
    {
        List<GUILevelEntryNew> entries = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers [ScreenOpenedOnZone - 1].ZoneEntries;
        int starsForBossMission = SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars (entries [entries.Count - 1].LevelNumber);
        if (starsForBossMission != 0) {
            // The temporary item is parented under the ShopManager so it can price and buy. It is
            // destroyed on both outcomes, so no item is left behind.
            GameObject go = new GameObject("UnlockGateShopItem");
            ShopItem shopItem = go.AddComponent<ShopItem>();
            go.transform.parent = SingletonMonoBehaviour<ShopManager>.Instance.transform;
            shopItem.UpdatePriceTier(gateOpenPrice);
            bool bought = shopItem.TryBuy();
            if(bought){
                Destroy(go);
                this.Hide(CloseWithOpenGateEvent);
            }else{
                Destroy(go);
            }
        }
    }

    void InviteFriendsUnlock ()
    {
        List<GUILevelEntryNew> entries = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers [ScreenOpenedOnZone - 1].ZoneEntries;
        int starsForBossMission = SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars (entries [entries.Count - 1].LevelNumber);
        // Closing needs both a completed boss node and no friends left; otherwise the login branch
        // runs.
        bool closePopupFlag = starsForBossMission != 0 && FriendsLeft == 0;
        if (closePopupFlag) {
            Hide (CloseWithOpenGateEvent);
        } else {

            // A logged-in user with a current user does nothing here. Only the not-logged-in case
            // calls Login.
            if (FacebookManager.IsLoggedIn && FacebookUser.CurrentUser != null) {
            } else if (!FacebookManager.IsLoggedIn) {
                FacebookManager.Login (false);
            }

        }
    }

    void UpdateInviteText ()
    {
        // Counts only friends invited for this popup's zone, so ScreenOpenedOnZone must be set
        // first.
        List<FacebookUser> invitedfriends = FacebookManager.InvitedFriends.FindAll(t => t.zoneUnlockGateID == ScreenOpenedOnZone);
        if (invitedfriends != null && invitedfriends.Count > 0) {
            // With 3 required and 1 invited, 2 are left; with 5 invited, 0 are left.
            FriendsLeft = friendsToInviteCount > invitedfriends.Count ? Mathf.Clamp (friendsToInviteCount - invitedfriends.Count, 0, friendsToInviteCount) : 0;
        } else {
            FriendsLeft = friendsToInviteCount;
        }
        // Zero friends left swaps the invite text for the can-open text.
        friendsText.text = FriendsLeft > 0 ? LocalisationManager.Instance.GetTextByKey(FRIENDS_UNLOCK_TEXT).Replace("%tag_target%", FriendsLeft.ToString()) : LocalisationManager.Instance.GetTextByKey(CAN_OPEN_TEXT);
    }

    void ShowRoot (bool ready, bool notReady)
    {
        readyRoot.gameObject.SetActive (ready);
        notReadyRoot.gameObject.SetActive (notReady);
    }
    /// <summary>
    /// Set by SetUnclockConfig and read by PayUnlock.
    /// </summary>
    PriceTierManager.PriceTier gateOpenPrice;
    /// <summary>
    /// Zone numbers are 1-based: zone 2 uses areaSpriteNames[1], ZoneControllers[1] and the
    /// localisation key UNLOCK_ZONE followed by 2.
    /// </summary>
    public void SetUnclockConfig (int currentZone, int neededKeys, NodeTypes nodeType, PriceTierManager.PriceTier price)
    {
        ScreenOpenedOnZone = currentZone;

        iconToPreloadName = areaSpriteNames [currentZone - 1];
        string zoneName = LocalisationManager.Instance.GetTextByKey (UNLOCK_ZONE + currentZone);
        titleText.text = LocalisationManager.Instance.GetTextByKey (UNLOCK_TITLE) + " " + zoneName;
        List<GUILevelEntryNew> entries = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.ZoneControllers [currentZone - 1].ZoneEntries;
        // The last zone entry is treated as the boss node; its completed stars gate the ready
        // layout.
        int starsForBossMission = SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars ( entries[entries.Count - 1].LevelNumber);
        // The close button is shown only with the ready root, so a not-ready popup can be closed
        // only with the ok button.
        if (starsForBossMission != 0) {
            ShowRoot (true, false);
            closeButtonTransform.gameObject.SetActive (true);
        } else {
            ShowRoot (false, true);
            closeButtonTransform.gameObject.SetActive (false);
        }
        // Runs after ScreenOpenedOnZone is set, because the friend filter uses it.
        UpdateInviteText ();

        int currentKeys = Profile.Instance.MapData.TotalNodeStarsCount;
        KeyNeededToOpen = neededKeys;

		gateOpenPrice = price;
		unlockForGems.text = price.CurrencyAmoount.ToString();
		
		// Gems prices use the gems icon; every other currency uses the coins icon.
		icon.SetSprite(price.Currency == InGameCurrencyType.Gems ? "gems_store" : "coins_store");
        keyCount.text = "<color=\"#666666FF\">" + currentKeys + "<color=\"#BBBBBBFF\"> / " + neededKeys;
        string keyMessage = LocalisationManager.Instance.GetTextByKey(KEYS_MESSAGE);  
        // With 30 needed and 12 held, 18 remain; holding 40 clamps to 0.
        int keysToCollect = Mathf.Clamp (neededKeys - currentKeys, 0, neededKeys);   
        keyMessage = keyMessage.Replace("%tag_key%" , keysToCollect.ToString());
        string missionMessage;
        // An incomplete boss node shows the blue mission message without the key count. Otherwise
        // the collect message and the key message are shown.
        if (starsForBossMission == 0) {
            missionMessage = "<color=\"#0EB0EAFF\">" + LocalisationManager.Instance.GetTextByKey(MISSION_MESSAGE);
        } else {
            missionMessage = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(COLLECT_MESSAGE) + keyMessage;
        }
        // The unlock sentence with the zone name is always appended in grey.
        missionMessage = missionMessage + "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(UNLOCK_MESSAGE).Replace("%tag_target%", zoneName);
        hintText.text = missionMessage;
        
        keySprite.SetSprite(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.KeyControl.ZoneStarSpriteName);
    }
}
