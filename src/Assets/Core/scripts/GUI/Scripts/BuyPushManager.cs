using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the finished runs and pushes the gift offer once every pushInterval of them, over the lobby that asks for it.
/// </summary>
public class BuyPushManager : SingletonMonoBehaviour<BuyPushManager>
{
	private const string PUSH_NUMBER_KEY = "buy.push.number";

	[SerializeField]
	private int pushInterval = 3;

	// the wait UIManager.OpenGiftPopup gives a gift popup
	[SerializeField]
	private float openDelay = 1.5f;

	public void SetPushNumber()
	{
		CustomPlayerPrefs.SetInt(PUSH_NUMBER_KEY, CustomPlayerPrefs.GetInt(PUSH_NUMBER_KEY) + 1, true);
	}

	public void OpenBuyPush()
	{
		StartCoroutine(OpenBuyPushOverLobby());
	}

	private IEnumerator OpenBuyPushOverLobby()
	{
		yield return new WaitForSeconds(openDelay);
		if (CustomPlayerPrefs.GetInt(PUSH_NUMBER_KEY) >= pushInterval && UIManager.Instance.CurrentScreen.ID == UIScreens.GameStarUI)
		{
			CustomPlayerPrefs.SetInt(PUSH_NUMBER_KEY, 0, true);
			GiftDatas gift = GiftManager.Instance.GD.Find(gd => gd.homeIconStatus == 1 && gd.CanBuy);
			if (gift != null)
			{
				string path = GiftManager.Instance.GiftUIPrefabs(gift);
				GiftPopup popup = UIManager.Get(UIScreens.GiftPopup) as GiftPopup;
				popup.GetPrfabspath(gift, path, Resources.Load(path));
				popup.Open(false);
			}
		}
	}
}
