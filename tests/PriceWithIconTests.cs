using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PriceWithIconTests
{
	[Fact]
	public void Price_IconAndLabelCentredByTheMeasuredGlyphs_LeftAnchorPutsTheIconAfter_HiddenIconCentresTheLabel()
	{
		TestScene.New();
		GameObject go = new GameObject("Price");
		go.SetActive(false);
		Text label = new GameObject("Label").AddComponent<Text>();
		label.transform.SetParent(go.transform, false);
		label.font = new Font("Digits");
		label.fontSize = 20;
		Image icon = new GameObject("Icon").AddComponent<Image>();
		icon.transform.SetParent(go.transform, false);
		icon.rectTransform.sizeDelta = new Vector2(30f, 30f);
		Image cross = new GameObject("Cross").AddComponent<Image>();
		cross.transform.SetParent(go.transform, false);
		PriceWithIcon price = go.AddComponent<PriceWithIcon>();
		TestScene.Set(price, "priceLabel", label);
		TestScene.Set(price, "priceIcon", icon);
		TestScene.Set(price, "priceCross", cross);
		TestScene.Set(price, "offset", 4f);
		TestScene.Set(price, "anchor", TextAnchor.MiddleCenter);
		go.SetActive(true);

		price.SetPrice("100");
		Assert.Equal(-17f, icon.transform.localPosition.x, 3);
		Assert.Equal(17f, label.transform.localPosition.x, 3);
		price.SetPrice("1000");
		Assert.Equal(-22f, icon.transform.localPosition.x, 3);
		Assert.Equal(17f, label.transform.localPosition.x, 3);

		TestScene.Set(price, "anchor", TextAnchor.MiddleLeft);
		price.SetPrice("1000");
		Assert.Equal(59f, icon.transform.localPosition.x, 3);
		Assert.Equal(20f, label.transform.localPosition.x, 3);

		price.IsPriceCrossed = true;
		Assert.True(cross.gameObject.activeSelf);
		Assert.Equal(label.transform.localPosition, cross.transform.localPosition);
		price.IsIconHidden = true;
		Assert.False(icon.gameObject.activeSelf);
		Assert.Equal(0f, label.transform.localPosition.x, 3);
		price.SetPrice("5");
		Assert.Equal(0f, label.transform.localPosition.x, 3);
	}
}
