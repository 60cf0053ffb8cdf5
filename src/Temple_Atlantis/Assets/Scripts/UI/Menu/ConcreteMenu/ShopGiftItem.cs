using UnityEngine;

/// <summary>
/// A gift offered on the bonuses page of the shop
/// </summary>
public class ShopGiftItem : GiftItem
{
	[SerializeField]
	private GiftName giftType;

	public void RefreshUI()
	{
		GiftDatas data = GiftManager.Instance.GetGiftDataByType(giftType);
		gameObject.SetActive(data != null);
		if (data != null)
		{
			GDadas = data;
		}
	}
}
