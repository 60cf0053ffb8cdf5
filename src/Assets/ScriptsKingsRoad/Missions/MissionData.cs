/*
 * Persists per-mission progress (high score, completion, time, attempts and fail count) in
 * CustomPlayerPrefs as one JSON blob, with the reward flag kept as a separate entry. Records are
 * stored under the mission's description key. MissionKey finds this key from the mission ID by
 * searching MissionManager's node missions and then its achievements, and it caches the first
 * match. Load tries the description key first and then the raw ID, so a record stored under the ID
 * is still read. MissionDataContainer creates this record lazily for a Mission component and moves
 * HighScore and Complete to and from server JSON.
 */
using UnityEngine;
using MiniJSON;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

[Serializable]
public class MissionData : SaveObject
{
	public const string HIGH_SCORE = "HighScore";
	public const string COMPLETE = "Complete";
	public const string COMPLETE_TIME = "CompleteTime";
	public const string COMPLETE_ATTEMPTS = "CompleteAttempts";
	public const string MISSION_FAIL_TIMES = "MISSION_FAIL_TIMES";
	public const string EARN_STARS = "EarnStars";
	public const string TARGET_VALUE = "TargetValue";
	public const string REWARD = "Reward";

	/// <summary>
	/// Load runs during construction, so MissionManager.Instance and its mission lists must be
	/// ready before a MissionData is created.
	/// </summary>
	public MissionData (string objectID) : base (true)
	{
		ObjectID = objectID;
		Load (ObjectID);
	}

	public int HighScore {
		get {
			return GetProperty<int> (HIGH_SCORE);
		}
		set {
			SetProperty (value, HIGH_SCORE);
		}
	}

	public bool Complete {
		get {
			return GetProperty<bool> (COMPLETE);
		}
		set {
			SetProperty (value, COMPLETE);
		}
	}

	/// <summary>
	/// flag - award has been getting
	/// </summary>
	/// <value><c>true</c> if this instance is reward; otherwise, <c>false</c>.</value>
	public bool IsReward {
		get {
			// Stored as its own prefs entry under the mission key plus "Reward", not through
			// SetProperty.
			return CustomPlayerPrefs.GetBool (MissionKey + REWARD);
		}
		set {
			CustomPlayerPrefs.SetBool (MissionKey + REWARD, value, true);
		}
	}

	/// <summary>
	/// Is mission has data about award.
	/// </summary>
	/// <value><c>true</c> if this instance has reward data; otherwise, <c>false</c>.</value>
	public bool HasReward {
		get {
			return CustomPlayerPrefs.HasKey (MissionKey + REWARD);
		}
	}

	public float CompleteTime {
		get {
			return GetProperty<float> (COMPLETE_TIME);
		}
		set {
			SetProperty (value, COMPLETE_TIME);
		}
	}

	public int CompleteAttempts {
		get {
			return GetProperty<int> (COMPLETE_ATTEMPTS);
		}
		set {
			SetProperty (value, COMPLETE_ATTEMPTS);
		}
	}

	public int MisisonTotalFailTimes {
		get {
			return GetProperty<int> (MISSION_FAIL_TIMES);
		}
		set {
			SetProperty (value, MISSION_FAIL_TIMES);
		}
	}

	/// <summary>
	/// A cached key wins. Otherwise node missions are searched before achievements, and the first
	/// whose ID string equals ObjectID supplies its description key. When nothing matches, ObjectID
	/// is returned uncached, so the search runs again on the next call.
	/// </summary>
	public string MissionKey {
		get {
			if (!string.IsNullOrEmpty (CachedMissionKey)) {
				return CachedMissionKey;
			}
			MissionManager manager = MissionManager.Instance;
			foreach (KeyValuePair<Transform,Mission> mission in manager.MissionsForNodes) {
				if (mission.Value.MissionIDStringValue.Equals (ObjectID)) {
					CachedKey (mission.Value.DescriptionKey);
					return mission.Value.DescriptionKey;
				}
			}
			foreach (Achievement achievement in manager.achievements) {
				if (achievement.AttachedMission.MissionIDStringValue.Equals(ObjectID)){
					CachedKey (achievement.AttachedMission.DescriptionKey);
					return achievement.AttachedMission.DescriptionKey;
				}

			}
			return ObjectID;
		}
	}

	string CachedMissionKey {
		get;
		set;
	}

	/// <summary>
	/// Only the first key sticks, so once either MissionKey or MissionObjectKey has found a key,
	/// both return it.
	/// </summary>
	void CachedKey (string key)
	{
		if (string.IsNullOrEmpty (CachedMissionKey)) {
			CachedMissionKey = key;
		}
	}

	/// <summary>
	/// Same lookup as MissionKey, but it searches only node missions when isAchievement is false
	/// and only achievements when it is true.
	/// </summary>
	public string MissionObjectKey(bool isAchievement){
		if (!string.IsNullOrEmpty (CachedMissionKey)) {
			return CachedMissionKey;
		}
		MissionManager manager = MissionManager.Instance;
		if (!isAchievement) {
			foreach (KeyValuePair<Transform, Mission> mission in manager.MissionsForNodes) {
				if (mission.Value.MissionIDStringValue.Equals (ObjectID)) {
					CachedKey (mission.Value.DescriptionKey);
					return mission.Value.DescriptionKey;
				}
			}
		} else {
			foreach (Achievement achievement in manager.achievements) {
				if (achievement.AttachedMission.MissionIDStringValue.Equals(ObjectID)){
					CachedKey (achievement.AttachedMission.DescriptionKey);
					return achievement.AttachedMission.DescriptionKey;
				}
			}
		}
		return ObjectID;
	}

	/// <summary>
	/// ObjectID is set to the argument first so that an uncached lookup matches against it;
	/// ObjectID then becomes the resolved key, which is the name the blob is stored under.
	/// </summary>
	public override void Save (string objectID)
	{
		ObjectID = objectID;
		ObjectID = MissionKey;
		var json = Serialize ();
		CustomPlayerPrefs.SetString (ObjectID, json, true);
	}

	/// <summary>
	/// objectID is the raw mission ID, and it is read only when nothing is stored under the mission
	/// key.
	/// </summary>
	void Load (string objectID)
	{
		string json = CustomPlayerPrefs.GetString (MissionKey);
		if (!string.IsNullOrEmpty (json)) {
			Deserialize (json);
		} else {
			json = CustomPlayerPrefs.GetString (objectID);
			if (!string.IsNullOrEmpty (json)) {
				Deserialize (json);
			}
		}
	}

	/// <summary>
	/// Resets ObjectID to the mission key, then writes the internal data with Newtonsoft JSON.
	/// </summary>
	public override string Serialize ()
	{
		ObjectID = MissionKey;
		return JsonConvert.SerializeObject (internalData);
	}

	public void Init ()
	{
	}
}

public class MissionDataContainer : MonoBehaviour
{
	Mission missionComponent;
	MissionData missionData;

	public Mission MissionComponent {
		get {
			if (missionComponent == null) {
				missionComponent = GetComponent<Mission> ();				
			}
			return missionComponent;
		}
	}

	public MissionData MissionData {
		get {
			if (missionData == null) {
				LoadData ();
			}
			return missionData;
		}
	}

	public virtual void LoadData ()
	{	
		missionData = new MissionData (MissionComponent.MissionID.ToString ());
	}
	#region Server Data

	/// <summary>
	/// Sends only ObjectID, HighScore and Complete. ObjectID is the node-mission description key,
	/// or the raw ID when no node mission matches.
	/// </summary>
	public virtual string ParseSerialize ()
	{
		Dictionary<string, object> serializableDictionary = new Dictionary<string, object>();
		serializableDictionary.Add ("ObjectID", MissionData.MissionObjectKey(false));
		serializableDictionary.Add ("HighScore", MissionComponent.MissionHighScore);
		serializableDictionary.Add ("Complete", MissionComponent.IsComplete);
        return Json.Serialize (serializableDictionary);
	}

	/// <summary>
	/// Matches a mission by description key first and by its MissionID string second. JSON without
	/// ObjectID, or JSON that matches neither, is ignored.
	/// </summary>
	public static void ParseDeserialize (string json)
	{
		var dict = Json.Deserialize<Dictionary<string, object>> (json);
		if (dict != null && dict.Count > 0 && dict.ContainsKey("ObjectID")) {
			Mission mission = MissionManager.Instance.AllMissions.Find (t => {
				return t.DescriptionKey.Equals (dict ["ObjectID"].ToString ());
			});
			if (mission != null) {
				SetMissionData(mission, dict);
			} else {
				Mission mis = MissionManager.Instance.AllMissions.Find(t=>{
					return t.MissionID.ToString().Equals(dict["ObjectID"].ToString());
				});
				if(mis != null){
					SetMissionData(mis, dict);
				}
			}
		}
	}

    /// <summary>
    /// Copies every entry, ObjectID included, into the mission's data and then saves. The
    /// "HighScore" and "Complete" keys equal HIGH_SCORE and COMPLETE, so the server values appear
    /// in those properties.
    /// </summary>
    static void SetMissionData(Mission m, Dictionary<string, object> dict) {
		foreach (var entry in dict) {
			if (m.DataContainer.MissionData.ContainsKey (entry.Key)) {
				m.DataContainer.MissionData [entry.Key] = entry.Value;
			} else {
				m.DataContainer.MissionData.Add (entry.Key, entry.Value);
			}
		}
		m.DataContainer.MissionData.Save ();
    }

	#endregion
}
