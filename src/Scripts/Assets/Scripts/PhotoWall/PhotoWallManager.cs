/*
 * Singleton that holds photo-wall upgrade state and answers cost, progress and reward queries from
 * JSON configuration. photoGradeData maps each photo ID to a grade per kind. PwData and
 * PhUpGradeData are built lazily from TextParserManager: PwData holds kind count, max grade,
 * rewards and reward time, and PhUpGradeData holds per-level gold and value. Upgrades change
 * photoGradeData, send the grade string to LLParsePhotoManager, save JSON through
 * CustomPlayerPrefs, and refresh DollhouseUI. GetPhotoGradeData restores saved state, and
 * PhotoGradeFinish must run before the reward totals are read.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MiniJSON;
using System.Text;

public class PhotoWallManager : MonoBehaviour
{
	private const int MAX_PROGRESS = 100;
	
	private const string REWARD_GEMS_KEY = "rewardGems";
	private const string REWARD_GOLD_KEY = "rewardGold";
	private const string MAX_KINDS_KEY = "maxKinds";
	private const string MAX_GRADE_KEY = "maxGrade";
	private const string REWARD_TIME_KEY = "rewardTime";
	
	public const string PHOTO_DATAKEY = "photoData";
	
	/// <summary>
	/// Per photo ID, keys like "kinds{k}grade{g}gold" and "...value", with k and g counted from 1.
	/// </summary>
	private Dictionary<string ,Dictionary<string,int>> phUpgradeData;
	/// <summary>
	/// Per photo ID, config read through the maxKinds, maxGrade, rewardGems, rewardGold and
	/// rewardTime keys.
	/// </summary>
	private Dictionary<string,Dictionary<string,int>> pwData;
	
	/// <summary>
	/// Cost of the last single-level attempt, set even when the player cannot afford it.
	/// </summary>
	public int CurrentNeedCoins;

	public string CurrentPhotoID = "100001";
	public string SelectPhotoID = "100001";

	private string[] photoWallID = new string[]{"100001"};
	public List<string> PhotoWallFinish  = new List<string>();
	/// <summary>
	/// Photo ID to grades; element i is kind i + 1 and the array has maxKinds elements.
	/// </summary>
	public Dictionary<string,int[]> photoGradeData=new Dictionary<string, int[]>();

	
	// Singleton.
	private static PhotoWallManager instance;

	/// <summary>
	/// Raised with the 0-based kind after a single-level upgrade succeeds.
	/// </summary>
	public static Action<int> UpGradeEventAction;
	
	public int PhotoOpenNum {
		get {
			return photoWallID.Length;
		}
	}
			
	public string[] PhotoWallID {
		get {
			return photoWallID;
		}
	}

	/// <summary>
	/// Returns 0 when CurrentPhotoID is absent, the same as for the first photo.
	/// </summary>
	public int PhotoIndex {
		get {
			for (int i = 0; i< photoWallID.Length; i++) {
				if (photoWallID [i].Equals (CurrentPhotoID))
					return i;
			}
			return 0;
					
		}
				
	}
	/// <summary>
	/// Finds the object named PhotoWallManager, or creates it with this component.
	/// </summary>
	public static PhotoWallManager Instance {
		get {			
			if (null == instance) {
				GameObject o = GameObject.Find ("PhotoWallManager");
				if (o == null) {
					o = new GameObject ();
					instance = o.AddComponent<PhotoWallManager> ();
					instance.transform.name = "PhotoWallManager";
				} else {				
					instance = o.GetComponent<PhotoWallManager> ();
				}
			}
			return instance;
		}
	}
			
	public void GetPhotoDataToInternet()
	{
		LLParsePhotoManager.Instance.PhotoWallData ();
	}
	/// <summary>
	/// Built once; later changes to photoWallID are not reflected, and duplicate IDs make Add
	/// throw.
	/// </summary>
	public Dictionary<string,Dictionary<string,int>>PhUpGradeData {
		get {
			if (phUpgradeData == null) {
				phUpgradeData = new Dictionary<string, Dictionary<string, int>> ();
				for (int i = 0; i < photoWallID.Length; i++) {
					Dictionary<string, int> pwTempUpGradeData = Json.Deserialize<Dictionary<string, int>> (TextParserManager.Instance.GetpwUpgradeByKey (photoWallID [i]));
					phUpgradeData.Add (photoWallID [i], pwTempUpGradeData);
				}				
			}
			return phUpgradeData;
		}
	}		
	
	public Dictionary<string,Dictionary<string,int>>PwData {
		get {
			if (pwData == null) {
				pwData = new Dictionary<string, Dictionary<string, int>> ();
				for (int i = 0; i < photoWallID.Length; i++) {
					Dictionary<string, int> pwTempData = Json.Deserialize<Dictionary<string, int>> (TextParserManager.Instance.GetpwDataByKey (photoWallID [i]));
					               
					pwData.Add (photoWallID [i], pwTempData);
				}				
			}
			return pwData;
		}
	}	
	//当前图鉴锁需要总金币数
	public int TotalUpGradeGold (string pwID)
	{
		int totalUpGradeGold = 0;
		if (PhUpGradeData.ContainsKey (pwID)) {
			Dictionary<string, int> PhTempUpGradeData = PhUpGradeData [pwID];
			//针对Pw_Data表,取得种类数和层级数				
			Dictionary<string, int> TempPwdata = PwData [pwID];
			for (int i = 0; i < TempPwdata[MAX_KINDS_KEY]; i++) {
				for (int j = 0; j < TempPwdata[MAX_GRADE_KEY]; j++) {
					string t_key = "kinds" + (i + 1) + "grade" + (j + 1) + "gold"; 
					if (PhTempUpGradeData.ContainsKey (t_key))
						totalUpGradeGold += PhTempUpGradeData [t_key];
				}									 
			}
		}
		return totalUpGradeGold;
	}
	//当前图鉴已掌握所需要总金币数
	public int UseUpGradeGold (string pwID)
	{
		int totalUpGradeGold = 0;
		if (photoGradeData.ContainsKey (pwID)) {
			int[] photoGrades = photoGradeData [pwID];
			Dictionary<string, int> PhTempUpGradeData = PhUpGradeData [pwID];
			for (int i = 0; i < photoGrades.Length; i++) {
				
				int curGrade = photoGrades [i];
								
				for (int j = 0; j < curGrade; j++) {
					string t_key = "kinds" + (i + 1) + "grade" + (j + 1) + "gold"; 
					if (PhTempUpGradeData.ContainsKey (t_key))
						totalUpGradeGold += PhTempUpGradeData [t_key]; 
				}									 
			}
		}
		return totalUpGradeGold;
	}
	//当前图鉴类型需要金币数
	public int UpGradeGold (string pwID, int kind, int grade)
	{
		int totalUpGradeGold = 0;
		if (PhUpGradeData.ContainsKey (pwID)) {
			Dictionary<string, int> PhTempUpGradeData = PhUpGradeData [pwID];
			string t_key = "kinds" + kind + "grade" + grade + "gold";
			if (PhTempUpGradeData.ContainsKey (t_key))
				totalUpGradeGold = PhTempUpGradeData [t_key];
		}
		return totalUpGradeGold;
	}
	//当前图鉴已掌握value值
	public int UseUpGradeValue (string pwID)
	{
		int value = 0;
		if (photoGradeData.ContainsKey (pwID)) {
			int[] photoGrade = photoGradeData [pwID];
			Dictionary<string, int> PhTempUpGradeData = PhUpGradeData [pwID];
			
			for (int i = 0; i < photoGrade.Length; i++) {
				
				int curGrade = photoGrade [i];
				
				for (int j = 0; j < curGrade; j++) {
					string t_key = "kinds" + (i + 1) + "grade" + (j + 1) + "value"; 
					if (PhTempUpGradeData.ContainsKey (t_key))
						value += PhTempUpGradeData [t_key];				
				}									 
			}
		}
		return value;
	}
	public int PwRewardGold (string pwID)
	{
		int t_gold = 0;
		// The ID must be in PwData, or the indexer throws.
		Dictionary<string, int> TempPwdata = PwData [pwID];
		if (TempPwdata.ContainsKey (REWARD_GOLD_KEY))
			t_gold = TempPwdata [REWARD_GOLD_KEY];
		return t_gold;				
	}
	public int PwRewardGems (string pwID)
	{
		int t_gems = 0;
		Dictionary<string, int> TempPwdata = PwData [pwID];
		if (TempPwdata.ContainsKey (REWARD_GEMS_KEY))
			t_gems = TempPwdata [REWARD_GEMS_KEY];
		return t_gems;				
	}
	/// <summary>
	/// Callers treat the result as minutes.
	/// </summary>
	public int PwRewardTime (string pwID)
	{
		int t_time = 0;
		Dictionary<string, int> TempPwdata = PwData [pwID];
		if (TempPwdata.ContainsKey (REWARD_TIME_KEY))
			t_time = TempPwdata [REWARD_TIME_KEY];
		return t_time;				
	}

	/// <summary>
	/// Buys one level for a 0-based kind. The next grade may not exceed maxGrade, and the cost is
	/// free while the guide plays. Returns true only when coins were spent.
	/// </summary>
	public bool UpGradePhotoWall (string pwID, int kind)
	{
		//判断图鉴已经开启
		if (photoGradeData.ContainsKey (pwID)) {
			
			// The array is changed in place, so photoGradeData sees the new grade.
			int[] photoGrade = photoGradeData [pwID];				
			Dictionary<string, int> TempPwdata = PwData [pwID];
			
			if (TempPwdata.ContainsKey (MAX_GRADE_KEY)) {
				if (photoGrade [kind] + 1 <= TempPwdata [MAX_GRADE_KEY]) {
					// E.g. kind 0 at grade 1 costs UpGradeGold(pwID, 1, 2).
					int needCoins = PhotoWallManager.Instance.UpGradeGold (pwID, kind + 1, photoGrade [kind] + 1);
					if (GuideManager.Instance.IsPlayGuide())
					{
						needCoins = 0;
					}
					CurrentNeedCoins = needCoins;
					if (Profile.Instance.IsEnoughCoins (needCoins)) {
						Profile.Instance.SpendCoinsWithAmount (needCoins);
						photoGrade [kind] += 1;
						if (null != UpGradeEventAction) {
							UpGradeEventAction(kind);
						}
						// Sends the grade string of CurrentPhotoID.
						LLParsePhotoManager.Instance.UpgradePhotoWallData (CurrentPhotoID, GetGradeString (CurrentPhotoID));
						SavePhotoGradeData ();
						DollhouseUI.Instance.UpgradeDollHouse(false);
						return true;
					}
					
				}
			}
		} else {
			//没有开启重新打开
			Dictionary<string, int> TempPwdata = PwData [pwID];
			// First upgrade starts from zeros; the array is stored only after payment, so a failed
			// attempt leaves no entry.
			int [] photoGrade = new int[TempPwdata [MAX_KINDS_KEY]];									
			
			if (TempPwdata.ContainsKey (MAX_GRADE_KEY)) {
				if (photoGrade [kind] + 1 <= TempPwdata [MAX_GRADE_KEY]) {
					int needCoins = PhotoWallManager.Instance.UpGradeGold (pwID, kind + 1, photoGrade [kind] + 1);
					if (GuideManager.Instance.IsPlayGuide())
					{
						needCoins = 0;
					}
					CurrentNeedCoins = needCoins;
					if (Profile.Instance.IsEnoughCoins (needCoins)) {
						Profile.Instance.SpendCoinsWithAmount (needCoins);
						photoGrade [kind] += 1;
						
						if (null != UpGradeEventAction) {
							UpGradeEventAction(kind);
						}
						// Added before GetGradeString so the sent string includes the new entry.
						photoGradeData.Add (pwID, photoGrade);
						LLParsePhotoManager.Instance.UpgradePhotoWallData (CurrentPhotoID, GetGradeString (CurrentPhotoID));
						SavePhotoGradeData ();
						DollhouseUI.Instance.UpgradeDollHouse(false);
						return true;
						
					}
					
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Joins grades with commas, e.g. [3,1,0] gives "3,1,0"; an unknown ID gives an empty string.
	/// </summary>
	public string GetGradeString (string pwID)
	{
		string _strs = string.Empty;
		if (photoGradeData.ContainsKey (pwID)) {
			int[] photoGrade = photoGradeData [pwID];
			for (int i = 0; i < photoGrade.Length; i++) {
				if (i != photoGrade.Length - 1)
					_strs = _strs + photoGrade [i] + ",";
				else
					_strs += photoGrade [i];
			}						
		}
		return _strs;
	}
	/// <summary>
	/// Sets every kind to maxGrade without checking coins, since the popup charges first. Returns
	/// false only when PwData lacks the ID.
	/// </summary>
	public bool OneKeyUpgrade (string pwID)
	{
		if (photoGradeData.ContainsKey (pwID)) {
			//获取种类数
			if (PwData.ContainsKey (pwID)) {
				Dictionary<string, int> TempPwdata = PwData [pwID];
				int[] data = new int[TempPwdata [MAX_KINDS_KEY]];
				for (int i = 0; i < data.Length; i++ ) {
					data [i] = TempPwdata [MAX_GRADE_KEY];
				}
				
				photoGradeData [pwID] = data;
				
				LLParsePhotoManager.Instance.UpgradePhotoWallData (pwID, GetGradeString (pwID));
				SavePhotoGradeData (false);
				DollhouseUI.Instance.UpgradeDollHouse(true);
				return true;
			}
		} else {
			if (PwData.ContainsKey (pwID)) {
				Dictionary<string, int> TempPwdata = PwData [pwID];
				int[] data = new int[TempPwdata[MAX_KINDS_KEY]];
				for (int i = 0; i < data.Length; i++) {
					data [i] = TempPwdata [MAX_GRADE_KEY];
				}
				
				photoGradeData.Add (pwID, data);
				
				LLParsePhotoManager.Instance.UpgradePhotoWallData (pwID, GetGradeString (pwID));
				SavePhotoGradeData (false);
				DollhouseUI.Instance.UpgradeDollHouse(true);
				return true;
			}
			
		}
		return false;
	
	}
	/// <summary>
	/// Rebuilds the list of photos whose kinds all equal maxGrade; an empty grade array also counts
	/// as finished.
	/// </summary>
	public void PhotoGradeFinish ()
	{
		PhotoWallFinish.Clear ();
		foreach (var item in photoGradeData ) {
			int[] photoGrade = item.Value;
			bool upgradeFinish = true;
			Dictionary<string, int> TempPwdata = PwData [item.Key];
			for(int i = 0; i < photoGrade.Length; i++)
			{
				if(photoGrade[i] != TempPwdata[MAX_GRADE_KEY])
				{
					upgradeFinish = false;
					break;
				}
			}
			if(upgradeFinish)
			{
				PhotoWallFinish.Add(item.Key);
			}
		}
	}
	
	/// <summary>
	/// Reads PhotoWallFinish as last rebuilt; it stays stale until PhotoGradeFinish runs.
	/// </summary>
	public int  TotalRewardGems
	{
		get
		{
			int temGems = 0;
			for(int i = 0; i < PhotoWallFinish.Count; i++)
			{
				temGems += PwRewardGems(PhotoWallFinish[i]);		
			}
			return temGems;
		}
	}
	
	public int  TotalRewardCoins
	{
		get
		{
			int temCoins = 0;
			for(int i = 0; i < PhotoWallFinish.Count; i++)
			{
				temCoins += PwRewardGold(PhotoWallFinish[i]);		
			}
			return temCoins;
		}
	}
	
		//保存数据到本地
	public void SavePhotoGradeData (bool isUpgrade = true)
	{
		string _strs = Json.Serialize (photoGradeData);
		CustomPlayerPrefs.SetString (PHOTO_DATAKEY, _strs, true);
		if (SingletonMonoBehaviour<Intro>.Instance.DollHouseOpen) {
			DollhouseUI.Instance.SetDollData (isUpgrade);
		}							
	}
	
	/// <summary>
	/// Replaces the map only when a saved string exists; otherwise the current data stays.
	/// </summary>
	public void GetPhotoGradeData ()
	{
		
		string tempGradeData = CustomPlayerPrefs.GetString (PHOTO_DATAKEY).ToString ();
		if (!string.IsNullOrEmpty (tempGradeData)) {
			photoGradeData = Json.Deserialize<Dictionary<string, int[]>> (CustomPlayerPrefs.GetString (PHOTO_DATAKEY).ToString ());
		}
	}
	
	/// <summary>
	/// Grade of a 0-based kind for CurrentPhotoID, or 0 when that photo has no entry.
	/// </summary>
	public int DollLevel (int index)
	{
		Dictionary<string,int[]> data = PhotoWallManager.Instance.photoGradeData;
		if (data.ContainsKey (PhotoWallManager.Instance.CurrentPhotoID)) {
			int[] grade = data [PhotoWallManager.Instance.CurrentPhotoID];
			
			return grade [index];
		}
		return 0;
	}						
	
}
