/*
 * Shows the profile's coin and gem totals while the view is enabled. Enabling subscribes to the
 * profile change events and snaps both counters to the current values; disabling unsubscribes.
 */
using UnityEngine;

public class PreGameCurrencyView : MonoBehaviour {
	
	[SerializeField]
	private GUIDynamicCounter coinsCounterControl;
	
	[SerializeField]
	private GUIDynamicCounter gemsCounterControl;
	
	private bool isUpdated;
	/// <summary>
	/// Acts only on a real change, so repeated enables cannot subscribe twice. Later profile
	/// changes go through with immediately left false, unlike the initial snap.
	/// </summary>
	private bool IsUpdated {
		get {
			return isUpdated;
		}
		set {
			if (isUpdated != value) {
				isUpdated = value;
				if (value) {
					Profile.OnCoinsChanged += Profile_OnCoinsChanged;
					Profile.OnGemsChanged  += Profile_OnGemsChanged;						
					UpdateCounter(coinsCounterControl, Profile.Instance.Coins, true);
					UpdateCounter(gemsCounterControl, Profile.Instance.Gems, true);
				} else {
					Profile.OnCoinsChanged -= Profile_OnCoinsChanged;
					Profile.OnGemsChanged  -= Profile_OnGemsChanged;					
				}
			}
		}
	}
	
	private void OnEnable() {
		IsUpdated = true;
	}
	private void OnDisable() {
		IsUpdated = false;
	}
	
	private void UpdateCounter(GUIDynamicCounter targetCounter, int newValue, bool immediately = false) {
		targetCounter.SetValue(newValue, immediately);	
	}
	
	private void Profile_OnCoinsChanged() {
		UpdateCounter(coinsCounterControl, Profile.Instance.Coins);
	}
	
	private void Profile_OnGemsChanged() {
		UpdateCounter(gemsCounterControl, Profile.Instance.Gems);
	}
}
