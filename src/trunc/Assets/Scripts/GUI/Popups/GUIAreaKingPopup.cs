#define ALL_IN_ONE

using UnityEngine;

/// <summary>
/// Area king popup class.
/// </summary>
public class GUIAreaKingPopup : GUIPopup
{
	/// <summary>
	/// The area king popup control.
	/// </summary>
	[SerializeField]
	private GUIAreaKingPopupControl areaKingControl;

	#region Properties
	/// <summary>
	/// Gets the area king popup control.
	/// </summary>
	/// <value>The area king control.</value>
	public GUIAreaKingPopupControl AreaKingControl
	{
		// Exposes the serialized control, for example for SetCurrentZoneConfig.
		get { return areaKingControl; }
	}
	#endregion
}
