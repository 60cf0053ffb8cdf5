/*
 * Converts mission definitions between their in-memory form and a compact JSON form by replacing
 * long names with short codes. GetMissionJSON walks a MissionImplementation, contracts each enum
 * name, icon and condition value through the reverse lookup GetKeyByValue, and serializes the
 * result. CheckForContractions runs the other way and expands the codes in a deserialized
 * ConvertMission back to full names. CreateCondition turns one stored condition name/value pair
 * into a condition component on a GameObject, and GetConditionParams reads such a pair back off an
 * existing component. The code table is the only state, and nothing here changes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219

public static class MissionCombiner
{
	/// <summary>
	/// Maps each short code to its full name. Keys are the text stored in JSON; values are enum
	/// names, icon names or other identifiers. Lookups are case-sensitive, and the keys must be
	/// unique, because the collection initializer calls Add and throws on a duplicate the first
	/// time the class is used.
	/// </summary>
	static Dictionary<string, string> contractionDict = new Dictionary<string, string> {
		{"MTRP","mission_trap"},
		{"MTTRL","mission_tutorial"},
		{"MTRN","mission_train"},
		{"MTM","mission_time"},
		{"MSB","mission_superbuddy"},
		{"MSLD","mission_slide"},
		{"MSHTNG","mission_shooting"},
		{"MSOP","mission_set_of_points"},
		{"MSNS","mission_sensei"},
		{"MSOS","mission_selection_of_stars"},
		{"MSU","mission_saw_up"},
		{"MCH","mission_challenge"},
		{"MS","mission_saw"},
		{"MPU","mission_powerap"},
		{"MPTRNS","mission_patrones"},
		{"MMLTPL","mission_multiplier"},
		{"MMHM","mission_mayhem"},
		{"MMGNT","mission_magnet"},
		{"MMC","mission_magic_chest"},
		{"MJMP","mission_jump"},
		{"MJP","mission_jeep"},
		{"MHLCPTR","mission_helicopter"},
		{"MGR","mission_gold_rush"},
		{"MGP","mission_gold_patrones"},
		{"MDSTNC","mission_distance"},
		{"MDDSTR","mission_destruction"},
		{"MCBS","mission_cubes"},
		{"MCLMN","mission_column"},
		{"MCOIN","mission_coin"},
		{"MCOG","mission_chest_of_gold"},
		{"MBGRL","mission_buddygirl"},
		{"MBB","mission_buddybot"},
		{"MBR","mission_bear"},
		{"MBRL","mission_barrel"},
		{"MBNR","mission_banner"},
		{"MASTRK","mission_airstrike"},

		//weapon
		{"OBG","BuddyGun"},
		{"ORG","Railgun"},
		{"OM16","M16"},
		{"OSTK","Stick"},
		{"ORMB","Rambo"},
		{"OPC","PirateCannon"},
		{"ORFL","Rifle"},
		{"OCHK","Chicken"},
		{"MP","Multiplier"},
		{"CFC","CoinFromChest"},
		{"AL","AllKeys"},
		{"PU","PowerUp"},
		{"OBS","Obstacle"},
		{"CH","Challenge"},
		{"SWD","SecondWind"},
		{"AS","AirStrike"},
		{"DP","DoublePoints"},
		{"GR","GoldenRain"},
		{"IMM","Immortal"},
		{"SWT","ShieldWithTimer"},
		{"APU","AllPowerUps"},
		{"CPU","ChestPowerUp"},
		{"BD","BarDouble"},
		{"BzzSL","BuzzSawLow"},
		{"BzzSU","BuzzSawUp"},
		{"FT","FuelTank"},
		{"MT","MonsterTruck"},
		{"Hlc","Helicopter"},
		{"PB","PinkBear"},
		{"CWC","ChestWithCoins"},
		{"CWPU","ChestWithPowerUp"},
		{"BS","BarSmall"},
		{"ST","ShootingTarget"},
		{"ttrl","Tutorial"},
		{"Z2","ZoneTwo"},
		{"Z3","ZoneThree"},
		{"Z4","ZoneFour"},
		{"Z5","ZoneFive"},
		{"ZK","ZoneKing"},
		{"BSLG","BuzzSawLow_Girl"},
		{"BSLL","BuzzSawLow_Lobby"},
		{"BSLD","BuzzSawLow_Ditch"},
		{"BSLR","BuzzSawLow_Racks"},
		{"BG","Baner_Girl"},
		{"BL","Baner_Lobby"},
		{"BA","Baner_Army"},
		{"BR","Baner_Racks"},
		{"BSG","BarSmall_Girl"},
		{"BSL","BarSmall_Lobby"},
		{"BSA","BarSmall_Army"},
		{"BSR","BarSmall_Racks"},
		{"BDG","BarDouble_Girl"},
		{"BDL","BarDouble_Lobby"},
		{"BDA","BarDouble_Army"},
		{"BDR","BarDouble_Racks"},
		{"CG","Column_Girl"},
		{"CL","Column_Lobby"},
		{"CA","Column_Army"},
		{"CR","Column_Racks"},
		{"BSUR","BuzzSawUp_Racks"},
		{"BSUD","BuzzSawUp_Ditch"},
		{"BSUL","BuzzSawUp_Lobby"},
		{"BSUG","BuzzSawUp_Girl"},
		{"n","None"},
		{"cllct","Collect"},
		{"sld","Slide"},
		{"lndn","LandOn"},
		{"swtchL","SwitchLine"},
		{"jmp","Jump"},
		{"sht","Shoot"},
		{"rvv","Revive"},
		{"clld","Collide"},
		{"unlk","Unlock"},
		{"cmplt","Complete"},
		{"dstr","Destroy"},
		{"dmg","Damage"},
		{"hdD","HeadDestroy"},
		{"hScr","HighScore"},
		{"invt","Invite"},
		{"upg","Upgrade"},
		{"inc","Increase"},
		{"expl","Explode"},
		{"bcm","Become"},
		{"scndF","SecondFloor"},
		{"dstrA","DestroyAOE"},
		{"rgd","RainGunDestroy"},
		{"clPU","CollectPowerUp"},
		{"ftExpl","FuelTankExplode"},
		{"dstrB","DestroyBullet"},
		{"JOBD","JumpOnBarDouble"},
		{"VJ","VentilatorJump"},
		{"AAC","AllAchievements"},
		{"BGW","BuddyGunWeapon"},
		{"RlG","RailgunWeapon"},
		{"M16W","M16Weapon"},
		{"SW","StickWeapon"},
		{"PCW","PirateCannonWeapon"},
		{"RflG","RifleWeapon"},
		{"ChkW","ChickenWeapon"},
		{"ShtW","ShotWeapon"},
		{"TeaW","TeachWeapon"},
		{"RamW","RamboWeapon"},
		{"6W","SixWeapons"},
		{"10W","TenWeapons"},
		{"BGO","BuddyGunOutfit"},
		{"RGO","RailgunOutfit"},
		{"M1O","M16Outfit"},
		{"STO","StickOutfit"},
		{"RAO","RamboOutfit"},
		{"PCO","PirateCannonOutfit"},
		{"RIO","RifleOutfit"},
		{"CHO","ChickenOutfit"},
		{"SHO","ShotOutfit"},
		{"THO","TeachOutfit"},
		{"6O","SixOutfit"},
		{"VD","Video10"},
	};

	/// <summary>
	/// Reverse lookup by a linear scan: it returns the first code whose full name equals value, or
	/// value unchanged when nothing matches. For example, "mission_coin" gives "MCOIN", "Collect"
	/// gives "cllct", and an unlisted name passes through as-is. A null value matches no entry and
	/// comes back as null.
	/// </summary>
	private static string GetKeyByValue(string value)
	{
		  foreach (KeyValuePair<string, string> k in contractionDict)
		  {
				if (k.Value.Equals(value))
			  		return k.Key;
		  }
		  return value;
	 }

	/// <summary>
	/// Returns null when m is null; otherwise it copies each field into a ConvertMission in
	/// contracted form. Any list or dictionary that ends up empty is replaced with null before
	/// serializing.
	/// </summary>
	public static string GetMissionJSON(string id, MissionImplementation m)
	{
		if (m != null) {
			ConvertMission cm = new ConvertMission ();
			cm.icon = GetKeyByValue(m.icon);
			cm.eventType = GetKeyByValue(m.eventType.ToString ());
			// tv is assigned by reference, so the mission's own list is shared; only cm.tv is set
			// to null when the list is empty.
			cm.tv = m.tv;
			cm.tv = cm.tv.Count > 0 ? cm.tv : null; 
			foreach (MissionEventKey e in m.ct) {
				cm.ct.Add (GetKeyByValue(e.ToString ()));
			}
			cm.ct = cm.ct.Count > 0 ? cm.ct : null;

			foreach (MissionEventKey e in m.dct) {
				cm.dct.Add (GetKeyByValue(e.ToString ()));
			}
			cm.dct = cm.dct.Count > 0 ? cm.dct : null;

			foreach (MissionEventType e in m.de) {
				cm.de.Add (GetKeyByValue(e.ToString ()));
			}
			cm.de = cm.de.Count > 0 ? cm.de : null;

			// Null entries are skipped. A condition type that GetConditionParams does not
			// recognise comes back with a null key, and it is logged instead of added. Two
			// conditions of the same type produce the same key, and Dictionary.Add throws on the
			// second one.
			foreach (MissionCondition e in m.c) {
				if (e != null) {
					KeyValuePair<string, string> pair = GetConditionParams (e);
					if (pair.Key != null) {
						// Only the value is contracted; the key stays the full condition name,
						// such as Ability.
						cm.c.Add (pair.Key, GetKeyByValue (pair.Value));
					} else {
						CustomDebug.LogError("bad condition params for mission = "+ id);
					}
				}
			}
			cm.c = cm.c.Count > 0 ? cm.c : null;

			return MiniJSON.Json.Serialize (cm);
		}
		return null;
	}

	/// <summary>
	/// Adds the component that matches condition.Key to createOnObject and fills its field from
	/// condition.Value. Track and Score parse an integer, and Ability, Decor and Outfit parse an
	/// enum name, so a non-numeric value or an unknown name throws. Multiplier ignores the value. A
	/// null or empty key, or a key not listed here, adds nothing and returns null.
	/// </summary>
	public static MissionCondition CreateCondition(KeyValuePair<string, string> condition, GameObject createOnObject)
	{
		MissionCondition missionCondition = null;
		if (!string.IsNullOrEmpty (condition.Key)) {
			if (condition.Key.Equals (MissionConditions.Track.ToString ())) {
				missionCondition = createOnObject.AddComponent<MissionConditionTrack> ();
				(missionCondition as MissionConditionTrack).Track = int.Parse (condition.Value);
			}
			else if (condition.Key.Equals (MissionConditions.Ability.ToString ())) {
				missionCondition = createOnObject.AddComponent<MissionConditionAbility> ();
				(missionCondition as MissionConditionAbility).Ability = (AbilityType)(int)Enum.Parse (typeof(AbilityType), condition.Value);
			} else if (condition.Key.Equals (MissionConditions.Decor.ToString ())) {
				missionCondition = createOnObject.AddComponent<MIssionConditionCurrentDecor> ();
				(missionCondition as MIssionConditionCurrentDecor).AreaType = (DecorLocationType)(int)Enum.Parse (typeof(DecorLocationType), condition.Value);
			} else if (condition.Key.Equals (MissionConditions.Multiplier.ToString ())) {
				missionCondition = createOnObject.AddComponent<MissionConditionMultiplayer> ();
			} else if (condition.Key.Equals (MissionConditions.Outfit.ToString ())) {
				missionCondition = createOnObject.AddComponent<MissionConditionOutfit> ();
				(missionCondition as MissionConditionOutfit).Outfit = (GunID)(int)Enum.Parse (typeof(GunID), condition.Value);
			} else if (condition.Key.Equals (MissionConditions.Score.ToString ())) {
				missionCondition = createOnObject.AddComponent<MissionConditionScore> ();
				(missionCondition as MissionConditionScore).Score = int.Parse (condition.Value);
			}
		}
		return missionCondition;
	}

	/// <summary>
	/// Expands codes in place and returns the same object. eventType, icon and each element of dct,
	/// ct and de are replaced when they are keys of the table, so "cllct" becomes "Collect";
	/// anything else is left as it is. All of these fields and c must be non-null, or the lookups
	/// and Count calls throw.
	/// </summary>
	public static ConvertMission CheckForContractions(ConvertMission mission)
	{
		if (contractionDict.ContainsKey (mission.eventType)) {
			mission.eventType = contractionDict [mission.eventType];
		}
		if (contractionDict.ContainsKey (mission.icon)) {
			mission.icon = contractionDict [mission.icon];
		}
		for (var i = 0; i < mission.dct.Count; i++) {
			if(contractionDict.ContainsKey (mission.dct[i])){
				mission.dct [i] = contractionDict [mission.dct [i]];
			}
		}
		for (var i = 0; i < mission.ct.Count; i++) {
			if(contractionDict.ContainsKey (mission.ct [i])){
				mission.ct [i] = contractionDict [mission.ct [i]];
			}
		}
		for (var i = 0; i < mission.de.Count; i++) {
			if(contractionDict.ContainsKey (mission.de [i])){
				mission.de [i] = contractionDict [mission.de [i]];
			}
		}
		// Condition values are written back after the loop, because assigning to mission.c while
		// enumerating it would break the enumerator. Null or empty values, such as Multiplier's,
		// are skipped, and keys are never expanded.
		Dictionary<string,string> conditions = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> cond in mission.c) {
			if (!string.IsNullOrEmpty (cond.Value)) {
				if (contractionDict.ContainsKey (cond.Value)) {
					conditions.Add(cond.Key,contractionDict [cond.Value]);
				}
			}
		}
		foreach (KeyValuePair<string, string> cond in conditions) {
			mission.c[cond.Key] = cond.Value;
		}

		return mission;
	}

	/// <summary>
	/// Maps a condition component to its condition name and its field as text. Multiplier carries a
	/// null value. Any other type returns the default pair with a null key, which GetMissionJSON
	/// reports as bad params.
	/// </summary>
	private static KeyValuePair<string,string> GetConditionParams(MissionCondition condition)
	{
		KeyValuePair<string,string> result = new KeyValuePair<string, string> ();
		{
			if (condition is MissionConditionAbility) {
				result = new KeyValuePair<string, string> (MissionConditions.Ability.ToString (), (condition as MissionConditionAbility).Ability.ToString ());			
			} else if (condition is MIssionConditionCurrentDecor) {
				result = new KeyValuePair<string, string> (MissionConditions.Decor.ToString (), (condition as MIssionConditionCurrentDecor).AreaType.ToString ()); 
			} else if (condition is MissionConditionMultiplayer) {
				result = new KeyValuePair<string, string> (MissionConditions.Multiplier.ToString (), null); 
			} else if (condition is MissionConditionOutfit) {
				result = new KeyValuePair<string, string> (MissionConditions.Outfit.ToString (), (condition as MissionConditionOutfit).Outfit.ToString ());			
			} else if (condition is MissionConditionScore) {
				result = new KeyValuePair<string, string> (MissionConditions.Score.ToString (), (condition as MissionConditionScore).Score.ToString ());			
			} else if (condition is MissionConditionTrack) {
				result = new KeyValuePair<string, string> (MissionConditions.Track.ToString (), (condition as MissionConditionTrack).Track.ToString ());			
			}
		}
		return result;
	}
}
