/*
 * Shop cell for an upgradable item. When it is enabled, when shop data refreshes and after an
 * upgrade purchase, it re-reads the UpgradableShopItem behind the base cell. It then switches the
 * max-level and buy widgets, sets the progress fill from the linked ability or booster level, and
 * refreshes price, description and icon. Only the upgrade-purchase path plays the maxed-out tween,
 * effect, sound and voice line; the other paths pass false to skip them.
 */
using System;
using BitStrap;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class GUIUpgradableShopItem : GUIShopItem
{
    private const float MAX_UPGRADE_RANK = 5;

    #region Nested classes

    [SerializeField] protected UnityEngine.UI.Image progress;
    [SerializeField] private GameObject maxGradeText;
    [SerializeField] private GameObject buyButtonNode;
    [SerializeField] private UITweenPosition maxedOutTween;
    [SerializeField] private bool useLargeIcon;
	#endregion
	[SerializeField] private int debugGrade;
	[Button] public string Button = "DebugPrice";


    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateState(false);
    }
	private void DebugGrade()
	{
		SetGrade(debugGrade);
	}

	protected override void HandleOnItemPurchased(StoreKitShopItem item)
    {
        base.HandleOnItemPurchased(item);
        SetGrade(debugGrade);
    }

    /// <summary>
    /// Rank 0..5 maps to a fill of (grade+1)/6, so grade 0 fills 1/6 and grade 5 fills the whole
    /// bar.
    /// </summary>
    private void SetGrade(int grade)
    {
        progress.fillAmount = (((float)grade)+1) / (MAX_UPGRADE_RANK+1);
    }

    protected override void UpdateShopInfoData()
    {
        base.UpdateShopInfoData();
        UpdateState(false);
    }

    protected override void HandleOnUpgradePurchased(ShopItem item)
    {
        base.HandleOnUpgradePurchased(item);
        UpdateState();
        CheckDiscount();
        // Shop data is saved after the cell and discount have been updated for the new level.
        LLParseManagerOURS.Instance.SaveShopDataNum();

    }

    protected override void SetItemPrice()
    {
        // F0 drops the decimals with rounding, so a discounted price of 149.6 shows as 150.
        price.SetPrice(shopItemInfo.DiscountedPrice.ToString("F0"));
    }

    private void UpdateState(bool isShowEffect = true)
    {
        // Nothing is shown until the base cell has item info, and the casts below expect that info
        // to be an UpgradableShopItem.
        if (shopItemInfo == null) return;

        UpdatePrice(useLargeIcon);

        var upgradableShopItem = ((UpgradableShopItem)shopItemInfo);
        var isMaxLevelReached = upgradableShopItem.IsMaxLevelReached;
        SetActiveCellAttributes(isMaxLevelReached);


        if (isShowEffect)
        {
            if (maxedOutTween!=null)
            {
                maxedOutTween.ResetToBeginning();
                maxedOutTween.PlayForward();
            }


            EffectControl maxedOutEffect = ComponentPrfabsLoad.Instance.Get<EffectControl>(UIComponent.GoalReachedEffect, transform);
            if (maxedOutEffect != null)
            {
                maxedOutEffect.Play();
            }
        }

        // The grade is the linked ability's level if there is one; otherwise it is the level of
        // the BoosterManager booster of the linked type.
        var grade = ((UpgradableShopItem)shopItemInfo).ConnectedAbility != null ?
            ((UpgradableShopItem)shopItemInfo).ConnectedAbility.Level :
            SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(upgradableShopItem.ConnectedBooster).BoosterLevel;

        SetGrade(grade);

        UpdateDescription();

        if (isShowEffect)
        {
            SoundsManager.Play("BuyPowerUp");
            VoiceoverManager.Instance.Play("buy-upgrade");

        }

        // Errors from the icon lookup are logged, not thrown, so the updates above stay applied; a
        // null sprite keeps the current icon.
        try
        {
            var strIconName = shopItemInfo.IconName;
            var spShopItemIcons = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Task, strIconName);

            if (spShopItemIcons != null)
            {
                icon.sprite = spShopItemIcons;
            }
        }
        catch (Exception exc)
        {
            Debug.LogError(exc.Message);
        }
    }


    /// <summary>
    /// At max level the max-grade text shows while the price and buy button hide; each of these
    /// widgets may be left unassigned.
    /// </summary>
    private void SetActiveCellAttributes(bool isMaxLevelReached)
    {
        if (maxGradeText != null)
        {
            maxGradeText.SetActive(isMaxLevelReached);
        }

        if (price != null)
        {
            price.gameObject.SetActive(!isMaxLevelReached);
        }

        if (buyButtonNode != null)
        {
            buyButtonNode.SetActive(!isMaxLevelReached);
        }
    }
}
