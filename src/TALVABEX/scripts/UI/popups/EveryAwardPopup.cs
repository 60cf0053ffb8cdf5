/*
 * Daily award popup: its button claims the day award through LLParseManagerOURS and closes the
 * popup. Open sets the map controller's IsTimeToCollectReward flag and the close override clears
 * it again.
 */
using UnityEngine;

public class EveryAwardPopup : BaseUI {

	[SerializeField]
	private GameObject GetItButton;
	// Use this for initialization
	void Start () {
		// Assigning with = replaces any click handler already on the button instead of adding one.
		UIEventListener.Get (GetItButton).onClick = GetGems;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void GetGems(GameObject obj){
		LLParseManagerOURS.Instance.GetDayAward ();
		CloseAndNoOpenPreWind (true);
	}

	#region implemented abstract members of BaseUI
	public override void UpdateUI ()
	{

	}
	public override void Open (bool isClosePreScreen = false)
	{
		base.Open (isClosePreScreen);
        SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = true;
	}
	public override void CloseAndNoOpenPreWind (bool isSetCurrent = true)
	{
		base.CloseAndNoOpenPreWind (isSetCurrent);
        SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsTimeToCollectReward = false;
	}
	#endregion
}
