/*
 * Base for UI controllers. While enabled, it routes the static screen will-show/was-hide and popup
 * will-show/was-hide events to virtual handlers that only log by default. Subclasses overriding
 * OnEnable/OnDisable must call the base to keep the subscriptions paired.
 */
using UnityEngine;

public class GUIScreenControl : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		GUIScreen.OnScreenWillShow += OnScreenShow;
		GUIScreen.OnScreenWasHide += OnScreenHide;
		GUIPopup.OnPopupWillShow += OnPopupShow;
		GUIPopup.OnPopupWasHide += OnPopupHide;
	}
	
	protected virtual void OnDisable()
	{
		GUIScreen.OnScreenWillShow -= OnScreenShow;
		GUIScreen.OnScreenWasHide -= OnScreenHide;
		GUIPopup.OnPopupWillShow -= OnPopupShow;
		GUIPopup.OnPopupWasHide -= OnPopupHide;
	}
	
	public virtual void OnScreenShow(GUIScreen screen)
	{
		CustomDebug.Log(string.Format("SHOW SCREEN - {0}", screen.ScreenID), DebugGroup.UI);
	}
	
	public virtual void OnScreenHide(GUIScreen screen)
	{
		CustomDebug.Log("HIDE SCREEN", DebugGroup.UI);
	}

	public virtual void OnPopupShow(GUIPopup popup)
	{
		CustomDebug.Log(string.Format("SHOW POPUP - {0}", popup.PopupID), DebugGroup.UI);
	}
	
	public virtual void OnPopupHide(GUIPopup popup)
	{
		CustomDebug.Log("HIDE POPUP", DebugGroup.UI);
	}
}
