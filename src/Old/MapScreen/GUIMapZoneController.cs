/*
 * Manages one zone on the map: its level entries, its king avatar and the gate to the next zone.
 * CheckGates compares this zone's star requirement, looked up per zone, with the profile's total
 * stars, the stars of the zone's last entry and Profile.AvailableZone. From that it decides
 * whether to prompt, open or close. Opening runs the Open coroutine, which focuses and shakes the
 * camera, unlocks the next zone in the profile and animates the gate. Each CheckGates call reports
 * back through IncreaseCheckedGatesCount, immediately or after the open sequence. Clicking a gate
 * that cannot open yet hands its position, zone, star requirement and price tier to
 * GUIMapLevelsControllerNew.ClickGates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GUIMapZoneController : MonoBehaviour 
{
	#region Constants and variables
	/// <summary>
	/// Subtracted from the gate's z when asking the map controller to focus on a clicked gate.
	/// </summary>
	private const float zGateOffset = 8f;
	private const float EXPLODE_TIME = 3f;
	/// <summary>
	/// A single key shared by every zone; CheckGates auto-prompts only while it reads 0, then
	/// stores the gate's star requirement in it.
	/// </summary>
	private const string CUSTOM_PLAYER_PREFS_CLICKED_KEY = "StarsCountToOpenThisGate_GatesClicked";
	
	[SerializeField] private MapZoneKingController zoneKing;
	
	[SerializeField] private List<GUILevelEntryNew> zoneEntries;
	public List<GUILevelEntryNew> ZoneEntries{get{return zoneEntries;}}
	
	#region GUIZoneComponents
	#region Buttons
	[SerializeField] private Button zoneCompleteGates;
	
	#region GateAnimation
	[SerializeField] private Animator zoneGateAnimator;
	[SerializeField] private Transform gateTransform;
	[SerializeField] private Transform gateLock;
	[SerializeField] private Transform gateLockIdleFx;
	[SerializeField] private GameObject gateReachedFx;
	
	[SerializeField] private string gateOpenGemsCostKey;
	/// <summary>
	/// Looked up again on every access from gateOpenGemsCostKey.
	/// </summary>
	private PriceTierManager.PriceTier GateOpenPriceTier { get { return TextParserManager.Instance.GetPriceTierByKey(gateOpenGemsCostKey); } }
	private InGameCurrencyType Currency { get { return GateOpenPriceTier.Currency; } }
	
	public Transform GateLock { get { return gateLock; } }
	public Transform GateLockIdleFx { get { return gateLockIdleFx; } }
	
	
	// Count of stars of current node and all previous to open this gate
	private int StarsCountToOpenThisGate{get{return StarsCountToOpenGateForZone(CurrentZone);}}
	public static int StarsCountToOpenGateForZone(int zoneNumber)
	{
		return TextParserManager.Instance.GetStarsCountToUnlockGate(zoneNumber);
	}
	
	private bool isGateOpened;
	public bool IsGateOpened{get{return isGateOpened;}}
	
	/// <summary>
	/// Trigger names are hashed once per instance for the Animator calls below.
	/// </summary>
	readonly int GATE_OPEN_HASH = Animator.StringToHash("OpenGate");
	readonly int GATE_CLOSE_HASH = Animator.StringToHash("CloseGate");
	#endregion
	#endregion
	#endregion
	#region Current zone vars
	public MapZoneKingController ZoneKing { get { return zoneKing; } }
	public int CurrentZone{get;set;}
	
	public NodeTypes CurrentZoneType{get;set;}
	
	public User CurrentKing{get;set;}
	#endregion
	#endregion
	
	private void Start()
	{
		
	}
	
	private void OnEnable()
	{
		if(zoneCompleteGates != null)
			zoneCompleteGates.onClick.AddListener(GatesClicked);
		GUIMapLevelsControllerNew.OnZoneKingsChanged += UpdateZoneKing;
	}
	
	private void OnDisable()
	{
		if(zoneCompleteGates != null)
			zoneCompleteGates.onClick.RemoveListener(GatesClicked);
		GUIMapLevelsControllerNew.OnZoneKingsChanged -= UpdateZoneKing;
	}
	
	public void GatesClicked()
	{
		// Clicks are ignored when the gate is open or its requirements are met (enough total stars
		// and at least one star on the zone's last entry), since CheckGates opens it in that case;
		// otherwise the unlock prompt is shown.
		if(IsGateOpened || (StarsCountToOpenThisGate <= Profile.Instance.MapData.TotalNodeStarsCount && SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(ZoneEntries[ZoneEntries.Count - 1].LevelNumber) > 0))
		{
			return;
		}
		else
		{
			ClickWithoutDelay();	
		}		
	}
	
	public void CheckGates()
	{
		// Early gates opening
		if(((StarsCountToOpenThisGate > Profile.Instance.MapData.TotalNodeStarsCount &&
			StarsCountToOpenThisGate > 0 &&
			SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(zoneEntries[zoneEntries.Count - 1].LevelNumber) != 0) ||
			Profile.Instance.AvailableZone > CurrentZone))
		{
			if(!IsGateOpened)
			{
				if(CustomPlayerPrefs.GetInt(CUSTOM_PLAYER_PREFS_CLICKED_KEY) == 0)
					GatesClicked();
				CustomPlayerPrefs.SetInt(CUSTOM_PLAYER_PREFS_CLICKED_KEY, 
					StarsCountToOpenThisGate, 
					true);
			}
		}
		
		// Open when requirements are met or the zone is behind AvailableZone and the gate is still
		// closed. Otherwise close it if this zone is at or past AvailableZone, and report the
		// check either way. For example, with AvailableZone 3, zone 2 opens and zone 3 closes
		// unless its stars suffice.
		if(((StarsCountToOpenThisGate <= Profile.Instance.MapData.TotalNodeStarsCount &&
			StarsCountToOpenThisGate > 0 &&
			SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(zoneEntries[zoneEntries.Count - 1].LevelNumber) != 0) ||
			Profile.Instance.AvailableZone > CurrentZone) && !IsGateOpened)
		{
			// This path reports to IncreaseCheckedGatesCount only at the end of Open, about 4
			// seconds later.
			OpenGate();
		}
		else if(CurrentZone >= Profile.Instance.AvailableZone)
		{
			CloseGate();
			GUIMapLevelsControllerNew.Instance.IncreaseCheckedGatesCount();
		}
		else
		{
			GUIMapLevelsControllerNew.Instance.IncreaseCheckedGatesCount();
		}
	}
	
	#region Gate logic
	public void OpenGate()
	{
		StartCoroutine(Open());
	}
	
	public void CloseGate()
	{
		gateLock.gameObject.SetActive(true);
		CloseGateAfterDataLoaded();
	}
	
	public void OpenGateAfterDataLoaded()
	{
		// Resetting the opposite trigger first keeps a pending close from replaying after the
		// open.
		isGateOpened = true;
		if(zoneCompleteGates != null)
			zoneCompleteGates.gameObject.SetActive(false);
		gateLock.gameObject.SetActive(false);
		zoneGateAnimator.ResetTrigger(GATE_CLOSE_HASH);
		zoneGateAnimator.SetTrigger(GATE_OPEN_HASH);
	}
	
	public void CloseGateAfterDataLoaded()
	{
		isGateOpened = false;
		if(zoneCompleteGates != null)
			zoneCompleteGates.gameObject.SetActive(true);
		gateLock.gameObject.SetActive(true);
		// Triggers are set only while the animator is active in the hierarchy; the flag, button
		// and lock are updated regardless.
		if(zoneGateAnimator.gameObject.activeInHierarchy)
		{
			zoneGateAnimator.ResetTrigger(GATE_OPEN_HASH);
			zoneGateAnimator.SetTrigger(GATE_CLOSE_HASH);
		}
	}
	
	public void ShowOpenFxOnGates()
	{		
		if(GUIMapLevelsControllerNew.Instance.GateOpenedFx != null)
		{
			var gateOpened = ObjectPoolHelper.Clone(GUIMapLevelsControllerNew.Instance.GateOpenedFx, false, null);
			
			gateOpened.transform.position = gateLock.transform.position;
		}
	}
	
	public void ClickWithoutDelay()
	{
		// The camera target is the gate's local z minus the offset; the price tier is resolved
		// from gateOpenGemsCostKey at click time.
		GUIMapLevelsControllerNew.Instance.ClickGates(gateTransform.localPosition.z - zGateOffset, CurrentZone, StarsCountToOpenThisGate, GateOpenPriceTier);
	}
	#endregion
	
	#region Get zone properties and map buddy audio
	public void UnloadZoneKing(UserType type)
	{
		zoneKing.UnloadZoneKingAvatar(type);
	}
	
	private void UpdateZoneKing()
	{
		zoneKing.UpdateZoneKingAvatar(
			(result) =>
			{
				CurrentKing = result;
			}
		);
	}
	
	public void PlayReachedGateFx()
	{
		if(gateReachedFx != null)
		{
			var gateReachedObj = ObjectPoolHelper.Clone(gateReachedFx, false, null);
			
			gateReachedObj.transform.parent = gateLock;
			gateReachedObj.transform.localPosition = Vector3.zero;
		}
	}
	#endregion
	
	#region Gate opening saving
	/// <summary>
	/// The sequence is: sound, camera focus, effect and shake, then the profile unlock. After 2.5 s
	/// it hides the lock and plays the open animation; after another 1.5 s it logs achievements,
	/// rechecks nodes and reports this gate as checked.
	/// </summary>
	private IEnumerator Open()
	{
		SoundsManager.Play("UnlockZone");
		
		GUIMapLevelsControllerNew.Instance.MapCameraControl.SetNextPosition(gateTransform.localPosition.z , false);
		ShowOpenFxOnGates();
		GUIMapLevelsControllerNew.Instance.MapCameraControl.LargeShake();
		
		// Unlocks the next zone in the profile before the animation, starting at the first node
		// index after this zone.
		Profile.Instance.UnlockNextZone(CurrentZone + 1, GUIMapLevelsControllerNew.Instance.FirstNodeIndexAfterCurrentZone(CurrentZone));
		
		yield return new WaitForSeconds(2.5f);
		
		gateLock.gameObject.SetActive(false);
		OpenGateAfterDataLoaded();
		
		yield return new WaitForSeconds(1.5f);
		
		CheckGatesAchievements();
		GUIMapLevelsControllerNew.Instance.RecheckNodes();
		GUIMapLevelsControllerNew.Instance.IncreaseCheckedGatesCount();
	}
	
	void CheckGatesAchievements ()
	{
		// Only zones 1, 3 and 4 log an unlock event, each for the zone number that follows.
		switch (CurrentZone)
		{
		case 1:
			MissionManager.Instance.LogEvent(MissionEventType.Unlock, 1f, MissionEventKey.ZoneTwo);
			break;
		case 3:
			MissionManager.Instance.LogEvent(MissionEventType.Unlock, 1f, MissionEventKey.ZoneFour);
			break;
		case 4:
			MissionManager.Instance.LogEvent(MissionEventType.Unlock, 1f, MissionEventKey.ZoneFive);
			break;
		}
	}
	#endregion
}
