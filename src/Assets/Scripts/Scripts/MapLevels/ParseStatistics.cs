/*
 * Keeps player progress in sync with a remote user-prefs store. OnSceneLoaded marks the component
 * initialized and subscribes FetchPrefs to login success, so each login fetches the user's prefs
 * and then runs CheckState, which chooses between uploading local state, searching older accounts
 * for this device's prefs, or loading. SaveAsync copies game state from the managers into the
 * per-device prefs object and saves the prefs and then the user, with the static IsSavingAsync
 * flag blocking overlapping saves. Loaded does the reverse: it writes remote prefs into the game
 * and attaches them to the current user.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;
using Facebook.Unity;

public class ParseStatistics : MonoBehaviour
{
		/// <summary>
		/// Apps whose bundle version sorts after this string look up prefs from older accounts when
		/// this device has none.
		/// </summary>
		private const string BUNDLE_VERSION_WITH_OLD_FACEBOOK_ID = "1.0.1";
		/// <summary>
		/// CustomPlayerPrefs key holding the id of the user seen at the previous login check.
		/// </summary>
		private const string FACEBOOK_LAST_USER_ID = "FACEBOOK_LAST_USER_ID";

		/// <summary>
		/// Only users that have a value under this key match the old-account query.
		/// </summary>
		private static readonly string ALL_PREFS_KEY = "Prefs";

		public static event Action OnLoginSucceedAfterFetch;
		public static event Action OnParsePrefsSaved;
		public static event Action OnParsePrefsLoaded;

		/// <summary>
		/// Shared by all instances; SaveAsync does nothing until OnSceneLoaded has set it.
		/// </summary>
		private static bool isInitialized;
		
		/// <summary>
		/// Set before the first remote save starts; cleared on a failed user save, by
		/// FireParsePrefsSaved, or when there are no friends to load.
		/// </summary>
		public static bool IsSavingAsync { get; set; }

		#region Unity Lifecycle

		void OnSceneLoaded ()
		{
				isInitialized = true;
				LLParseManager.OnLoginSuccessEvent += FetchPrefs;
		}

		void OnApplicationPause (bool isAppPaused)
		{
				// Saving when the app goes to the background; SaveAsync itself skips the save
				// unless the user is logged in and prefs have been fetched.
				if (isAppPaused) {
						SaveAsync ();
				}
		}

		#endregion
		
		#region Parse

		private void FetchPrefs ()
		{
				// CheckState runs only after the fetch completes, so
				// IsExistUserPrefsForCurrentDevice sees the fetched prefs.
				LLParseManager.Instance.FetchCurrentUserPrefs (CheckState);
		}

		private void CheckState ()
		{		
				// Matching the stored id against either the Parse id or the Facebook/Game Center
				// id decides whether this is the same player as last time.
				string lastUserId = CustomPlayerPrefs.GetString (FACEBOOK_LAST_USER_ID);
				string newParseUserId = null;

				if (LLParseManager.Instance.IsLoggedIn) {
						newParseUserId = LLParseManager.Instance.CurrentUser.ObjectId;
				}

				string newFacebookUserId = null;

				if (FB.IsLoggedIn) {
						newFacebookUserId = FacebookUser.CurrentUser.userID;
				} else {
						newFacebookUserId = GameCenterManager.Instance.UserID ();
				}

				bool isExistUserWithDevicePref = LLParseManager.Instance.CurrentUser.IsExistUserPrefsForCurrentDevice ();

				// With no prefs for this device, older accounts are searched only when the app
				// version is newer than BUNDLE_VERSION_WITH_OLD_FACEBOOK_ID and the user is linked
				// to Facebook; otherwise local progress is uploaded.
				if (!isExistUserWithDevicePref) {
						if (GameSettings.BundleShortVersion.CompareTo (BUNDLE_VERSION_WITH_OLD_FACEBOOK_ID) == 1 && LLParseManager.Instance.IsCurrentUserLinkedToFacebook ()) {
								LoadAsyncFromOldVersion ();
						} else {
								SaveAsync (false, true);
						}
						
				} else if (lastUserId.Equals (newParseUserId) || lastUserId.Equals (newFacebookUserId)) {
						SaveAsync (false, true);
				} else {
						LoadAsync ();
				}

				// The Parse id is stored, even when it is null, so the next check compares against
				// this login.
				CustomPlayerPrefs.SetString (FACEBOOK_LAST_USER_ID, newParseUserId, true);
		}

		#endregion

		#region Parse Save

		/// <summary>
		/// Does nothing for null prefs. The user save starts inside the prefs-save callback, so it
		/// begins only after the prefs save returns, whatever that save reports.
		/// </summary>
		private static void SaveUserPrefsInBackground (LLParseUserPrefs prefs, bool updateFriendsInfo)
		{
				if (prefs != null) {
						prefs.Energy = EnergyManager.Instance.EnergyAmount;
						prefs.Coins = Profile.Instance.Coins;
						prefs.TopScore = Profile.Instance.TopScore;
						prefs.Gems = Profile.Instance.Gems;
						prefs.CurrentNode = Profile.Instance.CurrentNode;
						prefs.CurrentZone = Profile.Instance.CurrentZone;
						prefs.MaxNode = Profile.Instance.AvailableNode;
						prefs.MaxZone = Profile.Instance.AvailableZone;
						prefs.PrefZoneKeys = Profile.Instance.MapData.NodeStars;
						prefs.NodesScores = Json.Serialize (Profile.Instance.MapData.NodesScores);
						prefs.Missions = MissionManager.Instance.SerializeMissions ();
						prefs.Achievements = MissionManager.Instance.SerializeAchievements ();
						prefs.Guns = GunViewController.Instance.SerializeGuns ();
						prefs.PrefOutfit = GunViewController.Instance.CurrentWeapon.GunId;
						prefs.Boosters = BoosterManager.Instance.Serialize ();
						prefs.DoubleCoins = DoubleCoinsShopItem.IsBought;
						prefs.Abilities = AbilityManager.Instance.Serialize ();
						prefs.IsStartBonusesAlreadyGiven = TutorialManager.IsStartBonusesGiven;
						prefs.FirstFlowChunksCompleted = FirstLaunchSpawner.IsFirstLaunchFlowCompleted;
						prefs.CollectedRewards = Profile.Instance.MapData.CollectedRewards;
						
						IsSavingAsync = true;

						prefs.SaveAsync ((prefsCallback) => {
								LLParseManager.Instance.CurrentUser.SaveAsync ((LLParseCallbackResult callback) => {
										if (callback.Error == null) {
												// The friends branch never raises OnParsePrefsSaved;
												// only the other branch does.
												if (updateFriendsInfo) {
														UpdateUserFriendsAfterPrefsSaved ();
												} else {
														FireParsePrefsSaved ();
												}
                                        } else {
												CustomDebug.Log (string.Format ("ParseStatistics-> SaveAsync failed with error: {0}", callback.Error.ErrorDescription), DebugGroup.Social);
												IsSavingAsync = false;
                                        }
								});
						});
				}

		}

		private void ShowMergePopup (LLParseUserPrefs prefs)
		{

		}

		private static void FireParsePrefsSaved ()
		{
				// Handlers run while IsSavingAsync is still true, because the flag is cleared only
				// afterwards.
				if (OnParsePrefsSaved != null) {
						OnParsePrefsSaved ();
				}
				IsSavingAsync = false;
		}

		private static void UpdateUserFriendsAfterPrefsSaved ()
		{
				// With Facebook, Game Center friends load only after the Facebook user data
				// arrives, and only if a Game Center id exists.
				if (FB.IsLoggedIn) {					
						FacebookManager.LoadUserData (() => {
								if (!string.IsNullOrEmpty (GameCenterManager.Instance.UserID ())) {
										GameCenterManager.Instance.LoadFriends (() => {

										});
                                 }
						});
				} else if (!string.IsNullOrEmpty (GameCenterManager.Instance.UserID ())) {
						GameCenterManager.Instance.LoadFriends (() => {
					
						});
				} else {
						IsSavingAsync = false;
				}
		}

		/// <summary>
		/// Runs only when the user is logged in, no save is in flight, the component is initialized
		/// and prefs have been fetched; any other call does nothing.
		/// </summary>
		public static void SaveAsync (bool isNeedUpdateFriendsInfo = false, bool isSaveAfterLogin = false)
		{				
				if (LLParseManager.Instance.IsLoggedIn && !IsSavingAsync && isInitialized && LLParseManager.Instance.CurrentUser.IsUserPrefsHasBeenFetched ()) {						
			
						// The login-succeeded event fires before the save starts, so it is raised
						// even if the save later fails.
						if (isSaveAfterLogin) {
								ParseLoginSucceed ();
						}
						
						CustomDebug.Log ("SaveAsync", DebugGroup.Social);
						LLParseUserPrefs prefs = LLParseManager.Instance.CurrentUser.UserPrefsForCurrentDevice ();
						if (prefs == null) {
								// With no prefs for this device, an empty remote PlayerPrefs
								// object is created, tagged with this device's UUID and added to
								// the user's list before the save. A creation error is only
								// logged, and IsSavingAsync stays false.
								LLParseManager.Instance.CreateEmptyObject ("PlayerPrefs", (callback) => {
										if (callback.Result != null) {
												prefs = Json.Deserialize<LLParseUserPrefs> (callback.Result);
												prefs.DeviceID = DeviceInfo.UUID;																	
												LLParseManager.Instance.CurrentUser.Prefs.Add (prefs);									
												SaveUserPrefsInBackground (prefs, isNeedUpdateFriendsInfo);
										} else {
												CustomDebug.Log ("ParseStatistics->Create PlayerPrefs with error: " + callback.Error.ErrorDescription, DebugGroup.Social);					
										}
								});
						} else {
								SaveUserPrefsInBackground (prefs, isNeedUpdateFriendsInfo);
                         }
				}

		}

		#endregion

		#region Parse Load

		public void LoadAsync ()
		{
				CustomDebug.Log ("LoadAsync", DebugGroup.Social);
				// If this device has no prefs, nothing happens.
				LLParseUserPrefs lastUpdatedPref = LLParseManager.Instance.CurrentUser.UserPrefsForCurrentDevice ();
				if (lastUpdatedPref != null) {
						ShowMergePopup (lastUpdatedPref);
				}
		}

		public void LoadAsyncFromOldVersion ()
		{
				// Finds users whose Name contains the current user's name and that have prefs,
				// gathering all their prefs references so they can be fetched in one call.
				LLParseQuery query = new LLParseQuery ("_User");
				query.WhereContainsString ("Name", LLParseManager.Instance.CurrentUser.Name);
				query.WhereKeyExists (ALL_PREFS_KEY);
				query.FindAll ((LLParseCallbackResult callback) => {	
						if (callback.Error == null) {
								if (callback.Result != null) {
										var deviceID = DeviceInfo.UUID;
										var receivedUserObjects = Json.Deserialize<List<LLParseUser>> (callback.Result);
										var possibleIncomingPrefsArray = new List<LLParseObject> ();

										foreach (LLParseUser user in receivedUserObjects) {
												foreach (LLParseUserPrefs userPrefs in user.Prefs) {
														possibleIncomingPrefsArray.Add (userPrefs);
												}
										}
										LLParseObject.FetchAllInBackground (possibleIncomingPrefsArray, (fetchCallback) => {
												if (fetchCallback.Result != null) {
														var allPrefs = Json.Deserialize<List<LLParseUserPrefs>> (fetchCallback.Result);
														var prefsForThisDevice = new List<LLParseUserPrefs> ();
														
														// Every fetched prefs object is cached locally under
														// its ObjectId, whichever device it belongs to.
														foreach (LLParseUserPrefs prefs in allPrefs) {
																if (prefs.DeviceID != null && prefs.DeviceID.Equals (deviceID)) {
																		prefsForThisDevice.Add (prefs);
																}
																CustomPlayerPrefs.SetString (prefs.ObjectId, Json.Serialize (prefs), true);
														}
														// Only one match counts as this device's data. For
														// example, zero matches or two matches both upload
														// local progress instead.
														if (prefsForThisDevice.Count == 1) {
																ShowMergePopup (prefsForThisDevice [0]);
														} else {
																SaveAsync (false, true);
                                                        }
                                                } else {
														CustomDebug.Log ("ParseManager -> Loading old version user with error", DebugGroup.Social);
														SaveAsync (false, true);
                                                }
                                         });
                                 } else {
										SaveAsync (false, true);
                                 }
						} else {
								// A query error is only logged; no save follows.
								CustomDebug.Log (string.Format ("ParseStatistics -> Loading old version with user error - {0}", callback.Error.ErrorDescription), DebugGroup.Social);
						}	
				});
				
		}

		/// <summary>
		/// Overwrites local coins, gems, progress, missions, guns, boosters, energy and flags with
		/// the given prefs, then calls UpdateGame before OnParsePrefsLoaded is raised.
		/// </summary>
		public static void Loaded (LLParseUserPrefs prefs)
		{	
				Profile.Instance.ChangeCoinsAmountToValue (prefs.Coins);
				Profile.Instance.TopScore = prefs.TopScore;
				Profile.Instance.ChangeGemsAmountToValue (prefs.Gems);
				Profile.Instance.MapData.CurrentNode = prefs.CurrentNode;
				Profile.Instance.MapData.CurrentZone = prefs.CurrentZone;
				Profile.Instance.MapData.AvailableNode = prefs.MaxNode;
				Profile.Instance.MapData.AvailableZone = prefs.MaxZone;
				Profile.Instance.MapData.SetNodesRoadsUpdated ();
				MissionManager.Instance.DeserializeMissions (prefs.Missions);		
				MissionManager.Instance.DeserializeAchievements (prefs.Achievements);
				GunViewController.Instance.DeserializeGuns (prefs.Guns);
				BoosterManager.Instance.Deserialize (prefs.Boosters);
				EnergyManager.Instance.ChangeEnergyAmountToValue (prefs.Energy);
				DoubleCoinsShopItem.IsBought = prefs.DoubleCoins;
				AbilityManager.Instance.Deserialize (prefs.Abilities);
				Profile.Instance.MapData.SaveNodeStars (prefs.ZoneKeys);
				Profile.Instance.MapData.SavaNodesScores (prefs.NodesScores);
				GunViewController.Instance.CurrentGunID = prefs.PrefOutfit;
				FirstLaunchSpawner.IsFirstLaunchFlowCompleted = prefs.FirstFlowChunksCompleted;
				TutorialManager.IsStartBonusesGiven = prefs.IsStartBonusesAlreadyGiven;
				Profile.Instance.MapData.CollectedRewards = prefs.CollectedRewards;
				Profile.Instance.UpdateGame ();

				if (OnParsePrefsLoaded != null) {
						OnParsePrefsLoaded ();
				}
                
				CustomDebug.Log ("Loaded", DebugGroup.Social);
				// The prefs are added to the user's list and the user saved only when no entry
				// with the same ObjectId exists; an empty list always gets them. Both saves pass a
				// null callback.
				if (LLParseManager.Instance.CurrentUser.Prefs.Count > 0) {
						if (!LLParseManager.Instance.CurrentUser.Prefs.Exists (t => t.ObjectId.Equals (prefs.ObjectId))) {
								LLParseManager.Instance.CurrentUser.Prefs.Add (prefs);
								LLParseManager.Instance.CurrentUser.SaveAsync (null);
						}
				} else {
						LLParseManager.Instance.CurrentUser.Prefs.Add (prefs);
						LLParseManager.Instance.CurrentUser.SaveAsync (null);
				}
				// Loaded ends the login flow the same way a save after login does.
				ParseLoginSucceed ();
		}

		private static void ParseLoginSucceed ()
		{				
				if (OnLoginSucceedAfterFetch != null) {
						OnLoginSucceedAfterFetch ();
				}
		}

		#endregion
}
