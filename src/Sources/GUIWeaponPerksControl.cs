/*
 * Gun shop panel for the weapon currently selected in GunViewController. It shows one of three
 * views: a coming-soon view, a buy view for an unowned gun, or the perk list with the next upgrade
 * and its price. Show subscribes to weapon changes and Hide removes the subscription, so the panel
 * redraws on each switch only while shown. The center and right shop buttons lead to buying or
 * choosing the gun. A purchase goes through the gun's price data, which either completes for free
 * or hands over a store item; OutfitPurchased then plays effects, selects the gun and redraws.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TinyTeam.UI;
using UnityEngine;

public class GUIWeaponPerksControl : GUIControl
{
    #region Nested classes

    [SerializeField] private tk2dProgressBar weaponProgress;
    [SerializeField] private TweenScale progressBounce;

    [SerializeField] private tk2dSprite outfitIcon;
    [SerializeField] private tk2dTextMesh outfitDescription;

    [SerializeField] private GameObject nextUpgradeInfoNode;
    [SerializeField] private GameObject installedUpgradesInfoNode;

    [SerializeField] private tk2dTextMesh nextUpgradeDescription;
    [SerializeField] private tk2dTextMesh installedUpgradesDescription;
    [SerializeField] private tk2dTextMesh noUpgradesLabel;

    [SerializeField] private GUIOutfitNameWithHeader outfitName;

    [SerializeField] private GUIGunShopButtonsControl shopButtonsControl;
    [SerializeField] private GUISaleBadge saleBadge;
    [SerializeField] private GUILayoutCell enoughToBuyCell;

    [SerializeField]
    private GUIBounceControl buyButtonBounce;
    [SerializeField]
    private GUIBounceControl upgradeButtonBounce;

    [SerializeField] private TweenPosition maxedOutTween;
    [SerializeField] private EffectControl maxedOutEffect;

    [SerializeField] private GameObject outfitInfoRoot;
    [SerializeField] private GameObject comingSoonRoot;

    [SerializeField] private GUILayouter layouter;

    #endregion

    #region Overrided API

    /// <summary>
    /// Both button handlers are tied to the enabled state, and OnDisable removes the same two, so
    /// they do not stack.
    /// </summary>
    private void OnEnable()
    {
        shopButtonsControl.RightButton.Button.OnClick += HandleOnBuyPerkButtonClicked;
        shopButtonsControl.CenterButton.Button.OnClick += CenterButtonClicked;
    }

    private void OnDisable()
    {
        shopButtonsControl.RightButton.Button.OnClick -= HandleOnBuyPerkButtonClicked;
        shopButtonsControl.CenterButton.Button.OnClick -= CenterButtonClicked;
    }

    /// <summary>
    /// Redraws, then unsubscribes itself so this store item does not call back again on a later
    /// purchase.
    /// </summary>
    private void GunForBuxPurchased(StoreKitShopItem it)
    {
        UpdatePerksInfo();
        it.OnItemPurchased -= GunForBuxPurchased;
    }

    private void GunForBuxPurchaseFailed(StoreKitShopItem it)
    {
        it.OnItemPurchaseFailed -= GunForBuxPurchaseFailed;
    }


    public override void Show(Action<GUIControl> onFinished = null, bool immediately = false,
        float delay = 0, bool callInvokes = true)
    {
        // Draws the current weapon at once, then listens for weapon changes until Hide.
        GUIMapLevelsControllerNew.Instance.TeleportBuddyToLobby();
        HandleOnWeaponChanged(GunViewController.Instance.CurrentWeapon);
        GunViewController.OnWeaponChanged += HandleOnWeaponChanged;
        CheckBoughtGuns();
        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(Action<GUIControl> onFinished = null, bool immediately = false,
        float delay = 0, bool callInvokes = true)
    {
        GunViewController.OnWeaponChanged -= HandleOnWeaponChanged;
        saleBadge.Hide();
        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    #endregion

    #region Public API

    public void UpdatePerksInfo()
    {
        // The enough-to-buy cell is collapsed first and reopened at size 65 only for an affordable
        // unowned gun, so each redraw starts from hidden.
        enoughToBuyCell.SizeValue = 0;
        enoughToBuyCell.gameObject.SetActive(false);

        var currentGun = GunViewController.Instance.CurrentWeapon;
        // Level runs from -1 (unowned) to 3 (maxed). Fill = (level+1)/4, so -1 gives 0, 1 gives
        // 0.5 and 3 gives 1.
        weaponProgress.fillAmount = (currentGun.Level + 1) / 4f;
        if (currentGun.IsComingSoonGun)
        {
            shopButtonsControl.SetRateMeState();
            outfitInfoRoot.SetActive(false);
            comingSoonRoot.SetActive(true);
        }
        else
        {
            outfitInfoRoot.SetActive(true);
            comingSoonRoot.SetActive(false);
            // Unowned gun: the buy button bounces, and the icon and description replace the perk
            // sections.
            if (currentGun.Level < 0)
            {
                buyButtonBounce.Play(); 
                upgradeButtonBounce.Stop();
                nextUpgradeInfoNode.SetActive(false);
                installedUpgradesInfoNode.SetActive(false);
                noUpgradesLabel.gameObject.SetActive(false);
                outfitIcon.gameObject.SetActive(true);
                outfitIcon.SetSprite(currentGun.ShopIconName);
                outfitDescription.gameObject.SetActive(true);
                outfitDescription.text = currentGun.GunDescription;
                shopButtonsControl.SetBuyState(currentGun.GunPriceData);

                if (currentGun.GunPriceData.IsPriceEnough)
                {
                    enoughToBuyCell.SizeValue = 65;
                    enoughToBuyCell.gameObject.SetActive(true);    
                }

                saleBadge.Hide();
            }
            else
            {
                upgradeButtonBounce.Play();
                buyButtonBounce.Stop();
                saleBadge.Hide();
                nextUpgradeInfoNode.SetActive(true);
                installedUpgradesInfoNode.SetActive(true);
				outfitIcon.gameObject.SetActive( false );
                outfitDescription.gameObject.SetActive(false);
                // Level 3 is the top level. Below it, the next-upgrade text is the perk
                // description at index Level.
                if (currentGun.Level == 3)
                {
                    nextUpgradeDescription.text = "gui.gunscreen.max_out";
                }
                else
                {
                    nextUpgradeDescription.text = PerkManager.PercDescriptionByLevel(currentGun.Level, currentGun);
                }
                var formatedPerksSb = new StringBuilder();
                noUpgradesLabel.gameObject.SetActive(false);
                installedUpgradesDescription.gameObject.SetActive(true);
                // Lists perks 0..2. Perks with an index below Level are white and the rest are dim
                // blue; for example, Level 2 gives two white lines and one blue.
                for (var i = 0; i < 3; i++)
                {
                    var description = PerkManager.PercDescriptionByLevel(i, currentGun);
                    formatedPerksSb.Append((i < currentGun.Level ? "<color=\"#FFFFFFFF\">" : "<color=\"#5778A6FF\">") + "• " + description + "\n");
                }

                // At max level the upgrade state gets coins with price -1. Otherwise the currency
                // and price come from the perk for the current level.
                if (currentGun.Level == 3)
                {
                    shopButtonsControl.SetUpgradeState(InGameCurrencyType.Coins, -1);
                }
                else
                {
                    shopButtonsControl.SetUpgradeState(
                     currentGun.GetPerkByGunLevel(currentGun.Level).Currency,
                     currentGun.GetPerkByGunLevel(currentGun.Level).Price);
                }

                installedUpgradesDescription.text = formatedPerksSb.ToString();
            }
        }

        outfitName.UpdateState();

        // Layout runs last because cell sizes and active nodes changed above.
        layouter.UpdateLayout();
    }

    /// <summary>
    /// Collects the IDs of bought guns, sorts them as strings and joins them with commas, so IDs 3,
    /// 12 and 7 become "12,3,7". The joined string stays local to this method.
    /// </summary>
    private void CheckBoughtGuns()
    {
        var bought = new List<string>();
        foreach (var shootingGun in GunViewController.Instance.ShootingGuns)
        {
            if (shootingGun.IsBought)
            {
                bought.Add(shootingGun.GunId.ToString());
            }
        }
        bought.Sort();

        var string_bought = string.Empty;
        for (int i = 0; i < bought.Count; i++)
        {
            string_bought += bought[i];
            if (i != bought.Count - 1)
            {
                string_bought += ",";
            }
        }
    }

    #endregion

    #region Mono

    /// <summary>
    /// What the center button does depends on the shop button state. Buy on an unowned gun starts a
    /// purchase, ChooseUpgrade selects the gun, and RateMe goes to the review handler. Each click
    /// is logged under the screen ID, gun ID and action, but only when a screen is current.
    /// </summary>
    private void CenterButtonClicked()
    {
        if (shopButtonsControl.CurrentState ==GUIGunShopButtonsControl.GunShopButtonState.Buy 
            && GunViewController.Instance.CurrentWeapon.Level < 0)
        {
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(String.Format("{0}{1}.{2}",UIManager.Instance.CurrentScreen.ID,GunViewController.Instance.CurrentGunID,DlogManager.BUY_CHARACTER));
            }
            HandleOnBuyPerkButtonClicked();
        }
        else if (shopButtonsControl.CurrentState == GUIGunShopButtonsControl.GunShopButtonState.ChooseUpgrade)
        {
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(String.Format("{0}{1}.{2}",UIManager.Instance.CurrentScreen.ID,GunViewController.Instance.CurrentGunID,DlogManager.SELECT_CHARACTER));
            }
            ChooseCurrentWeapon();
        }
        else  if (shopButtonsControl.CurrentState == GUIGunShopButtonsControl.GunShopButtonState.RateMe)
        {
            WriteReviewButtonClicked();
        }
    }


    private void WriteReviewButtonClicked()
    {
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Weapon-change events carrying null are ignored.
    /// </summary>
    private void HandleOnWeaponChanged(ShootingGun gun)
    {
        if (gun != null)
        {
            UpdatePerksInfo();
        }
    }

    /// <summary>
    /// A gun at level 3 stops here after logging. Otherwise PreBuyAction gets two callbacks. The
    /// free path logs and completes at once. The store path subscribes the success and failure
    /// handlers before TryBuy, so neither result is missed.
    /// </summary>
    private void HandleOnBuyPerkButtonClicked()
    {
        if (UIManager.Instance.CurrentScreen != null)
        {
            DlogManager.DlogButtonOnClick(String.Format("{0}{1}.{2}",UIManager.Instance.CurrentScreen.ID,GunViewController.Instance.CurrentGunID,DlogManager.UPGRADE_OUTFIT));
        }

        var weaponControl = GunViewController.Instance;

        if (weaponControl.CurrentWeapon.Level == 3)
        {
            return;
        }

        Action OnTryToBuyFree = () =>
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID+".UpgradeOutfit-"+weaponControl.CurrentWeapon.GunId+"-"+ weaponControl.CurrentWeapon.Level);
            OutfitPurchased(null);
        };

        Action<StoreKitShopItem> OnTryToBuy = (skItem) =>
        {
            skItem.OnItemPurchased += OutfitPurchased;
            skItem.OnItemPurchaseFailed += OutfitPurchaseFailed;
            skItem.TryBuy();
        };

        weaponControl.CurrentWeapon.GunPriceData.PreBuyAction(
            weaponControl.CurrentWeapon,
            OnTryToBuy,
            OnTryToBuyFree);
    }

    /// <summary>
    /// Removes both handlers, so this store item no longer calls into the panel.
    /// </summary>
    private void OutfitPurchaseFailed(StoreKitShopItem skItem)
    {
        if (skItem != null)
        {
            skItem.OnItemPurchased -= OutfitPurchased;
            skItem.OnItemPurchaseFailed -= OutfitPurchaseFailed;
        }
    }

    /// <summary>
    /// A null item means the free path. The level is read as it stands: level 3 plays the maxed-out
    /// tween and effect, level 0 bounces the name, and other levels bounce the progress bar. Then
    /// the buy effect and voice play, the gun is selected, the panel redraws and the upgrade is
    /// logged.
    /// </summary>
    private void OutfitPurchased(StoreKitShopItem skItem)
    {
        if (skItem != null)
        {
            skItem.OnItemPurchased -= OutfitPurchased;
        }

         if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Level == 3)
         {
             if (maxedOutTween != null)
             {
                 // Snapping to the begin state before SetEndState restarts the tween from its
                 // start every time.
                 maxedOutTween.SetBeginStateImmediately();
                 maxedOutTween.SetEndState();
             }


             if (maxedOutEffect != null)
             {
                 maxedOutEffect.Play();
             }
         }


        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Level == 0)
        {
            outfitName.Bounce.Play();
        }
        else
        {
            progressBounce.SetBeginStateImmediately();
            progressBounce.SetEndState();
        }

        Intro.Instance.PlayGunBuyEffect();
        VoiceoverManager.Instance.Play("bought-ammo");
        ChooseCurrentWeapon();
        UpdatePerksInfo();
        LogPerkBoughtEvent();
    }

    /// <summary>
    /// Reports the upgrade to MissionManager under the gun's mission event ID and logs it in the
    /// purchases debug group.
    /// </summary>
    private void LogPerkBoughtEvent()
    {
        var gun = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
        SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Upgrade, gun.MissionEventId);
        CustomDebug.Log("Perk " + MissionEventType.Upgrade + " for " + gun.MissionEventId, group: DebugGroup.Purchases);
    }

    /// <summary>
    /// Makes the weapon being shown the chosen gun, by its ID.
    /// </summary>
    private void ChooseCurrentWeapon()
    {
        SingletonMonoBehaviour<GunViewController>.Instance.ChooseGun(SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.GunId);
    }
    #endregion
}
