/*
 * Builds a mission's runtime description from its stored JSON. The constructor fetches the text
 * for a key, deserializes it into a ConvertMission, and expands short codes with
 * MissionCombiner.CheckForContractions; GenerateMission then parses the names into enum values.
 * When there is no data, the fields keep their defaults.
 */
using System.Collections.Generic;
using System;
using MiniJSON;

[Serializable]
public class MissionImplementation
{  
	public MissionEventType eventType;
	public string icon;
	public List<float> tv;
	public List<MissionEventKey> ct;
	public List<MissionEventKey> dct;
	public List<MissionEventType> de;
	public List<MissionCondition> c;
	public Dictionary<string,string> conditions;

	public MissionImplementation(string key){
		tv = new List<float>();
		// ct starts as a single Any entry, and GenerateMission clears it when data is loaded.
		ct = new List<MissionEventKey>{MissionEventKey.Any};
		dct = new List<MissionEventKey>();
		de = new List<MissionEventType>();
		c = new List<MissionCondition>();
		conditions = new Dictionary<string, string>();

		string missionDataString = TextParserManager.Instance.GetMissionLogicData(key);
		if (!string.IsNullOrEmpty (missionDataString)) {
			var cm = Json.Deserialize<ConvertMission>(missionDataString);
			if (cm != null) {
				GenerateMission(MissionCombiner.CheckForContractions(cm));
			}
		}
	}

	/// <summary>
	/// Enum.Parse throws on a name that is not a member, so every code must expand to a valid enum
	/// name. Conditions stay as the raw name/value dictionary, and c is left empty.
	/// </summary>
	void GenerateMission(ConvertMission data) {
		eventType = (MissionEventType)(int)Enum.Parse(typeof(MissionEventType), data.eventType);
		icon = data.icon;
		tv = data.tv;
		ct.Clear ();
		foreach (var e in data.ct) {
			ct.Add((MissionEventKey)(int)Enum.Parse(typeof(MissionEventKey), e));
		}
		dct.Clear ();
		foreach (var e in data.dct) {
			dct.Add((MissionEventKey)(int)Enum.Parse(typeof(MissionEventKey), e));
		}
		de.Clear ();
		foreach (var e in data.de) {
			de.Add((MissionEventType)(int)Enum.Parse(typeof(MissionEventType), e));
		}
		conditions = data.c;
	}
}
