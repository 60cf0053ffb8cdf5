using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GemsStoreTests
{
	static GUIShopItem Slot(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		GUIShopItem slot = go.AddComponent<GUIShopItem>();
		GameObject buy = new GameObject(name + "Buy");
		buy.AddComponent<Button>();
		TestScene.Set(slot, "buyButton", buy);
		TestScene.Set(slot, "description", new GameObject(name + "Text").AddComponent<Text>());
		GameObject priceObject = new GameObject(name + "Price");
		priceObject.SetActive(false);
		PriceWithIcon price = priceObject.AddComponent<PriceWithIcon>();
		Text label = new GameObject("Label").AddComponent<Text>();
		label.font = new Font("Digits");
		TestScene.Set(price, "priceLabel", label);
		TestScene.Set(price, "priceIcon", new GameObject("Icon").AddComponent<Image>());
		priceObject.SetActive(true);
		slot.price = price;
		return slot;
	}

	static GemShopItem Gems(string id, string text)
	{
		GameObject go = new GameObject(id);
		go.transform.parent = ShopManager.Instance.transform;
		GemShopItem item = go.AddComponent<GemShopItem>();
		item.shopItemID = id;
		TestScene.Set(item, "shopDescription", text);
		return item;
	}

	[Fact]
	public void GemsStore_FillsItsSlotsWithTheShopsGemPacksInOrder_HidesSpareSlots_BuyingStaysUnpaid()
	{
		TestScene.NewUIManager();
		GemShopItem small = Gems("gems.small", "50 gems");
		new GameObject("coins.small").AddComponent<CoinShopItem>().transform.parent = ShopManager.Instance.transform;
		GemShopItem big = Gems("gems.big", "500 gems");
		GUIShopItem[] slots = { Slot("Slot1"), Slot("Slot2"), Slot("Slot3") };
		GameObject go = new GameObject("GemsUI");
		go.SetActive(false);
		TestScene.Set(go.AddComponent<GemsUI>(), "shopItemS", slots);
		go.SetActive(true);
		EngineHost.RunFrames(1);

		Assert.Same(small, slots[0].ShopItemInfo);
		Assert.Same(big, slots[1].ShopItemInfo);
		Assert.True(slots[0].gameObject.activeSelf);
		Assert.True(slots[1].gameObject.activeSelf);
		Assert.False(slots[2].gameObject.activeSelf);
		Assert.Equal("500 gems", TestScene.Get<Text>(slots[1], "description").text);
		Assert.True(slots[0].BuyButton.activeSelf);
		Assert.False(slots[0].GetPrice);

		int gems = Profile.Instance.Gems;
		UIHost.Click(slots[1].BuyButton);
		Assert.Equal(gems, Profile.Instance.Gems);
	}
}
