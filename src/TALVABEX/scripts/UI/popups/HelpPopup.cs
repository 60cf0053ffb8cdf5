/*
 * Help popup whose only interaction is a close button, wired once in Start, that calls
 * CloseAndNoOpenPreWind(true).
 */
using UnityEngine;

public class HelpPopup : BaseUI
{
	#region Variables
	[SerializeField]
	private GameObject buttonClose;

	#endregion


	#region BaseUI

	void Start()
	{
		UIEventListener.Get(buttonClose).onClick += CloseUI;
	}

	#endregion

	#region UIEvent
	void CloseUI(GameObject go)
	{
		CloseAndNoOpenPreWind(true);
	}

    public override void UpdateUI()
    {
	}
	#endregion
}
