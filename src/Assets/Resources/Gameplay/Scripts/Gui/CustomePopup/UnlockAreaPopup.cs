/*
 * Shows what a map zone still needs before its gate opens and offers two ways to open it: paying a
 * price tier or inviting enough friends. SetUnclockConfig must run first, because every handler
 * uses the zone number it stores as a 1-based index into the zone controllers. A zone counts as
 * ready when the last entry in that zone has any completed stars. Readiness chooses which root and
 * close button show and the hint text, and it decides whether paying or the invite shortcut can
 * open the gate. The friend count is recomputed on configuration and whenever the invited-friends
 * list changes while the popup is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockAreaPopup : BaseUI
{
    private const string SWRVE_ZONE_UNLOCK_KEY = "Zone.Unlock.";
    private const string MISSION_MESSAGE = "gui.unlockzone.message_mission";
    private const string COLLECT_MESSAGE = "gui.unlockzone.message_collect";
    private const string KEYS_MESSAGE = "gui.unlockzone.message_keys";
    private const string UNLOCK_MESSAGE = "gui.unlockzone.message_unlock";
    private const string AND_MESSAGE = "gui.unlockzone.message_and";
    private const string FRIENDS_UNLOCK_TEXT = "gui.unlockzone.invitefriends";
    private const string CAN_OPEN_TEXT = "gui.unlockzone.canopentext";
    private const string UNLOCK_TITLE = "gui.unlockzone.title";
    private const string UNLOCK_ZONE = "gui.unlockzone.zone";

    [SerializeField]
    private GameObject buttonOk;
    [SerializeField]
    private GameObject inviteMoreFriendsButton;
    [SerializeField]
    private GameObject payToUnlockButton;
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text keyCount;
    [SerializeField]
    private Text unlockForGems;
    [SerializeField]
    private Text friendsText;
    [SerializeField]
    private Text hintText;
    [SerializeField]
    private Image keySprite;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private RawImage iconToPreload;
    /// <summary>
    /// Number of invited friends a zone needs; UpdateInviteText counts down from it.
    /// </summary>
    [SerializeField]
    private int friendsToInviteCount;
    [SerializeField]
    private Transform readyRoot = default(Transform);
    [SerializeField]
    private Transform notReadyRoot = default(Transform);
    [SerializeField]
    private Transform closeButtonTransform = default(Transform);

    [SerializeField]
    private List<string> areaSpriteNames;

    /// <summary>
    /// Set to true once the gate has been opened from this popup, whether by paying or by friends.
    /// </summary>
    public bool isPayUnlock = false;

    private PriceTierManager.PriceTier gateOpenPrice;

    /// <summary>
    /// 1-based zone number: zone 1 reads ZoneControllers[0] and areaSpriteNames[0].
    /// </summary>
    private int ScreenOpenedOnZone { get; set; }

    private int KeyNeededToOpen { get; set; }

    private int FriendsLeft { get; set; }

    void Start()
    {
        UIEventListener.Get(buttonOk).onClick += ClosePopup;
        UIEventListener.Get(closeButtonTransform.gameObject).onClick += ClosePopup;
        UIEventListener.Get(inviteMoreFriendsButton).onClick += InviteFriendsUnlock;
        UIEventListener.Get(payToUnlockButton).onClick += PayUnlock;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Subscribed only while enabled and removed in OnDisable, so a disabled popup does not
        // update its friend text.
        FacebookManager.OnInvitedFriendsChanged += UpdateInviteText;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FacebookManager.OnInvitedFriendsChanged -= UpdateInviteText;
    }

    public override void UpdateUI()
    {
    }
    private void CloseWithOpenGateEvent()
    {
        // Opens the gate on the zone's controller but does not close the popup; PayUnlock closes
        // it before calling this.
        var zoneController = GUIMapLevelsControllerNew.Instance.ZoneControllers[ScreenOpenedOnZone - 1];
        zoneController.OpenGate();
        isPayUnlock = true;
    }

    private void ClosePopup(GameObject obj)
    {
        // Closes only when this popup is the current screen.
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.UnlockAreaPopup)
        {
            CloseAndNoOpenPreWind(true);
        }
    }

    private void PayUnlock(GameObject obj)
    {
        var mapItems = GUIMapLevelsControllerNew.Instance.ZoneControllers[ScreenOpenedOnZone - 1].ZoneEntries;

        // Payment is accepted only for a ready zone; otherwise the click does nothing.
        if (MissionManager.Instance.GetNodeCompletedStars(mapItems[mapItems.Count - 1].LevelNumber) != 0)
        {
            // A temporary ShopItem carries the gate price so the shop's buying logic can be
            // reused; it is destroyed whether or not the purchase succeeds.
            var shopItemGO = new GameObject("UnlockGateShopItem");
            var shopItem = shopItemGO.AddComponent<ShopItem>();
            shopItemGO.transform.parent = ShopManager.Instance.transform;

            shopItem.UpdatePriceTier(gateOpenPrice);
            if (shopItem.TryBuy())
            {
                Destroy(shopItemGO);
                CloseAndNoOpenPreWind(true);
                CloseWithOpenGateEvent();

            }
            else
            {
                Destroy(shopItemGO);
            }
        }
    }

    private void InviteFriendsUnlock(GameObject obj)
    {
        var mapItems = GUIMapLevelsControllerNew.Instance.ZoneControllers[ScreenOpenedOnZone - 1].ZoneEntries;

        // A ready zone with no friends left opens the gate directly; in every other case the click
        // goes to the friend flow.
        if (MissionManager.Instance.GetNodeCompletedStars(mapItems[mapItems.Count - 1].LevelNumber) != 0
            && FriendsLeft == 0)
        {
            CloseWithOpenGateEvent();
            return;
        }
        // When logged in with a known user, the friend popup opens; when not logged in, a login
        // starts; when logged in without a current user, nothing happens.
        if (FacebookManager.IsLoggedIn && FacebookUser.CurrentUser != null)
        {
            UIManager.Get(UIScreens.FriendPopupUI).Open();
        }
        else if (!FacebookManager.IsLoggedIn)
        {
            FacebookManager.Login();
        }
    }

    private void UpdateInviteText()
    {
        // Counts only friends invited for this zone's gate.
        var invitedFriends = FacebookManager.InvitedFriends.FindAll(t => t.zoneUnlockGateID == ScreenOpenedOnZone);
        if (invitedFriends != null && invitedFriends.Count > 0)
        {
            // With 5 needed, 2 invited gives 3 left and 7 invited gives 0; at 0 the text switches
            // from the invite message to the can-open message.
            FriendsLeft = invitedFriends.Count >= friendsToInviteCount ? 0 : Mathf.Clamp(friendsToInviteCount - invitedFriends.Count, 0, friendsToInviteCount);
        }
        else
        {
            FriendsLeft = friendsToInviteCount;
        }

        friendsText.text = FriendsLeft > 0 ?
            LocalisationManager.Instance.GetTextByKey(FRIENDS_UNLOCK_TEXT).Replace("%tag_target%", FriendsLeft.ToString()) : LocalisationManager.Instance.GetTextByKey(CAN_OPEN_TEXT);
    }

    private void ShowRoot(bool ready, bool notReady)
    {
        readyRoot.gameObject.SetActive(ready);
        notReadyRoot.gameObject.SetActive(notReady);
    }

    public void SetUnclockConfig(int currentZone, int neededKeys, NodeTypes nodeType, PriceTierManager.PriceTier price)
    {
        ScreenOpenedOnZone = currentZone;
        // Loads the zone artwork from Resources by the name listed for this zone.
        iconToPreload.texture = Resources.Load<Texture2D>("UGUI/Sprite/Area/" + areaSpriteNames[currentZone - 1]);

        // The name key is the prefix plus the zone number, for example gui.unlockzone.zone3 for
        // zone 3.
        var areaName = LocalisationManager.Instance.GetTextByKey(UNLOCK_ZONE + currentZone);
        titleText.text = LocalisationManager.Instance.GetTextByKey(UNLOCK_TITLE) + " " + areaName;

        var mapItems = GUIMapLevelsControllerNew.Instance.ZoneControllers[currentZone - 1].ZoneEntries;
        // A ready zone shows the ready root and the close button; otherwise the not-ready root
        // shows and the close button is hidden.
        if (MissionManager.Instance.GetNodeCompletedStars(mapItems[mapItems.Count - 1].LevelNumber) != 0)
        {
            ShowRoot(true, false);
            closeButtonTransform.gameObject.SetActive(true);
        }
        else
        {
            ShowRoot(false, true);
            closeButtonTransform.gameObject.SetActive(false);
        }
        UpdateInviteText();

        var totalStars = Profile.Instance.MapData.TotalNodeStarsCount;
        KeyNeededToOpen = neededKeys;

        gateOpenPrice = price;
        unlockForGems.text = price.CurrencyAmoount.ToString();
        icon.name = price.Currency == InGameCurrencyType.Gems ? "gems_store" : "coins_store";
        // Shows collected stars against the required count, for example 12 / 30, in two colors.
        keyCount.text = "<color=\"#666666FF\">" + totalStars + "</color><color=\"#BBBBBBFF\"> / " + neededKeys + "</color>";

        var template = LocalisationManager.Instance.GetTextByKey(KEYS_MESSAGE);
        // Stars still missing, never negative: 30 needed with 12 collected gives 18, and with 40
        // collected gives 0.
        var keysrequired = Mathf.Clamp(neededKeys - totalStars, 0, neededKeys);
        string message;
        // A zone that is not ready asks for the mission instead of keys; both cases end with the
        // unlock line naming the area.
        if (MissionManager.Instance.GetNodeCompletedStars(mapItems[mapItems.Count - 1].LevelNumber) == 0)
            message = "<color=\"#0EB0EAFF\">" + LocalisationManager.Instance.GetTextByKey(MISSION_MESSAGE) + "</color>";
        else
        {
            var mes = template.Replace("%tag_key%", keysrequired.ToString());
            message = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(COLLECT_MESSAGE) + mes + "</color>";
        }
        message += "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(UNLOCK_MESSAGE).Replace("%tag_target%", areaName) + "</color>";
        hintText.text = message;
        keySprite.name = GUIMapLevelsControllerNew.Instance.KeyControl.ZoneStarSpriteName;
    }
}
