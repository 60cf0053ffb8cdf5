/*
 * Turns local progress into MiniJSON strings and applies the same shapes back onto the game's
 * singletons: map node scores and stars, levels of bought guns, achievement progress and
 * upgradable shop item levels. The Get methods read from Profile, GunViewController,
 * MissionManager, ShopManager and BoosterManager. The Parse methods write into those same objects
 * and save missions and boosters as they go. ClearData resets weapons, achievements and shop items
 * to their defaults. Shop items are keyed by their position in ShopManager.ItemsPurchases, so that
 * list must have the same order when data is written and when it is read back.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class OursParseData : SingletonMonoBehaviour<OursParseData>
{
		/// <summary>
		/// ParseMapData appends one flag here for each node it parses, true when the node had three
		/// or more stars; this class only ever appends to it.
		/// </summary>
		public static List<bool> FirstListReward = new List<bool> ();

		//地图数据
		public string GetMapData ()
		{
				// Keys are 1-based node numbers as strings, and each value is a [score, stars]
				// pair of strings. With AvailableNode = 2 the JSON looks like
				// {"1":["120","3"],"2":["80","1"]}.
				Dictionary<string, List<string>> _datas = new Dictionary<string, List<string>> ();
				for (int i = 0; i < Profile.Instance.AvailableNode; i++) {
						List<string> _data = new List<string> ();
						_data.Add (Profile.Instance.MapData.GetScoreForNode (i + 1).ToString ());
						_data.Add (Profile.Instance.MapData.GetNodeCompletedStarsForNode (i + 1, null).ToString ());
						_datas.Add ((i + 1).ToString (), _data);
				}
				string _jsonData = Json.Serialize (_datas);
				return _jsonData.ToString ();
		}

		/// <summary>
		/// 获取装备数据
		/// </summary>
		/// <returns>The gun data.</returns>
		public string GetGunData ()
		{
				// When ShootingGuns is null, this stays empty and callers get an empty string
				// rather than "{}".
				string _jsonData = string.Empty;
				if (SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns != null) {
						Dictionary<string, string> _datas = new Dictionary<string, string> ();
						foreach (Gun _gun in SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns) {
								// Only bought guns are written, keyed by the numeric GunID with
								// the level as the value; ParseGunData reads this same shape back.
								if (_gun.IsBought) {

										_datas.Add (((int)_gun.GunId).ToString (), _gun.Level.ToString ());
								}
						}
						_jsonData = Json.Serialize (_datas);	
				}
				return _jsonData.ToString ();
		}

		//获取成就数据
		public string GetAchievementData ()
		{
				// A completed achievement is stored as its bare MissionID, a partly done one as
				// MissionID_CurrentValue (for example "7_2.5"), and one with no progress is left
				// out. ParseAchievementData tells the first two forms apart by whether the string
				// splits on '_'.
				List<string> _datas = new List<string> ();
				for (int i = 0; i < SingletonMonoBehaviour<MissionManager> .Instance.achievements.Length; i++) {
						Achievement _achievement = SingletonMonoBehaviour<MissionManager> .Instance.achievements [i];
						if (_achievement.IsCompleted) {
								_datas.Add (_achievement.AttachedMission.MissionID.ToString ());
						} else if (_achievement.AttachedMission.CurrentValue > 0) {	
								string _data = _achievement.AttachedMission.MissionID + "_" + _achievement.AttachedMission.CurrentValue;
								_datas.Add (_data);
						}
				}	
				string _jsonData = Json.Serialize (_datas);
				return _jsonData;
		}

		/// <summary>
		/// 获取商店item数据
		/// </summary>
		/// <returns>The shop item data.</returns>
		public string GetShopItemData ()
		{
				List<ShopItem> _shopItems = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
				Dictionary<string, string> _datas = new Dictionary<string, string> ();
				for (int i = 0; i < _shopItems.Count; i++) {
						ShopItem _shopItem = _shopItems [i];
						// Only upgradable items are written. Each key is the item's position in
						// ItemsPurchases, found again through GetUpgradeShopItemIndex, which
						// matches how ParseShopItemData reads keys by index.
						if (_shopItem is UpgradableShopItem) {
								UpgradableShopItem _upgradableShopItem = _shopItem as UpgradableShopItem;
								string _key = GetUpgradeShopItemIndex (_upgradableShopItem.ShopItemID).ToString ();
								int _level = 0;
								// The level comes from the linked ability when there is one,
								// otherwise from the booster of the ConnectedBooster type. It
								// stays 0 when neither exists.
								if (_upgradableShopItem.ConnectedAbility != null) {
										_level = _upgradableShopItem.ConnectedAbility.Level;
								} else {
										BoosterShopItem _boosterShopItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType (_upgradableShopItem.ConnectedBooster);
										if (_boosterShopItem != null) {
												_level = _boosterShopItem.BoosterLevel;
										}
								}
								_datas.Add (_key, _level.ToString ());
						}
				}
				// The fixed key "99" carries the double-coins purchase as 1 or 0, next to the
				// index keys.
				_datas.Add ("99", (DoubleCoinsShopItem.IsBought ? 1 : 0).ToString ());
				string _jsonData = Json.Serialize (_datas);
				return _jsonData;
		}

		/// <summary>
		/// 获取稳健的index
		/// </summary>
		/// <returns>The upgrade shop item index.</returns>
		public int GetUpgradeShopItemIndex (string shopItemId)
		{
				// This is a linear scan that returns the first position whose ShopItemID equals
				// shopItemId, or -1 when none does.
				for (int i = 0, length = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases.Count; i < length; i++) {
						if (SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases [i].ShopItemID == shopItemId) {
								return i;
						}
				}
				return -1;
		}

		/// <summary>
		/// With _clear false, weapons keep their data and only achievements and shop items are
		/// reset.
		/// </summary>
		public void ClearData (bool _clear = true)
		{
				if (_clear) {
						InitWeaponse ();
				}
				IniteAchievement ();	
				InitShopItemData ();
		}

		public void InitWeaponse ()
		{
				Debug.LogError ("------------清理数据--------------");
				ShootingGun[] _shootingGuns = SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns;
				// Each gun is reset through the instance GetGunByID returns for its id; after
				// that, GunViewController rebuilds its weapon state.
				for (int i = 0; i < _shootingGuns.Length; i++) {
						SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID (_shootingGuns [i].GunId).InitData ();
				}
				SingletonMonoBehaviour<GunViewController>.Instance.InitWeapon ();
		}

		public void IniteAchievement ()
		{
				// For each achievement, the mission is reset, then its stored data is cleared and
				// both the completed and rewarded flags are dropped.
				for (int i = 0; i < SingletonMonoBehaviour<MissionManager>.Instance.achievements.Length; i++) {
						Achievement _achievement = SingletonMonoBehaviour<MissionManager>.Instance.achievements [i];
						_achievement.AttachedMission.ResetMission ();		
						_achievement.AttachedMission.DataContainer.MissionData.Clear ();		
						_achievement.AttachedMission.DataContainer.MissionData.Complete = false;		
						_achievement.AttachedMission.DataContainer.MissionData.IsReward = false;		
				}
		}

		/// <summary>
		/// Undoes what GetShopItemData reads. Double coins is cleared, abilities drop to level 0,
		/// boosters drop to 0 and are saved through BoosterManager, and each upgradable item
		/// refreshes its descriptions after the change.
		/// </summary>
		public void InitShopItemData ()
		{
				List<ShopItem> _shopItems = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
				DoubleCoinsShopItem.IsBought = false;
				for (int i = 0; i < _shopItems.Count; i++) {
						string _index = i.ToString ();
						ShopItem _shopItem = _shopItems [i];
						if (_shopItem is UpgradableShopItem) {
								UpgradableShopItem _upgradableShopItem = _shopItem as UpgradableShopItem;
								if (_upgradableShopItem.ConnectedAbility != null) {
										_upgradableShopItem.ConnectedAbility.Level = 0;
								} else {
										BoosterShopItem _boosterShopItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType (_upgradableShopItem.ConnectedBooster);
										if (_boosterShopItem != null) {
												_boosterShopItem.BoosterLevel = 0;
												SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster (_boosterShopItem);
										}
								}
								_upgradableShopItem.UpdateDescriptions ();
						}
				}

		}

		#region data
		/// <summary>
		/// Each entry is split on '_'. A single part marks that mission completed and rewarded. Two
		/// parts restore it as in progress with the given value: "7_2.5" sets mission 7 to not
		/// complete with CurrentValue 2.5. A parse error is logged and skips the rest of that entry
		/// only.
		/// </summary>
		public void ParseAchievementData (object[] _achievementData)
		{
				for (int i = 0, length = _achievementData.Length; i < length; i++) {
						string[] _data = _achievementData [i].ToString ().Split ('_');
						try {
								int _index = int.Parse (_data [0]);
								for (int j = 0; j < SingletonMonoBehaviour<MissionManager>.Instance.achievements.Length; j++) {
										Achievement _achievement = SingletonMonoBehaviour<MissionManager>.Instance.achievements [j];
										if (_achievement.AttachedMission.MissionID == _index) {
												if (_data.Length == 1) {
														_achievement.AttachedMission.SetMissionState (true);
														_achievement.AttachedMission.IsReward = true;
												} else {
														_achievement.AttachedMission.SetMissionState (false);
														_achievement.AttachedMission.CurrentValue = float.Parse (_data [1]);
												}
										}
										// Save runs for every achievement on each pass, not just
										// the matched one, so all mission data is written after
										// each entry.
										_achievement.AttachedMission.DataContainer.MissionData.Save ();
								}
						} catch (System.Exception ex) {
								Debug.LogError ("---------ex-------" + ex);
						}
				}	
		}

		/// <summary>
		/// Reads the dictionary GetShopItemData produces. A missing "99" key clears the
		/// double-coins flag, while an unparseable one is logged and leaves the flag as it was.
		/// </summary>
		public void ParseShopItemData (Dictionary<string,object> _shopItemData)
		{
				List<ShopItem> _shopItems = SingletonMonoBehaviour<ShopManager>.Instance.ItemsPurchases;
				string _keyDouble = "99";
				if (_shopItemData.ContainsKey (_keyDouble)) {
						try {	
								DoubleCoinsShopItem.IsBought = int.Parse (_shopItemData [_keyDouble].ToString ()) == 1;
						} catch (System.Exception ex) {
								Debug.LogError ("-----error:" + ex);	
						}
				} else {
						DoubleCoinsShopItem.IsBought = false;
				}

				for (int i = 0; i < _shopItems.Count; i++) {
						string _index = i.ToString ();
						int _level = 0;
						// A missing index key throws here. The throw is logged and leaves _level
						// at 0, and the ContainsKey checks below then set level 0 anyway.
						try {	
								_level = int.Parse (_shopItemData [_index].ToString ());
						} catch (System.Exception ex) {
								Debug.LogError ("-----error:" + ex);	
						}
						ShopItem _shopItem = _shopItems [i];
						// Non-upgradable items are skipped. An ability takes the level directly,
						// while a booster is updated and saved through BoosterManager.
						if (_shopItem is UpgradableShopItem) {
								UpgradableShopItem _upgradableShopItem = _shopItem as UpgradableShopItem;
								if (_upgradableShopItem.ConnectedAbility != null) {
										if (_shopItemData.ContainsKey (_index)) {
												_upgradableShopItem.ConnectedAbility.Level = _level;
										} else {
												_upgradableShopItem.ConnectedAbility.Level = 0;
										}
								} else {
										BoosterShopItem _boosterShopItem = SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType (_upgradableShopItem.ConnectedBooster);
										if (_boosterShopItem != null) {
												if (_shopItemData.ContainsKey (_index)) {
														_boosterShopItem.BoosterLevel = _level;
												} else {
														_boosterShopItem.BoosterLevel = 0;
												}
												SingletonMonoBehaviour<BoosterManager>.Instance.SaveBooster (_boosterShopItem);
										}
								}
						}
				}
		}

		/// <summary>
		/// Expects keys "1" to "N", each holding a [score, stars] value cast to object[]. Only the
		/// first min(Count, MAX_NODE) node numbers are tried. With 5 entries, keys "1" to "5" are
		/// read: a missing "3" is logged and skipped, while a "6" in their place is never reached.
		/// </summary>
		public void ParseMapData (Dictionary<string, object> _mapdata)
		{

				Debug.Log ("ParseMapData begin");
				Dictionary<int, int> NodesScores = new Dictionary<int, int> ();
				Dictionary<int, int> NodesStarts = new Dictionary<int, int> ();
				int length = Mathf.Clamp (_mapdata.Count, 0, MapData.MAX_NODE);
				Debug.Log ("ParseMapData 11111  count = " + length);
				for (int i = 0; i < length; i++) {

						Debug.Log ("ParseMapData i =  " + i + " begin");

						if (_mapdata.ContainsKey ((i + 1) + "")) {
								Debug.Log ("ParseMapData aaaaaaaaaaaa");
								object[] _data = (object[])_mapdata [(i + 1) + ""];
								Debug.Log ("ParseMapData bbbbbbbbbbb");
								int _score = 0;
								int _star = 0;
								int _key = i + 1;
								// Score and stars are parsed in separate try blocks, so a bad
								// score still lets the stars through; either one falls back to 0.
								try {
										_score = int.Parse (_data [0].ToString ());
										Debug.Log ("ParseMapData ccccccccccc");
								} catch (System.Exception ex) {
										Debug.LogError ("-----error:" + ex);	
								}
								try {
										_star = int.Parse (_data [1].ToString ());
										Debug.Log ("ParseMapData dddddddddd");
								} catch (System.Exception ex) {
										Debug.LogError ("-----error:" + ex);	
								}
								if (NodesScores.ContainsKey (_key)) {
										NodesScores [_key] = _score;
								} else {
										NodesScores.Add (_key, _score);
								}
								if (NodesStarts.ContainsKey (_key)) {
										NodesStarts [_key] = _star;
								} else {
										NodesStarts.Add (_key, _star);
								}
								// Skipped nodes add no flag, so a position in FirstListReward
								// counts parsed nodes rather than node numbers.
								if (_star >= 3) {
										FirstListReward.Add (true);
								} else {
										FirstListReward.Add (false);
								}
								Debug.Log ("ParseMapData i =  " + i + " end");
						} else {
								Globals.DebugError ("--------错误的key---------" + (i + 1));
						}

				}
				Debug.Log ("ParseMapData 333333333");
				// Scores and stars are written to MapData in bulk after the loop. After that, the
				// map screen, if it exists, refreshes its collectable rewards.
				Profile.Instance.MapData.SetScoreForNode (NodesScores);
				Debug.Log ("ParseMapData 444444444");
				Profile.Instance.MapData.SetNetNodeCompletedStarsForNodeNumber (NodesStarts);
				Debug.Log ("ParseMapData 5555555555");
				if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance != null) {
						Debug.Log ("ParseMapData 66666666");
						SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.SetCollectReward ();
				}
				Debug.Log ("ParseMapData end");
		}

		/// <summary>
		/// 测试装备数据
		/// </summary>
		public void TestGunData ()
		{
				// Resets all weapons, then applies level 0 to six fixed gun IDs through
				// ParseGunData with isChange true.
				InitWeaponse ();
				Dictionary<string, object> _gundata = new Dictionary<string, object> ();
				_gundata.Add (1 + "", 0);
				_gundata.Add (15 + "", 0);
				_gundata.Add (3 + "", 0);
				_gundata.Add (8 + "", 0);
				_gundata.Add (2 + "", 0);
				_gundata.Add (6 + "", 0);
				ParseGunData (_gundata, true);
		}

		/// <summary>
		/// Each key is a numeric GunID string and each value is its level, as GetGunData writes
		/// them. The matching gun stores the level through SaveServerLevelData, with isChange
		/// passed through.
		/// </summary>
		public void ParseGunData (Dictionary<string,object> _gundata, bool isChange)
		{
				foreach (string _key in _gundata.Keys) {
						int _level = int.Parse (_gundata [_key].ToString ());
						Gun _gun = GetGunById ((GunID)(int.Parse (_key)));
						_gun.SaveServerLevelData (_level, isChange);
				}	
		}

		/// <summary>
		/// Returns the first ShootingGun with the given id, or null when none matches.
		/// </summary>
		public Gun GetGunById (GunID id)
		{
				var _shootingGuns = SingletonMonoBehaviour<GunViewController>.Instance.ShootingGuns;
				Gun _gun = null;
				for (int i = 0; i < _shootingGuns.Length; i++) {
						if (_shootingGuns [i].GunId == id) {
								return _shootingGuns [i];
						}
				}
				return null;
		}
		#endregion

}
