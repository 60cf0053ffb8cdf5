using UnityEngine;

/// <summary>
/// Counts the finished runs and pushes the gift offer once every pushInterval of them.
/// </summary>
public class BuyPushManager : SingletonMonoBehaviour<BuyPushManager>
{
	private const string PUSH_NUMBER_KEY = "buy.push.number";

	[SerializeField]
	private int pushInterval = 3;

	public void SetPushNumber()
	{
		CustomPlayerPrefs.SetInt(PUSH_NUMBER_KEY, CustomPlayerPrefs.GetInt(PUSH_NUMBER_KEY) + 1, true);
	}

	public void OpenBuyPush()
	{
		if (CustomPlayerPrefs.GetInt(PUSH_NUMBER_KEY) >= pushInterval)
		{
			CustomPlayerPrefs.SetInt(PUSH_NUMBER_KEY, 0, true);
			GiftDatas gift = GiftManager.Instance.GD.Find(gd => gd.homeIconStatus == 1 && gd.CanBuy);
			if (gift != null)
			{
				UIManager.Instance.OpenGiftPopup(gift);
			}
		}
	}
}
