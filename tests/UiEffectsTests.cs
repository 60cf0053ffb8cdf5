using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiEffectsTests
{
	[Fact]
	public void FlickerEffect_BlinksThenReplaysTheTween_AndStartsOverWhenReEnabled()
	{
		TestScene.New();
		ComponentAnimationEffect flicker = null;
		GameObject effect1 = new GameObject("Effect1"), effect2 = new GameObject("Effect2");
		UITweenPosition tween = new GameObject("Tween").AddComponent<UITweenPosition>();
		tween.from = Vector3.zero;
		tween.to = new Vector3(10f, 0f, 0f);
		tween.duration = 0.5f;
		tween.enabled = false;
		EngineHost.Build(() =>
		{
			flicker = new GameObject("Flicker").AddComponent<ComponentAnimationEffect>();
			TestScene.Set(flicker, "effect1", effect1);
			TestScene.Set(flicker, "effect2", effect2);
			TestScene.Set(flicker, "tp", tween);
		});
		Assert.True(effect1.activeSelf);
		Assert.False(effect2.activeSelf);
		EngineHost.RunFrames(4);
		Assert.False(effect1.activeSelf);
		Assert.True(effect2.activeSelf);
		Assert.True(EngineHost.RunUntil(() => effect1.activeSelf && tween.transform.localPosition.x > 0f, 60));
		Assert.Equal(10f, tween.transform.localPosition.x, 3);

		EngineHost.RunFrames(4);
		Assert.False(effect1.activeSelf);
		flicker.gameObject.SetActive(false);
		EngineHost.RunFrames(30);
		Assert.False(effect1.activeSelf);
		flicker.gameObject.SetActive(true);
		Assert.True(effect1.activeSelf);
		Assert.False(effect2.activeSelf);
	}

	[Fact]
	public void CameraFade_ToBlackBlendsOverFadeTime()
	{
		TestScene.New();
		CameraFadeControl fade = null;
		SpriteRenderer field = new GameObject("FadeField").AddComponent<SpriteRenderer>();
		EngineHost.Build(() =>
		{
			fade = new GameObject("CameraFade").AddComponent<CameraFadeControl>();
			TestScene.Set(fade, "fadeTime", 1f);
			TestScene.Set(fade, "spriteField", field);
		});
		Assert.False(field.gameObject.activeSelf);

		fade.FadeToBlack();
		Assert.True(field.gameObject.activeSelf);
		EngineHost.RunFrames(15);
		Assert.Equal(0.5f, field.color.a, 2);
		EngineHost.RunFrames(20);
		Assert.Equal(Color.black, field.color);
	}

	[Fact]
	public void FloatingScore_GrowsWithPoints_MovesToItsDestination_ThenGoes()
	{
		TestScene.New();
		DamageMessage message = new GameObject("DamageMessage").AddComponent<DamageMessage>();
		message.textMesh = new GameObject("Text").AddComponent<tk2dTextMesh>();
		message.shadowTextMesh = new GameObject("Shadow").AddComponent<tk2dTextMesh>();
		message.ScaleDuration = 0.5f;
		message.Scale = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		message.duration = 1f;
		int gone = 0;
		message.OnMessageDestroed += m => gone++;

		message.ShowMessage(750, new Vector3(30f, 60f, 0f), 0f, Color.yellow);
		Assert.Equal("+750", message.textMesh.text);
		Assert.Equal("+750", message.shadowTextMesh.text);
		EngineHost.RunFrames(16);
		Assert.Equal(1.5f, message.transform.localScale.x, 3);
		EngineHost.RunFrames(13);
		Assert.Equal(0, gone);
		Assert.Equal(30f, message.transform.localPosition.x, 0);
		Assert.Equal(60f, message.transform.localPosition.y, 0);
		EngineHost.RunFrames(3);
		Assert.Equal(1, gone);
		Assert.True(message == null);
	}

	[Fact]
	public void MeshLevel_SwapsUvSets_AndBackToTheOriginal()
	{
		TestScene.New();
		MeshUV house = new GameObject("House").AddComponent<MeshUV>();
		Mesh mesh = new Mesh();
		mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 1f) };
		mesh.uv2 = new[] { new Vector2(0.2f, 0.2f), new Vector2(0.3f, 0.3f) };
		house.gameObject.AddComponent<MeshFilter>().mesh = mesh;
		house.uvData = new TextAsset("[[{\"x\":0.5,\"y\":0.5},{\"x\":0.6,\"y\":0.6}],[{\"x\":0.7,\"y\":0.8},{\"x\":0.9,\"y\":1.0}]]");
		Mesh used = house.GetComponent<MeshFilter>().mesh;

		house.MeshLevel = 0;
		house.MeshLevel = 1;
		Assert.Equal(new Vector2(0.3f, 0.3f), used.uv[1]);
		house.MeshLevel = 5;
		Assert.Equal(new Vector2(0.7f, 0.8f), used.uv[0]);
		Assert.Equal(new Vector2(0.9f, 1.0f), used.uv[1]);
		house.MeshLevel = 0;
		Assert.Equal(new Vector2(1f, 1f), used.uv[1]);
	}

	[Fact]
	public void SalePrice_ShowsOldPriceAndTheDiscountedOne_LineAsWideAsTheOldPrice()
	{
		TestScene.New();
		SalePercentValue sale = new GameObject("Sale").AddComponent<SalePercentValue>();
		Font font = new Font();
		sale.salePercentText = new GameObject("Price").AddComponent<Text>();
		Text before = new GameObject("Before").AddComponent<Text>();
		before.font = font;
		before.fontSize = 20;
		Text after = new GameObject("After").AddComponent<Text>();
		Image line = new GameObject("Line").AddComponent<Image>();
		TestScene.Set(sale, "beforeTheDiscount", before);
		TestScene.Set(sale, "afterTheDiscount", after);
		TestScene.Set(sale, "discountLine", line);
		sale.salePercentText.text = "1,250";

		EngineHost.RunFrames(1);
		Assert.Equal("1,250", before.text);
		Assert.Equal("1000!", after.text);
		CharacterInfo ci;
		float width = 0f;
		foreach (char c in "1,250") { font.GetCharacterInfo(c, out ci, 20); width += ci.advance; }
		Assert.Equal(new Vector2(width + 5f, 6f), line.rectTransform.sizeDelta);
	}

	[Fact]
	public void AnimatorContainsParam_ByNameAndHash_OnlyForItsOwnParameters()
	{
		TestScene.New();
		Animator animator = new GameObject("Rig").AddComponent<Animator>();
		animator.SetBool("Run", true);
		Assert.True(animator.ContainsParam("Run"));
		Assert.True(animator.ContainsParam(Animator.StringToHash("Run")));
		Assert.False(animator.ContainsParam("Jump"));
		Assert.False(animator.ContainsParam(Animator.StringToHash("Jump")));
	}
}
