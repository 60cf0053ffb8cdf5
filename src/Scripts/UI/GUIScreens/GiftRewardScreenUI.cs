/*
 * Shows a gift reward while every other open screen is hidden, then puts them back. UpdateUI
 * copies the UIManager pre-window stack and closes each shown screen, recording its ID with MapUI
 * first. When RewardControl raises CloseEvent, CloseUI runs the finish callback and closes this
 * screen. It then reopens the recorded screens in order, restores the stack copy and opens oldUI.
 * Free-energy mode skips BuyHeroPopup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftRewardScreenUI : BaseUI
{
	public UIScreens oldUI;
	[SerializeField]
	public GUIOfferGiftRewardControl RewardControl;
	public bool freeEnergy {get;set;}
	List<UIScreens> ledScene = null;
    List<BaseUI> mPreWindowStack;
    public System.Action callbackFinish;
    public override void UpdateUI()
    {
        // Subscribed on each UpdateUI and removed in CloseUI, so one reward close unsubscribes one
        // subscription.
        RewardControl.CloseEvent += CloseUI;
        RewardControl.IniteGiftReward();
		CloseOldUIS();
    }

	private void CloseUI()
	{
        if (callbackFinish != null)
            callbackFinish();

        RewardControl.CloseEvent -= CloseUI;
        CloseAndNoOpenPreWind(true);
			OpenOldUIS();
			if(oldUI != UIScreens.NONEUI)
			{
				// oldUI is opened unless this is free-energy mode and it is BuyHeroPopup. Both
				// freeEnergy and oldUI are then reset for the next use.
				if(!freeEnergy || oldUI != UIScreens.BuyHeroPopup)
					UIManager.Get(oldUI).Open(false);
			}
			if(freeEnergy)
			{
				freeEnergy = false;
			}
			oldUI = UIScreens.NONEUI;
	}


	private void OpenOldUIS()
	{
		if(ledScene != null)
		{
			for(int i = 0,  count = ledScene.Count; i < count; i ++)
			{
				if(freeEnergy && ledScene[i] == UIScreens.BuyHeroPopup)
				{
					continue;
				}
				UIManager.Get(ledScene[i]).Open(false);
			}
			ledScene.Clear();
		}

        if (mPreWindowStack != null)
        {
            // Assigned after the reopen loop, so the final stack is the copy taken before closing,
            // whatever the Open calls did to it.
            UIManager.mPreWindowStack = mPreWindowStack;
            mPreWindowStack = null;
        }

	}

	private void CloseOldUIS()
	{
        mPreWindowStack = new List<BaseUI>(UIManager.mPreWindowStack);

		if(UIManager.Instance.screens != null)
		{
			ledScene = new List<UIScreens>();
			for(int i = 0, count = UIManager.Instance.screens.Count; i < count; i ++)
			{
				BaseUI bui = UIManager.GetByOpen(UIManager.Instance.screens[i]);
				if(bui != null)
				{
					if(bui.IsShow)
					{
						// Duplicate IDs are recorded once. Each shown screen is still closed.
						if(!ledScene.Contains(bui.ID))
						{
							if(bui.ID == UIScreens.MapUI)
							{
								// MapUI goes to index 0 so it is reopened before the other
								// screens.
								ledScene.Insert(0, bui.ID);
							}
							else
							{
								ledScene.Add(bui.ID);
							}
						}
						bui.CloseAndNoOpenPreWind(false);
					}
				}
			}
		}
	}
}
