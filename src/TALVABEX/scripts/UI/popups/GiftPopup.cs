/*
 * Shows a gift. GetPrfabspath stores the gift data, and InitGift instantiates the given object
 * under m_giftView and wires its GiftItem close button to ClosePopup. After the screen-position
 * animation's delay plus duration, it asks HeroModelManager to show a hero model for the gift
 * type. Closing logs the gift name, hides the hero model, and reopens the save-me screen when the
 * game screen is open and shown. OnDisable also hides the model.
 */
using System;
using UnityEngine;

public class GiftPopup : BaseUI
{
    #region Fields
    [SerializeField]
    private GameObject m_giftView;
    [SerializeField]
    private UIScreenPosition m_screenPositionAnim;
    private GiftDatas currentGift;
    private GameObject currentItem;

    private string strPrefabeName;

	private string path = "Prefabs/UI/Popups/Gift/Gift";
	private string pLn = "-";
    #endregion

    #region Methods



    void Start()
    {
    }

    #endregion

    #region Implementation of BaseUI

    public override void UpdateUI()
    {

    }

    #endregion

    public void GetPrfabspath(GiftDatas gd, string path, UnityEngine.Object obj)
    {
        currentGift = gd;
        InitGift(obj);
    }

	public override void OnDisable()
	{
		base.OnDisable();
		HeroModelManager.Instance.HideHeroModel();
	}

    private void ClosePopup(GameObject go)
	{
		HeroModelManager.Instance.HideHeroModel();
        if (currentGift != null)
        {
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, currentGift.giftName);
        }
        CloseAndNoOpenPreWind(true);
        // Checked after this popup's close, so the save-me screen opens only if a game screen is
        // still open and shown.
        GameUI gameUi = UIManager.GetByOpen(UIScreens.GameUI) as GameUI;
        if (null != gameUi && gameUi.IsShow)
        {
            UIManager.Get(Profile.Instance.SaveMeUIScreens).Open(false);
        }
    }

    private void InitGift(UnityEngine.Object obj)
    {
        // Both the gift data and the object are required. Without them nothing is built and any
        // earlier item stays in place.
        if (currentGift == null || null == obj)
        {
            return;
        }

        if (null != currentItem)
        {
            // Only one item is kept: the previous instance is destroyed before the new one is
            // made.
            Destroy(currentItem);
        }

        // The as GameObject cast yields null when obj is not a GameObject. The setup block is then
        // skipped, but the delayed hero display still runs.
        currentItem = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;

        if (null != currentItem)
        {
            currentItem.transform.localScale = Vector3.one;
            currentItem.transform.SetParent(m_giftView.transform);
            GiftItem item = currentItem.GetComponent<GiftItem>();
            if (null != item)
            {
                item.GDadas = currentGift;
                // Assigning with = replaces any earlier handler on the item's close button.
                UIEventListener.Get(item.CloseButton).onClick = ClosePopup;
            }

        }

        // Example: a delay of 0.2 and a duration of 0.3 give 0.5 s. Without the animation the call
        // is scheduled at 0.
        float delay = null != m_screenPositionAnim ? m_screenPositionAnim.delay + m_screenPositionAnim.duration : 0.0f;
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => 
        {
            GiftItemData giftItemData = GiftManager.Instance.GetItemData(currentGift.GiftType);

            // Only the first hero and the first gun are used. When there are no guns,
            // GunID.BuddyGun is used.
            if (giftItemData.heros != null && giftItemData.heros.Count > 0)
            {
				OutfitID outfitId = giftItemData.heros[0];
				GunID gunId = giftItemData.guns != null && giftItemData.guns.Count > 0 ? giftItemData.guns[0] : GunID.BuddyGun;
				HeroModelManager.Instance.ShowHeroModel(outfitId, gunId, HeroModelType.Pack);                
            }

			// For OneGift and ThanksGift this call comes after any hero call above, so the Stick
			// model is the last one requested.
			if (currentGift.GiftType == GiftName.OneGift || currentGift.GiftType == GiftName.ThanksGift)
			{
				HeroModelManager.Instance.ShowHeroModel(OutfitID.Stick, GunID.Stick, HeroModelType.Pack);
			}
        }, delay);
    }
}
