/*
 * Shows a compact task line for a mission. Setting MD (or Miss) plays a slide tween, optionally
 * schedules a self-close after 3.6 seconds, and writes the description. If the mission is
 * complete, it shows an animated tick. On game-over panels it also grants the reward and resets
 * the mission. CreateMove flies the price object to a coin target. Both the fly finish and the
 * self-close report back through CallBack.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DbMissions;

public class TaskItemSimplified : MonoBehaviour {

	[SerializeField]
	private Text textDesc;
	[SerializeField]
	private Text textPrice;
	[SerializeField]
	private Image imageTicl;
	[SerializeField]
	private Image imageReward;
	[SerializeField]
	private UITweenPosition tp;
	[SerializeField]
	private TweenAlpha ttick;
	[SerializeField]
	public GameObject oPrice;
	[SerializeField]
	private bool hasGameOverUI;

	[SerializeField]
	private bool needCloseSelf = true;

	private TaskMission md;
	public Action<TaskItemSimplified> CallBack = null;
	private int  rewardCoins;

	public Mission Miss{
		set {
			Mission value2 = value;
			if (null != tp) {
				tp.ResetToBeginning ();
				tp.Play (true);
			}
			if (needCloseSelf) {
				// closeItem runs after 3.6 seconds, hides the line and fires CallBack.
				Invoke ("closeItem", 3.6F);
			}
			gameObject.SetActive (true);

			string str = "<color=\"#FFFFFFFF\">" + LocalisationManager.Instance.GetTextByKey (value2.Description) + "</color>";
			str = str.Replace ("%tag_target%", "<color=\"#64B804FF\">" + (StringExtension.FloatToString (value2.TargetMaxValue)) + "</color>");
			textDesc.text = str;

			if (value2.IsComplete) {
            
				imageTicl.gameObject.SetActive (true);
				ttick.ResetToBeginning ();
				ttick.Play (true);
				// Only instances flagged for the game-over panel grant the reward when a completed
				// mission is shown.
				if (hasGameOverUI) {
				
					TaskReward ();
				}

			} else {
				imageTicl.gameObject.SetActive (false);
			}

         
			if (null != oPrice) {
				oPrice.SetActive (true);
			}
		}
	}

    
	public TaskMission MD {
		get {
			return md;
		}
		set {
			md = value;
			if (null != md) {
				Miss = md.Missiondata.AttachedMission;
			} else {
				gameObject.SetActive (false);
				if (null != oPrice) {
					oPrice.SetActive (false);
				}

			}
		}
	}

	void TaskReward(){

		if(null != textPrice&&null != imageReward){
			string pice = md.TaskTargetReward;

			// An empty reward or a reward of "0" hides the reward widgets and grants nothing.
			if(string.IsNullOrEmpty(pice) || pice.Equals("0")){
				textPrice.gameObject.SetActive(false);
				imageReward.gameObject.SetActive(false);

				return;
			}
			// rewardCoins counts coin rewards only, so a gem reward leaves RewardCoins at 0.
			rewardCoins = 0;
			textPrice.gameObject.SetActive(true);
			imageReward.gameObject.SetActive(true);
			string [] uPrices = pice.Split ('&');
			if (uPrices.Length == 1 || uPrices [1].Equals ("s")) {
				imageReward.sprite = PriceIcon ("s");
				// For "120&s", 120 coins are added and the label reads "+120". For "5&h", 5 gems
				// are added.
				rewardCoins = int.Parse (uPrices [0]);
				Profile.Instance.Coins += rewardCoins;
			} else {
				imageReward.sprite = PriceIcon (uPrices [1]);
				Profile.Instance.Gems += int.Parse(uPrices [0]);
			}
			textPrice.text = "+"+uPrices [0];

			// The mission is reset after the reward. With the default argument, TaskMission also
			// asks TaskManager to replace and update the task.
			md.InitTaskMissionData ();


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

	void closeItem(){
		gameObject.SetActive (false);
		if (null != CallBack) {
			CallBack (this);	
		}


	}

	public int RewardCoins{
		get{
			return rewardCoins;
		}
	}

	internal void CreateMove (Transform tranCoins, AnimationCurve purchaseAnimationSpeedCurve, float delay)
	{
		// Animates oPrice toward tranCoins after the given delay. onFinished then fires CallBack.
		SingletonMonoBehaviour<GUIShopItemBuyAnimationControl>.Instance.Play (oPrice, tranCoins, purchaseAnimationSpeedCurve, 1f, onFinished, delay,false);
	
	}
	void onFinished(){
		if (null != CallBack) {
			CallBack (this);	
		}
	
	}
}
