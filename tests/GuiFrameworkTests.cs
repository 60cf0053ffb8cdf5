using System.Reflection;
using UnityEngine;
using Xunit;

public class GuiFrameworkTests
{
	static GUILayoutCell Cell(Transform layouter, string name, GUILayoutCell.SizeType sizeType, float size)
	{
		GUILayoutCell cell = new GameObject(name).AddComponent<GUILayoutCell>();
		cell.transform.parent = layouter;
		TestScene.Set(cell, "sizeType", sizeType);
		TestScene.Set(cell, "sizeValue", size);
		return cell;
	}

	[Fact]
	public void GunShopLeftButton_SetPrice_SizesThePriceCellAndLaysTheRowOut()
	{
		EngineHost.Reset();
		GUIGunShopLeftButton button = null;
		GUILayouter layouter = null;
		GUILayoutCell priceCell = null, iconCell = null, restCell = null;
		tk2dSprite icon = null;
		EngineHost.Build(() =>
		{
			button = new GameObject("LeftButton").AddComponent<GUIGunShopLeftButton>();
			layouter = new GameObject("Row").AddComponent<GUILayouter>();
			layouter.transform.parent = button.transform;
			priceCell = Cell(layouter.transform, "Price", GUILayoutCell.SizeType.Fixed, 0f);
			iconCell = Cell(layouter.transform, "Icon", GUILayoutCell.SizeType.Fixed, 30f);
			restCell = Cell(layouter.transform, "Rest", GUILayoutCell.SizeType.Relative, 1f);
			icon = new GameObject("Icon").AddComponent<tk2dSprite>();
			TestScene.Set(button, "upgradeButton", new GameObject("Upgrade").AddComponent<tk2dUIItem>());
			TestScene.Set(button, "infoBackground", new GameObject("Info").AddComponent<tk2dSprite>());
			TestScene.Set(button, "upgradePriceLabel", new GameObject("Price").AddComponent<tk2dTextMesh>());
			TestScene.Set(button, "currencyIcon", icon);
			TestScene.Set(button, "priceLabelCell", priceCell);
			TestScene.Set(button, "currencyIconCell", iconCell);
			TestScene.Set(button, "layouter", layouter);
		});
		layouter.OccupiedPixels = new Rect(0f, 0f, 300f, 60f);

		button.SetPrice(120, InGameCurrencyType.Coins);

		// "120" is three cells wide, plus the layouter's default offset
		Assert.Equal(3f + GUILayouter.DEFAULT_OFFSET, priceCell.RecievedRect.width);
		Assert.Equal(-150f + 6.5f, priceCell.transform.localPosition.x, 3);
		Assert.Equal(-150f + 13f + 15f, iconCell.transform.localPosition.x, 3);
		Assert.Equal(300f - 13f - 30f, restCell.RecievedRect.width, 3);
		Assert.Equal(60f, restCell.RecievedRect.height);
		Assert.Equal("coins_store", icon.SpriteName);
	}

	[Fact]
	public void ActivityView_ShowFadesIn_HideFadesOutThenClosesTheView()
	{
		EngineHost.Reset();
		ActivityViewControl activity = null;
		MeshProgressBar view = null;
		BoxCollider blocker = null;
		tk2dSprite fadeSprite = null;
		EngineHost.Build(() =>
		{
			GameObject root = new GameObject("ActivityView");
			blocker = root.AddComponent<BoxCollider>();
			activity = root.AddComponent<ActivityViewControl>();
			GameObject viewObject = new GameObject("Spinner");
			viewObject.AddComponent<MeshFilter>();
			viewObject.AddComponent<TorMesh>();
			view = viewObject.AddComponent<MeshProgressBar>();
			fadeSprite = new GameObject("Fade").AddComponent<tk2dSprite>();
			TweenColor fade = fadeSprite.gameObject.AddComponent<TweenColor>();
			fade.beginColor = new Color(1f, 1f, 1f, 0f);
			fade.endColor = Color.white;
			fade.duration = 0.5f;
			fade.enabled = false;
			TestScene.Set(activity, "view", view);
			TestScene.Set(activity, "touchBlocker", blocker);
			activity.viewTween = fade;
			activity.speed = 1f;
		});
		EngineHost.RunFrames(1);
		Assert.False(view.gameObject.activeSelf);

		activity.Show();
		EngineHost.RunFrames(20);
		Assert.True(view.gameObject.activeSelf);
		Assert.True(blocker.enabled);
		Assert.Equal(1f, fadeSprite.color.a);
		Assert.True(view.GetComponent<MeshFilter>().sharedMesh.vertexCount > 0);

		activity.Hide();
		EngineHost.RunFrames(5);
		Assert.True(view.gameObject.activeSelf);
		EngineHost.RunFrames(15);
		Assert.Equal(0f, fadeSprite.color.a);
		Assert.False(view.gameObject.activeSelf);
		Assert.False(blocker.enabled);
		Assert.False(activity.enabled);
	}

	[Fact]
	public void OfferCoin_HideAnimation_ShrinksTheCoinAndLeavesTheFxInItsPlace()
	{
		EngineHost.Reset();
		GUIOfferCoin coin = null;
		Transform coins = null;
		EngineHost.Build(() =>
		{
			coins = new GameObject("Coins").transform;
			coin = new GameObject("Coin").AddComponent<GUIOfferCoin>();
			coin.transform.parent = coins;
			coin.transform.localPosition = new Vector3(5f, 2f, 0f);
			TweenScale shrink = coin.gameObject.AddComponent<TweenScale>();
			shrink.endScale = Vector3.zero;
			shrink.duration = 0.3f;
			shrink.enabled = false;
			TestScene.Set(coin, "coinHideFx", new GameObject("CoinHideFx"));
		});

		coin.PlayHideAnimation(0.2f);
		EngineHost.RunFrames(3);
		Assert.Equal(Vector3.one, coin.transform.localScale);
		Assert.Equal(1, coins.childCount);

		EngineHost.RunFrames(20);
		Assert.Equal(Vector3.zero, coin.transform.localScale);
		Transform fx = coins.GetChild(1);
		Assert.Equal("CoinHideFx", fx.name);
		Assert.Equal(new Vector3(5f, 2f, 0f), fx.localPosition);
	}
}
