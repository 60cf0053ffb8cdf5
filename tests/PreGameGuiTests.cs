using UnityEngine;
using Xunit;

public class PreGameGuiTests
{
	[Fact]
	public void PreGameProgressBar_WidthFollowsProgress_FadesBelowTheMinimumWidth_ClampsAboveOne()
	{
		TestScene.New();
		PreGameProgressBar bar = null;
		tk2dSlicedSprite sprite = null;
		EngineHost.Build(() =>
		{
			sprite = new GameObject("Bar").AddComponent<tk2dSlicedSprite>();
			bar = new GameObject("PreGameProgressBar").AddComponent<PreGameProgressBar>();
			TestScene.Set(bar, "progressBar", sprite);
			TestScene.Set(bar, "barDimensions", new Vector2(200f, 20f));
			TestScene.Set(bar, "minXDimension", 20);
			TestScene.Set(bar, "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
		});
		Assert.False(sprite.gameObject.activeSelf);

		bar.Progress = 0.05f;
		Assert.False(sprite.gameObject.activeSelf);
		Assert.Equal(new Vector2(20f, 20f), sprite.dimensions);
		Assert.Equal(0.5f, sprite.color.a, 3);

		bar.Progress = 0.5f;
		Assert.True(sprite.gameObject.activeSelf);
		Assert.Equal(new Vector2(100f, 20f), sprite.dimensions);
		Assert.Equal(1f, sprite.color.a);

		bar.Progress = 3f;
		Assert.Equal(1f, bar.Progress);
		Assert.Equal(new Vector2(200f, 20f), sprite.dimensions);
	}
}
