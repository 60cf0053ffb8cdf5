/*
 * Builds a gem shop list plus an optional pay-type selector. Start clones one shop row per gem
 * purchase from ShopManager, once per instance. InitPayTypeButton either shows one toggle button
 * per pay type, with the first selected and stored in ShopManager.PayType, or hides the panel and
 * enlarges the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特惠礼包
/// </summary>
public class GiftUI_new : BaseUI
{
	
	private bool isSetShopInfo = false;
	[SerializeField] GameObject shopItemPrefab;
	[SerializeField] GameObject buttonPanel;
	[SerializeField] RectTransform viewPort;
	[SerializeField] Transform content;
	[SerializeField] GameObject payTypeButtonPrefab;
	public bool isHaveThirthParty;
	List<PayTypeButton> payTypeButtonList=new List<PayTypeButton>();
	public List<PayTypeInfo> payButtonList = new List<PayTypeInfo>();

	void Start()
	{
		if(!isSetShopInfo)
		{
			// The template is activated while cloning so the clones start active, then deactivated
			// so it does not show as a row itself.
			shopItemPrefab.SetActive(true);
			isSetShopInfo=true;
			List<StoreKitShopItem> gemPs = SingletonMonoBehaviour<ShopManager>.Instance.GemsPurchases;
			// i holds the purchase count and j the index.
			for(int i=gemPs.Count,j=0;j<i;j++)
			{
				GameObject obj=Instantiate(shopItemPrefab) as GameObject;
				obj.transform.SetParent(content);
				obj.transform.localPosition=Vector3.zero;
				GUIShopItem item=obj.GetComponent<GUIShopItem>();
				item.ShopItemInfo=gemPs[j];
			}
			shopItemPrefab.SetActive(false);
		}
	}

	void InitPayTypeButton()
	{
		// Appends both pay types each time this runs.
		payButtonList.Add(new PayTypeInfo(){ payType=EPayType.ThirdPay, payTypeName="优惠支付"});
		payButtonList.Add(new PayTypeInfo(){ payType=EPayType.MessagePay, payTypeName="话费支付"});
		if(isHaveThirthParty)
		{
			buttonPanel.SetActive(true);
			payTypeButtonPrefab.SetActive(true);
			for(int i=0;i<payButtonList.Count;i++)
			{
				GameObject obj=Instantiate(payTypeButtonPrefab) as GameObject;
				// Clones are parented next to the template, so they appear inside the same panel.
				obj.transform.SetParent(payTypeButtonPrefab.transform.parent);
				UIEventListener.Get(obj).onClick=PayButtonOnClickCB;
				PayTypeButton payTypeButton=obj.GetComponent<PayTypeButton>();
				payTypeButton.Init(payButtonList[i]);
				payTypeButtonList.Add(payTypeButton);
				if(i==0)
				{
					payTypeButton.SetSpriteEnable(true);
					SingletonMonoBehaviour<ShopManager>.Instance.PayType=payButtonList[i].payType;
				}else
				{
					payTypeButton.SetSpriteEnable(false);
				}
				
			}
			payTypeButtonPrefab.SetActive(false);
		}else
		{
			// Without third-party pay, the viewport top is stretched to the hidden panel's top
			// edge.
			buttonPanel.SetActive(false);
			viewPort.offsetMin = new Vector2(viewPort.offsetMin.x, viewPort.offsetMin.y);
		    viewPort.offsetMax = new Vector2(viewPort.offsetMax.x,buttonPanel.GetComponent<RectTransform>().offsetMax.y);
		}
		
	}


	/// <summary>
	/// Highlights only the button whose payType matches the clicked one; ShopManager.PayType is not
	/// changed here.
	/// </summary>
	void PayButtonOnClickCB(GameObject obj)
	{
		EPayType type=obj.GetComponent<PayTypeButton>().payType;
		for(int i=0;i<payTypeButtonList.Count;i++)
		{
			if(payTypeButtonList[i].payType==type)
			{
				payTypeButtonList[i].SetSpriteEnable(true);
			}else
			{
				payTypeButtonList[i].SetSpriteEnable(false);
			}
		}
	}

	public override void UpdateUI()
	{
	}
}
