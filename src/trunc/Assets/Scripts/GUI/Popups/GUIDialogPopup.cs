/*
 * Dialog popup that exposes its serialized message text mesh read-only, so callers and subclasses
 * can set the shown text.
 */
#define ALL_IN_ONE
using UnityEngine; 

public class GUIDialogPopup : GUIPopup
{
	/// <summary>
	/// The message box.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh message;

	public tk2dTextMesh Message
	{
		get { return message; }
	}

	#region GUIControl implementation

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}
	#endregion
}
