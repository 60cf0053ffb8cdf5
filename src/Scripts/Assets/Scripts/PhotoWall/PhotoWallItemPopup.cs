/*
 * Shows one photo-wall entry's progress and rewards, and lets the player buy every remaining level
 * at once or claim the completion reward after a cooldown. UpdateUI and the arrow buttons pick a
 * photo through SetPhoto, which sets PhotoWallManager.SelectPhotoID and redraws through
 * ShowPhotoWallProgress. The upgrade button either charges the remaining coins and animates the
 * fill in OnKeyUpgrade, or requests the reward through LLParsePhotoManager events. A claimed or
 * refused reward starts a countdown kept in FinishDate and a stored start time, which Update ticks
 * down until the button is enabled again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class PhotoWallItemPopup : BaseUI
{
	private const string OneKey = "gui.store.button.upgrade.oneKey";
	private const string getReward = "gui.popup.nodereward.getreward";
	
	private const float BASECOLOR_A = 155f;
	[SerializeField]
	private Image backgroundSprite;
	[SerializeField]
	private Image backShadowSprite;
					
	[SerializeField]
	private Image imageSlider;
					
	[SerializeField]
	private Text progressText;
	[SerializeField]
	private Text gemsText;
	[SerializeField]
	private Text coinsText;
	[SerializeField]
	private Text expendText;
	[SerializeField]
	private Image upgradeButton;
	[SerializeField]
	private GameObject backButton;
	[SerializeField]
	private GameObject panel;
	[SerializeField]
	private GameObject buttonLeft;
	[SerializeField]
	private GameObject buttonRight;
	[SerializeField]
	private Text textButton;
	[SerializeField]
	private Text textTime;
	[SerializeField]
	private GameObject objExpend;
	[SerializeField]
	private GameObject objTime;
	[SerializeField]
	private Color colorEnable;
	[SerializeField]
	private Color colorDisable;
	/// <summary>
	/// Index into PhotoWallManager.PhotoWallID; PhotoLeft and PhotoRight clamp it to the array
	/// bounds.
	/// </summary>
	private int photoIndex = 0;	
	/// <summary>
	/// Set by BackPhotoWall so the OnKeyUpgrade loop ends on its next frame; ShowPhotoWallProgress
	/// clears it.
	/// </summary>
	private bool stopFame = false;
	/// <summary>
	/// True while the fill animation runs, so a second tap cannot charge coins again.
	/// </summary>
	private bool startUpgrade = false;
	private DateTime FinishDate;
	private string lN = "%";
	/// <summary>
	/// False while a reward countdown is running; Update only redraws the timer in that state.
	/// </summary>
	private bool isOver = true;
	private void Awake ()
	{
		UIEventListener.Get (upgradeButton.gameObject).onClick = UpdatePhotoWall;
		UIEventListener.Get (backButton).onClick = BackPhotoWall;
		UIEventListener.Get (buttonLeft).onClick = PhotoLeft;
		UIEventListener.Get (buttonRight).onClick = PhotoRight;
	}
	private void PhotoLeft (GameObject go)
	{
		photoIndex = Mathf.Max (photoIndex - 1, 0);
		SetPhoto (photoIndex);
	}
	private void PhotoRight (GameObject go)
	{
		// With a single ID, Length - 1 is 0, so the index stays at 0.
		photoIndex = Mathf.Min (photoIndex + 1, PhotoWallManager.Instance.PhotoWallID.Length - 1);
		SetPhoto (photoIndex);	
	}
	private void SetPhoto (int index)
	{
		PhotoWallManager.Instance.SelectPhotoID = PhotoWallManager.Instance.PhotoWallID [index];
		ShowPhotoWallProgress ();
		// Each arrow hides at its end of the list.
		buttonLeft.SetActive (index != 0);
		buttonRight.SetActive (index != PhotoWallManager.Instance.PhotoWallID.Length - 1);
	}
	private void UpdatePhotoWall (GameObject obj)
	{	
		// A summed value of exactly 100 counts as complete; the same value divided by 100 drives
		// the progress bar.
		if (PhotoWallManager.Instance.UseUpGradeValue (PhotoWallManager.Instance.SelectPhotoID) == 100) {
			// Claiming needs a network connection; offline, only a dialog is shown.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.Log ("领取奖励需要连接网络！");
				UIManager.Instance.OpenDialog ("gui.DialogPopup.content.rewardbynet", "gui.DialogPopup.title.tips", "gui.button.ok", null, DialogMood.Common, DialogType.other);
			} else {
				// Removing before adding keeps at most one handler from this popup on each event,
				// even after repeated taps.
				LLParsePhotoManager.GetRewardSuccess -= GetRewardResult;
				LLParsePhotoManager.GetRewardSuccess += GetRewardResult;
				LLParsePhotoManager.GetRewardTime -= GetRewardFailTime;
				LLParsePhotoManager.GetRewardTime += GetRewardFailTime;
				LLParsePhotoManager.Instance.PhotoWallDHasReward ();
			}

		} else {
			if (!startUpgrade) {
				// Cost of the remaining levels is total gold minus gold already spent, e.g. 500 -
				// 200 = 300.
				int vNeedCoins = PhotoWallManager.Instance.TotalUpGradeGold (PhotoWallManager.Instance.SelectPhotoID) - PhotoWallManager.Instance.UseUpGradeGold (PhotoWallManager.Instance.SelectPhotoID);
				if (Profile.Instance.IsEnoughCoins (vNeedCoins)) {
					Profile.Instance.SpendCoinsWithAmount (vNeedCoins);
					StartCoroutine (OnKeyUpgrade ());
				} else {
					// The bank is asked for the shortfall only, e.g. 300 needed with 120 held
					// gives 180; the hooked callback reruns this method after a purchase.
					BaseUI vUI = UIManager.Instance.ShowMiniBank (vNeedCoins - Profile.Instance.TotalCoins, InGameCurrencyType.Coins, null);
					SetBuyCallBack (vUI);
				}
			}
		}
	}

	/// <summary>
	/// Handlers are one-shot. The reward is the sum over every finished photo listed by
	/// PhotoGradeFinish, and the countdown lasts PwRewardTime minutes.
	/// </summary>
	private void GetRewardResult ()
	{
		LLParsePhotoManager.GetRewardSuccess -= GetRewardResult;
		LLParsePhotoManager.GetRewardTime -= GetRewardFailTime;
		Profile.Instance.Gems += PhotoWallManager.Instance.TotalRewardGems;
		Profile.Instance.Coins += PhotoWallManager.Instance.TotalRewardCoins;
		isOver = false;
		upgradeButton.color = colorDisable;
		upgradeButton.gameObject.GetComponent<UIEventListener>().enabled = false;
		SetFinishDate (PhotoWallManager.Instance.PwRewardTime (PhotoWallManager.Instance.CurrentPhotoID));
	}
	private void GetRewardFailTime (double finishTime)
	{
		LLParsePhotoManager.GetRewardSuccess -= GetRewardResult;
		LLParsePhotoManager.GetRewardTime -= GetRewardFailTime;
		
		isOver = false;
		upgradeButton.color = colorDisable;
		upgradeButton.gameObject.GetComponent<UIEventListener>().enabled = false;
		// The cast binds before the division, so 150.7 seconds becomes 150 and then 2 minutes.
		int a = (int)finishTime / 60;
		SetFinishDate (a);
	}

	/// <summary>
	/// The stored string is the start time, not the finish; GetFinishDate adds PwRewardTime to it
	/// again when the popup reopens.
	/// </summary>
	private void SetFinishDate (int photoTime)
	{
		FinishDate = System.DateTime.Now.AddMinutes (photoTime);
		CustomPlayerPrefs.SetString ("photoTime" + PhotoWallManager.Instance.CurrentPhotoID, System.DateTime.Now.ToString (), true);
	}

	private void SetBuyCallBack (BaseUI ba)
	{
		
		// Only the two mini-bank popups get a purchase callback; a null or other screen leaves
		// nothing hooked.
		if (ba != null) {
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
		// Reruns the purchase with the new balance, which may open the bank again if coins are
		// still short.
		UpdatePhotoWall (null);
	}

	private void PriceBuyCallBack (StoreKitShopItem obj)
	{
		MiniBankPopup.PuchaseCompleteCallBack -= PriceBuyCallBack;
		UpdatePhotoWall (null);
	}

	/// <summary>
	/// OneKeyUpgrade raises the grades at once. Progress is read afterwards, so at 1.0 the loop
	/// runs 2 seconds, with vData falling from 1 to 0 and the slider filling from 0 to 100%.
	/// </summary>
	private IEnumerator OnKeyUpgrade ()
	{
		if (PhotoWallManager.Instance.OneKeyUpgrade (PhotoWallManager.Instance.SelectPhotoID)) {
			startUpgrade = true;
			
			float maxTime = progress * 2;
			while (maxTime > 0 && !stopFame) {
				maxTime -= Time.deltaTime;
				float vData = maxTime / 2;
				backShadowSprite.fillAmount = vData;
				imageSlider.fillAmount = 1 - vData;
				progressText.text = (int)((1 - vData) * 100) + lN;
				// Waits one frame per step.
				yield return 0;
			}
			ShowPhotoWallProgress ();
		}
	}
	
	/// <summary>
	/// Summed value scaled to 0..1, e.g. 40 gives 0.4.
	/// </summary>
	private float progress {
		get {
			return 
				PhotoWallManager.Instance.UseUpGradeValue (PhotoWallManager.Instance.SelectPhotoID) / 100f;
		}
	}
			
	public void ShowPhotoWallProgress ()
	{		
		startUpgrade = false;
		stopFame = false;
		// Rebuilds the finished list that TotalRewardGems and TotalRewardCoins read.
		PhotoWallManager.Instance.PhotoGradeFinish ();
		backShadowSprite.fillAmount = 1 - progress;
		gemsText.text = PhotoWallManager.Instance.PwRewardGems (PhotoWallManager.Instance.SelectPhotoID).ToString ();
		coinsText.text = PhotoWallManager.Instance.PwRewardGold (PhotoWallManager.Instance.SelectPhotoID).ToString ();
		expendText.text = (PhotoWallManager.Instance.TotalUpGradeGold (PhotoWallManager.Instance.SelectPhotoID) - PhotoWallManager.Instance.UseUpGradeGold (PhotoWallManager.Instance.SelectPhotoID)).ToString ();
		// At full progress the button becomes the reward claim, enabled only when no countdown is
		// pending.
		if (progress >= 1) {
			objTime.SetActive (true);
			objExpend.SetActive (false);
				upgradeButton.color = colorDisable;
				textButton.text = LocalisationManager.Instance.GetTextByKey (getReward);
			// GetFinishDate also sets FinishDate and isOver, which starts the countdown in Update.
			if (GetFinishDate ()) {
				upgradeButton.color = colorEnable;
				upgradeButton.gameObject.GetComponent<UIEventListener>().enabled = true;
			} else {
				upgradeButton.color = colorDisable;
				upgradeButton.gameObject.GetComponent<UIEventListener>().enabled = false;
			}
	
			imageSlider.fillAmount = 1;
			progressText.text = "100%";
		} else {
			objTime.SetActive (false);
			objExpend.SetActive (true);
			textButton.text = LocalisationManager.Instance.GetTextByKey (OneKey);
			upgradeButton.color = colorEnable;
			upgradeButton.gameObject.GetComponent<UIEventListener>().enabled = true;
			imageSlider.fillAmount = progress;
			progressText.text = (int)(progress * 100) + lN;
		}
	}
	private void BackPhotoWall (GameObject obj)
	{
		stopFame = true;
		CloseAndNoOpenPreWind (true);
	}
	/// <summary>
	/// SetPhoto already selects the photo at CurrentPhotoID's index; SelectPhotoID is then reset to
	/// CurrentPhotoID, which differs only when that ID is missing and PhotoIndex fell back to 0.
	/// </summary>
	public override void UpdateUI ()
	{
		buttonLeft.SetActive (false);
		buttonRight.SetActive (true);
		photoIndex = PhotoWallManager.Instance.PhotoIndex;
		SetPhoto (photoIndex);
		PhotoWallManager.Instance.SelectPhotoID = PhotoWallManager.Instance.CurrentPhotoID;
		ShowPhotoWallProgress ();
	}

	/// <summary>
	/// True when a claim is allowed: nothing stored, or the stored start plus PwRewardTime minutes
	/// has passed, e.g. start 10:00 with 30 minutes is blocked until 10:30.
	/// </summary>
	private bool GetFinishDate ()
	{
		if (!string.IsNullOrEmpty (CustomPlayerPrefs.GetString ("photoTime" + PhotoWallManager.Instance.CurrentPhotoID))) {
			
			DateTime date = DateTime.Parse (CustomPlayerPrefs.GetString ("photoTime" + PhotoWallManager.Instance.CurrentPhotoID));
			
			
			FinishDate = date.AddMinutes (PhotoWallManager.Instance.PwRewardTime (PhotoWallManager.Instance.CurrentPhotoID));
			if (FinishDate.Subtract (DateTime.Now) >= TimeSpan.Zero) {
				isOver = false;
				return false;
			}
			isOver = true;
			return true;
		}
		return true;

	}

	void Update ()
	{
		if (!isOver) {

			textTime.text = timerString (FinishDate.Subtract (DateTime.Now));
			
			String vTime = timerString (FinishDate.Subtract (DateTime.Now));
			TimeSpan isZero = TimeSpan.Zero;
			// The countdown ends when the formatted text equals TimeSpan.Zero's "00:00:00".
			if (vTime.Equals (isZero.ToString ())) {
				isOver = true;
				upgradeButton.color = colorEnable;
				upgradeButton.gameObject.GetComponent<UIEventListener>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Uses only the hours component, so days in spans of a day or more are not shown.
	/// </summary>
	private string timerString (TimeSpan leftTime)
	{
		
		string finishTime = "";
		
		finishTime = DecimalString (leftTime.Hours) + ":" + DecimalString (leftTime.Minutes)
			+ ":" + DecimalString (leftTime.Seconds);
		return finishTime;
	}

	private string DecimalString (int param)
	{
		
		// Pads to two digits, e.g. 7 becomes "07".
		return (param < 10 ? "0" : string.Empty) + param.ToString ();
	}
				
}
