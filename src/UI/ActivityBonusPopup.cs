using UnityEngine;
using UnityEngine.UI;

// The popup of the map's activity button: shows the item the current collect event asks for.
public class ActivityBonusPopup : BaseUI
{
	[SerializeField]
	private GameObject buttonClose;
	[SerializeField]
	private Image itemIcon;

	void Start()
	{
		UIEventListener.Get(buttonClose).onClick += CloseUI;
	}

	public override void UpdateUI()
	{
		itemIcon.sprite = ActivityManager.Instance.GetCurrentItemInfo().itemIcon;
	}

	private void CloseUI(GameObject go)
	{
		CloseAndNoOpenPreWind(true);
	}
}
