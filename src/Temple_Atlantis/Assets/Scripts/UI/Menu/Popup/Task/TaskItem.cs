/*
 * Shows one task slot in the task list: description, progress bar, reward, and an update button
 * that replaces the task. The update button either plays a rewarded video (slot 0 only) or charges
 * a price string through CanUpdate. If funds are short, CanUpdate opens a mini bank and retries
 * the update after a purchase. Setting MD re-runs InitMission, which rebinds the completion
 * handler and redraws the slot. A rewarded completion redraws the slot, reports the task to
 * TaskManager and hands the mission to the in-game message controller.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DbMissions;

public class TaskItem : MonoBehaviour
{

	[SerializeField]
	private Text taskDesc;
	[SerializeField]
	private Text taskState;
	[SerializeField]
	private Image taskTick;
	[SerializeField]
	private Image taskValue;
	[SerializeField]
	private PriceWithIcon taskRewad;
	[SerializeField]
	private PriceWithIcon taskUpdatePrice;
	[SerializeField]
	private GameObject taskAD;
	[SerializeField]
	int taskIndex;
	[SerializeField]
	private GameObject taskUpdate;

	private TaskMission md;

	/// <summary>
	/// Every assignment, including the same mission or null, redraws the slot and resets the
	/// completion subscription.
	/// </summary>
	public TaskMission MD {
		get {
			return md;
		}
		set {
			md = value;
			InitMission (true);
		}
	}

	
	private void HighScoreChangeEvent (Mission arg1, float arg2)
	{
		arg1.Save ();
	}

	void Start ()
	{
		UIEventListener.Get (taskUpdate).onClick += UpdateTask;
	}

	private void UpdateTask (GameObject go)
	{
		// Slot 0 with a ready video takes the ad path and never falls through to the paid path.
		if (taskIndex == 0&&IRonAD.instance.IsVideoReady()) {


			if(!IRonAD.instance.CanPlayVideoAd()){
				return ;
			}

			IRonAD.instance.ShowRewardedVideo(
				() => {
					//1.修改 
					string vprice = TaskManager.Instance.GetTaskUpdatePrice (taskIndex);
					// The true flag asks TaskManager for a replacement mission at this index. Its
					// data is then reset without triggering another task update.
					MD = TaskManager.Instance.GetTaskMissionByIndex (taskIndex,true);
					md.InitTaskMissionData(false);
					//2.更新
					TaskManager.Instance.TaskUpdate (taskIndex,false);
					vprice = TaskManager.Instance.GetTaskUpdatePrice (taskIndex);
					InitUpdatePrice (taskUpdatePrice, vprice);


				}
			);




			return ;

		}


		// Price strings are an amount with an optional currency suffix after '&'. For example,
		// "50&h" costs 50 gems, and "50" or "50&s" costs 50 coins.
		string  uprice = TaskManager.Instance.GetTaskUpdatePrice (taskIndex);
		if (CanUpdate (uprice)) { 
			// 1. 修改
			MD = TaskManager.Instance.GetTaskMissionByIndex (taskIndex,true);
            md.InitTaskMissionData(false);

			//2.更新
			TaskManager.Instance.TaskUpdate (taskIndex,false);


		

			uprice = TaskManager.Instance.GetTaskUpdatePrice (taskIndex);

			InitUpdatePrice (taskUpdatePrice, uprice);



		}
	}

	/// <summary>
	/// Returns true only when the update is free or was paid. Payment is deducted here, before the
	/// caller swaps the task.
	/// </summary>
	bool CanUpdate(string uPrice){
		bool isCanUpdate = false;
		string [] uPrices = uPrice.Split ('&');
		if (uPrices [0].Equals ("0")) {
			isCanUpdate = true;
		} else {
			// Any price other than "0" must start with an integer, or int.Parse throws.
			int price = int.Parse (uPrices [0]);

			if (uPrices.Length == 1 || uPrices [1].Equals ("s")) {
				if (Profile.Instance.Coins >= price) {
					Profile.Instance.Coins -= price;
					isCanUpdate = true;
				} else {
					// When funds are short, the mini bank opens for the shortfall, and a later
					// purchase calls UpdateTask again.
					BaseUI ba = UIManager.Instance.ShowMiniBank (price - Profile.Instance.TotalCoins,
						InGameCurrencyType.Coins, null);

					SetBuyCallBack (ba);
				}
			} else if (uPrices [1].Equals ("h")) {
				if (Profile.Instance.IsEnoughGems (price)) {
					Profile.Instance.ChangeGemsAmountToValue (Profile.Instance.Gems - price);
					isCanUpdate = true;
				} else {
					BaseUI ba = UIManager.Instance.ShowMiniBank (price - Profile.Instance.Gems, InGameCurrencyType.Gems, null);
					SetBuyCallBack (ba);
				}
			}
		}
		return isCanUpdate;
	}

	/// <summary>
	/// Which static event to hook depends on the kind of mini bank that opened. Remove-then-add
	/// keeps a single subscription.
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
		// The handler detaches before retrying, so a retry that opens the bank again subscribes
		// afresh only once.
		MiniBankDoublePopup.PuchaseCompleteCallBack -= DoublePriceBuyCallBack;
		UpdateTask(null);

	}

	private void PriceBuyCallBack (StoreKitShopItem obj)
	{
		MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
		UpdateTask(null);

	}

	void InitMission(bool isInit = true){
		if (null == md) {
			gameObject.SetActive (false);
		} else {

			// The handler is always removed first. With isInit false it stays removed, which is
			// the path used after completion.
			md.Missiondata.AttachedMission.MissionCompleteEvent -= HandleMissionCompleteEvent;
			if (isInit) {
				md.Missiondata.AttachedMission.MissionCompleteEvent += HandleMissionCompleteEvent;
			}
			gameObject.SetActive (true);

			if (md.Missiondata.AttachedMission.IsComplete) {
				taskUpdate.gameObject.SetActive (false);
				taskState.gameObject.SetActive (true);
				taskTick.gameObject.SetActive (true);
				// A completed mission hides the update button and shows a full bar with the tick.
				taskValue.fillAmount = 1f;
			} else {

				taskUpdate.gameObject.SetActive (true);

				taskState.gameObject.SetActive (false);
				taskTick.gameObject.SetActive (false);
				// The fill is the current value over the target: a current value of 3 against a
				// target of 10 gives 0.3.
				taskValue.fillAmount = md.Missiondata.AttachedMission.CurrentValue / md.Missiondata.AttachedMission.TargetMaxValue;
            


				InitUpdatePrice (taskUpdatePrice, TaskManager.Instance.GetTaskUpdatePrice (taskIndex));
				InitUpdatePrice (taskRewad, md.TaskTargetReward);
			}

			// The localized description is wrapped in grey, and %tag_target% is replaced by the
			// green formatted target value.
			string str = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey (md.Missiondata.AttachedMission.Description) + "</color>";
			str = str.Replace ("%tag_target%", "<color=\"#64B804FF\">" + (StringExtension.FloatToString (md.Missiondata.AttachedMission.TargetMaxValue)) + "</color>");
			taskDesc.text = str;
		}
		// For slot 0, the ad button replaces the price when a video is ready. Otherwise the price
		// button is shown.
		if (taskIndex == 0) {
            Debug.Log("TaskItem 11111");
			taskUpdatePrice.gameObject.SetActive (false);
			taskAD.gameObject.SetActive (false);
            Debug.Log("TaskItem 2222");
			if (IRonAD.instance.IsVideoReady()) {
                Debug.Log("TaskItem 3333");
				taskAD.gameObject.SetActive (true);
			}else{
                Debug.Log("TaskItem 44444");
				taskUpdatePrice.gameObject.SetActive (true);
			}
            Debug.Log("TaskItem 5555");

		}
      
	}


	private void InitUpdatePrice (PriceWithIcon price, string priceNum)
	{
		// An empty price hides the widget entirely.
		if (string.IsNullOrEmpty (priceNum)) {
			price.gameObject.SetActive (false);
			return;
		} 
		// A price of "0" hides the icon and shows the localized "use" label instead of an amount.
		if (priceNum.Equals ("0")) {

			price.IsIconHidden = true;
			price.PriceLabel.text = LocalisationManager.Instance.GetTextByKey ("gui.boosters.use");
		} else { 

			price.IsIconHidden = false;
			string [] uPrices = priceNum.Split ('&');
			// A price without a suffix is shown with the coin icon.
			if (uPrices.Length == 1) {
				price.PriceIcon.sprite = PriceIcon ("s");
			} else {
				price.PriceIcon.sprite = PriceIcon (uPrices [1]);
			}
			price.PriceLabel.text = uPrices [0];

		}




	}
	private void HandleMissionCompleteEvent (Mission arg1, bool arg2)
	{
        
		// Only reward-flagged events for this slot's own mission are handled.
		if (arg2 && arg1.MissionID == md.Missiondata.AttachedMission.MissionID) {


               
			InitMission (false);
            
            //2.修改任务
            if (arg1.IsComplete){
				TaskManager.Instance.CompletedTask ();
                // On completion, TaskManager counts the task and updates this slot's index.
                TaskManager.Instance.TaskUpdate(taskIndex,true);
				GameUI gameui = UIManager.GetByOpen(UIScreens.GameUI) as GameUI;
				if (null != gameui && gameui.IsShow) {
					// The mission goes to the in-game message controller only while the game UI is
					// open and shown.
					SingletonMonoBehaviour<InGameMessageController>.Instance.TaskMissionData = arg1;
				}
			}

        }

	}

	/// <summary>
	/// Maps "s" to the coin sprite and "h" to the gem sprite. Any other key gives null.
	/// </summary>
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

	void OnDisable ()
	{
		// Mission progress is saved whenever the slot is disabled.
		if (null != md) {
			md.Missiondata.AttachedMission.Save ();
		}
	}
}
