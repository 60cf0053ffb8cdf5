/*
 * Runs the pause-screen task panel: three TaskItem slots, two unlock buttons for slots 1 and 2,
 * and a level label. Unlocking checks the price string through CanUnLock. CanUnLock spends coins
 * or gems, or opens a mini bank for the shortfall. unLockIndex records which button was pressed,
 * so a later purchase callback can retry that same unlock. InitTask fills the slots and shows each
 * unlock button only while its slot has no mission.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DbMissions;
using Match3;

public class PauseTask : MonoBehaviour
{
	[SerializeField]
	private PriceWithIcon [] priceUnlock;
	[SerializeField]
	private GameObject[] buttonUnlock;
	[SerializeField]
	private TaskItem[] tranTask;
	[SerializeField]
	private Text textlevel;

	/// <summary>
	/// This is 0 for the second-slot button and 1 for the third. -1 means no unlock has been tried
	/// yet.
	/// </summary>
	private int  unLockIndex = -1;

   
	private void Start ()
	{
		// Button 0 unlocks slot 1 and button 1 unlocks slot 2. Their prices are read from unlock
		// price entries 0 and 1.
		UIEventListener.Get (buttonUnlock [0].gameObject).onClick += UnLockTask2;
		UIEventListener.Get (buttonUnlock [1].gameObject).onClick += UnLockTask3;
		InitUpdatePrice(priceUnlock[0],TaskManager.Instance.GetUnLockPrice(0));
		InitUpdatePrice(priceUnlock[1],TaskManager.Instance.GetUnLockPrice(1));

	}

	void OnDestroy(){
		// The purchase events are static, so the handlers are detached before this object goes
		// away.
		MiniBankDoublePopup.PuchaseCompleteCallBack -= DoublePriceBuyCallBack;
		MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
	}

	void OnEnable(){
		// The label shows the task level and the completed-task count, for example "3-2".
		textlevel.text = TaskManager.Instance.TaskLevel+"-"+TaskManager.Instance.CompletedTaskNum;
       
	}

	//3
	private void UnLockTask3 (GameObject go)
	{
		// The third slot requires HasUnlock(1). Otherwise a tip dialog opens and nothing is
		// charged.
		if(TaskManager.Instance.HasUnlock(1)){

			unLockIndex = 1;
			string uprice =	TaskManager.Instance.GetUnLockPrice (1);
			if (CanUnLock (uprice)) {
                TaskManager.Instance.UnLockTask(2);

                buttonUnlock [1].gameObject.SetActive (false);

				//init 更新
				tranTask [2].MD = TaskManager.Instance.GetTaskMissionByIndex (2,false);
			}
		}else{
			UIManager.Instance.OpenDialog("task.unlock.tip", "gui.DialogPopup.GameCenterTitle", "OK", null, DialogMood.Common, DialogType.other, null);
		}


	}

	//2
	private void UnLockTask2 (GameObject go)
	{
		unLockIndex = 0;
		string uprice =	TaskManager.Instance.GetUnLockPrice (0);
		if (CanUnLock (uprice)) {
            TaskManager.Instance.UnLockTask (1);
			buttonUnlock [0].gameObject.SetActive (false);

			//init 更新
			tranTask [1].MD = TaskManager.Instance.GetTaskMissionByIndex (1,false);
		}


	}
	internal void InitTask ()
	{

		for (int i = 0, imax = tranTask.Length; i < imax; i++) {
			tranTask [i].MD = TaskManager.Instance.GetTaskMissionByIndex (i,false);
		}
		// An unlock button shows only while its slot returned no mission.
		buttonUnlock [0].gameObject.SetActive (null == tranTask [1].MD);
		buttonUnlock [1].gameObject.SetActive (null == tranTask [2].MD);
	}

	/// <summary>
	/// Price strings follow the same format as elsewhere: "0" is free, no suffix or "s" means
	/// coins, and "h" means gems. Any other suffix returns false and opens no bank.
	/// </summary>
	bool CanUnLock(string uPrice){
		string [] uPrices = uPrice.Split ('&');
		if (uPrices [0].Equals ("0")) {
			return true;
		}

		int price = int.Parse (uPrices [0]);

		if (uPrices.Length == 1 || uPrices [1].Equals ("s")) {
			if (Profile.Instance.IsEnoughCoins (price)) {
				Profile.Instance.SpendCoinsWithAmount(price);
				return true;
			} else {

				// The mini bank is asked for the missing amount. For example, a price of 500 gems
				// against 300 held opens it for 200.
				BaseUI ba = UIManager.Instance.ShowMiniBank (price - Profile.Instance.TotalCoins, InGameCurrencyType.Coins, null);
				SetBuyCallBack (ba);
			}
		} else if (uPrices [1].Equals ("h")) {
			if (Profile.Instance.IsEnoughGems (price)) {
				Profile.Instance.ChangeGemsAmountToValue(Profile.Instance.Gems-price);
				return true;
			} else {
				BaseUI ba = UIManager.Instance.ShowMiniBank (price - Profile.Instance.Gems, InGameCurrencyType.Gems, null);
				SetBuyCallBack (ba);
			}
		}

		return false;
	}


	/// <summary>
	/// Same price display as TaskItem: empty hides the widget, "0" shows the "use" label, and
	/// otherwise the amount is shown with the suffix's icon.
	/// </summary>
	private void InitUpdatePrice (PriceWithIcon price, string priceNum)
	{
		if (string.IsNullOrEmpty (priceNum)) {

			price.gameObject.SetActive (false);
			return;
		} 
		if (priceNum.Equals ("0")) {

			price.IsIconHidden = true;
			price.PriceLabel.text = LocalisationManager.Instance.GetTextByKey ("gui.boosters.use");
			return;
		} else { 
			
			price.IsIconHidden = false;
			string [] uPrices = priceNum.Split ('&');
			if (uPrices.Length == 1) {
				price.PriceIcon.sprite = PriceIcon ("s");
			} else {
				price.PriceIcon.sprite = PriceIcon (uPrices [1]);
			}
			price.PriceLabel.text = uPrices [0];

		}

	}


	Sprite PriceIcon (string key)
	{
		switch (key) {
		case "s":
			return ResourcesSpriteManager.Instance.GetSpriteByName (ResourcesSpriteManager.SpriteType.Currency, "coins_store");

		case "h":
			return ResourcesSpriteManager.Instance.GetSpriteByName (ResourcesSpriteManager.SpriteType.Currency, "gems_store");

		}
		return null;

	}
	/// <summary>
	/// Remove-then-add keeps one handler on whichever mini bank opened.
	/// </summary>
	void SetBuyCallBack(BaseUI ba){
		if (null != ba) {
			if (ba.ID == UIScreens.MiniBankDoublePopup) {
				MiniBankDoublePopup.PuchaseCompleteCallBack -= DoublePriceBuyCallBack;
				MiniBankDoublePopup.PuchaseCompleteCallBack += DoublePriceBuyCallBack;
			
			} else if (ba.ID == UIScreens.MiniBankPopup) {
				MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
				MiniBankPopup.PuchaseCompleteCallBack += PriceBuyCallBack;
			}
		}
	}
	private void DoublePriceBuyCallBack (StoreKitShopItem obj)
	{
		MiniBankDoublePopup.PuchaseCompleteCallBack -= DoublePriceBuyCallBack;
		// After a purchase, the unlock recorded in unLockIndex is retried, and it charges the
		// price again.
		if (unLockIndex == 1) {
			UnLockTask3 (null);
		} else if (unLockIndex == 0) {
			UnLockTask2 (null);

		}
    
	}

	private void PriceBuyCallBack (StoreKitShopItem obj)
	{   
		MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
		if (unLockIndex == 1) {
			UnLockTask3 (null);
		} else if (unLockIndex == 0) {	
			UnLockTask2 (null);

		}
       
	}

}
