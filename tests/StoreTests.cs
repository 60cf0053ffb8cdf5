using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	[Fact]
	public void PayType_StartsFromTheShopSetting_ClickSwitchesAndHighlights()
	{
		TestScene.New();
		ShopManager.Instance.SettingsPayType = EPayType.MessagePay;
		SettingPayType setting = new GameObject("SettingPayType").AddComponent<SettingPayType>();
		GameObject third = new GameObject("ThirdPay");
		GameObject sms = new GameObject("MessagePay");
		Image thirdImage = new GameObject("ThirdSprite").AddComponent<Image>();
		Image smsImage = new GameObject("MessageSprite").AddComponent<Image>();
		Text label = new GameObject("CurPayType").AddComponent<Text>();
		TestScene.Set(setting, "ThirdPayButton", third);
		TestScene.Set(setting, "MessagePayButton", sms);
		TestScene.Set(setting, "ThirdSprite", thirdImage);
		TestScene.Set(setting, "MessageSprite", smsImage);
		TestScene.Set(setting, "CurPayType", label);
		EngineHost.RunFrames(1);
		Assert.Equal("短信支付", label.text);
		Assert.Equal(Color.white, smsImage.color);

		UIHost.Click(third);
		Assert.Equal(EPayType.ThirdPay, ShopManager.Instance.SettingsPayType);
		Assert.Equal("优惠支付", label.text);
		Assert.Equal(Color.white, thirdImage.color);
		Assert.Equal(0.3f, smsImage.color.a, 3);
	}

	[Fact]
	public void BankCellFlag_ShowsTheItemsFlag_TimerCountsDownThenHidesTheCell()
	{
		TestScene.New();
		GUIBankCellFlagControl flag = null;
		GameObject red = null, blue = null, green = null;
		tk2dTextMesh label = null;
		EngineHost.Build(() =>
		{
			flag = new GameObject("Flag").AddComponent<GUIBankCellFlagControl>();
			TestScene.Set(flag, "redFlag", red = new GameObject("Red"));
			TestScene.Set(flag, "blueFlag", blue = new GameObject("Blue"));
			TestScene.Set(flag, "greenFlag", green = new GameObject("Green"));
			TestScene.Set(flag, "label", label = new GameObject("Label").AddComponent<tk2dTextMesh>());
		});
		ShopItem item = new GameObject("coins.m").AddComponent<ShopItem>();
		TestScene.Set(item, "defaultFreeAmount", 25);
		flag.UpdateForShopItem(item);
		Assert.True(green.activeSelf);
		Assert.Equal("25% Free", label.text);
		TestScene.Set(item, "isMostPopular", true);
		flag.UpdateForShopItem(item);
		Assert.False(green.activeSelf);
		Assert.True(blue.activeSelf);
		Assert.Equal("gui.shopitem.hints.mostpopular", label.text);

		flag.SetTimer(DateTime.UtcNow.AddDays(1).AddHours(2).AddMinutes(3).AddSeconds(30));
		EngineHost.RunFrames(40);
		Assert.True(red.activeSelf);
		Assert.StartsWith("1d 2h 3m 2", label.text);
		flag.SetTimer(DateTime.UtcNow.AddSeconds(-1));
		EngineHost.RunFrames(40);
		Assert.False(flag.gameObject.activeSelf);
	}

	[Fact]
	public void StoreBridge_NativeCallbacksBecomeStoreEvents()
	{
		MethodInfo callback = typeof(LLStoreManager).GetMethod("LLStoreManagerCallback", BindingFlags.NonPublic | BindingFlags.Static);
		List<string> products = null;
		int failed = 0;
		bool? restored = null;
		Action<List<string>> onProducts = ids => products = ids;
		Action onFailed = () => failed++;
		Action<bool> onRestore = ok => restored = ok;
		LLStoreManager.ReceivedProductsIDS += onProducts;
		LLStoreManager.PurchaseFailed += onFailed;
		LLStoreManager.RestoreTransaction += onRestore;
		try
		{
			callback.Invoke(null, new object[] { "{\"Native_UpdateRecievedProducts\":[\"gems.m\",\"coins.m\"]}" });
			Assert.Equal(new List<string> { "gems.m", "coins.m" }, products);
			callback.Invoke(null, new object[] { "{\"Native_PurchaseFinished\":\"success\"}" });
			Assert.Equal(0, failed);
			callback.Invoke(null, new object[] { "{\"Native_PurchaseFinished\":\"cancelled\"}" });
			Assert.Equal(1, failed);
			callback.Invoke(null, new object[] { "{\"Native_RestoreFinished\":\"succeded\"}" });
			Assert.True(restored);
		}
		finally
		{
			LLStoreManager.ReceivedProductsIDS -= onProducts;
			LLStoreManager.PurchaseFailed -= onFailed;
			LLStoreManager.RestoreTransaction -= onRestore;
		}
	}
}
