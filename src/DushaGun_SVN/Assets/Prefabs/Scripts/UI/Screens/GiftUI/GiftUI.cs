/*
 * Lists every buyable gift except ThanksGift in a pooled scroll view. Open hides all pooled rows,
 * then reuses or instantiates one GiftUIItem per gift and resizes the background to fit. Start
 * registers the purchase callback that hides rows whose gift can no longer be bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特惠礼包
/// </summary>
public class GiftUI : BaseUI
{

	[SerializeField] RectTransform viewPort;
	[SerializeField] GameObject gPrfabs;
	[SerializeField]Transform tranGift;
	[SerializeField] RectTransform storeEnergy;

	List<GiftUIItem> gItems = new List<GiftUIItem>();


	void Start()
	{
		 GiftManager.Instance.RemoveGiftItem = RemoveGiftItemCB;
	}

	public override void Open(bool isClosePreScreen = false)
	{
		// With a single pay type, the viewport's top is stretched to the pay-type panel's top
		// edge.
		if(SingletonMonoBehaviour<ShopManager>.Instance.HaveTwoPayType==false)
		{
			GameObject navBar=base.transform.parent.Find("NavigationBar/PayTypeButtonPanel").gameObject;
			viewPort.offsetMin = new Vector2(viewPort.offsetMin.x, viewPort.offsetMin.y);
		    viewPort.offsetMax = new Vector2(viewPort.offsetMax.x, navBar.GetComponent<RectTransform>().offsetMax.y);
		}
		base.Open(isClosePreScreen);
		int imax = gItems.Count;
		for (int i = 0; i < imax; i++)
		{
			gItems[i].gameObject.SetActive(false);
		}
		imax = GiftManager.Instance.GD.Count;
		int k = 0;
		for (int i = 0; i < imax; i++)
		{
			if(GiftManager.Instance.GD[i].giftType == (byte)GiftName.ThanksGift )
			{
				continue;
			}
			if (GiftManager.Instance.GD[i].CanBuy && GiftManager.Instance.GD[i].CanBuy)
			{
				// Rows are created only when the pool runs short, so reopening reuses earlier
				// instances.
				if (k >= gItems.Count)
				{
					GiftUIItem gui = Utils.GetIns(gPrfabs, tranGift).GetComponent<GiftUIItem>();
					gItems.Add(gui);
				}
				gItems[k].GDadas = GiftManager.Instance.GD[i];
				gItems[k].gameObject.SetActive(true);
				k++;
			}
		}

		// 180 units per row with a floor of four rows, centred by shifting down half the height;
		// for example, 6 rows give a height of 1080 at y -540.
		float num = 180*Mathf.Max(4,k);
		storeEnergy.SetLocalPositionY(-num/2);
		storeEnergy.sizeDelta = new Vector3 (storeEnergy.sizeDelta.x, num);
	}
	/// <summary>
	/// Ignores the id and re-checks every pooled row.
	/// </summary>
	void RemoveGiftItemCB(string giftID)
	{
		int imax = gItems.Count;
		for (int i = 0; i < imax; i++)
		{
			if(!gItems[i].GDadas.CanBuy)
			{
				gItems[i].gameObject.SetActive(false);
			}
		}
	}
	public override void UpdateUI()
	{
	}

	public void UpdatePrice()
	{
	}
}
