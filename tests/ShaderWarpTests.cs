using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShaderWarpTests
{
	[Fact]
	public void Warp_IsScaledByTheSquaredQuad_LineWarpOnlyInItsStateAndWhileLongerThanTheAddWarp()
	{
		TestScene.New();
		ShaderExtension.SetWarpState(ShaderExtension.WarpState.SimpleWarp);
		ShaderExtension.SetWarp(2f, 3f, 0.5f);
		Assert.Equal(new Vector4(0.5f, 0.75f, 0f, 0f), Shader.GetGlobalVector("_Warp"));

		ShaderExtension.SetAddWarp(1f, 2f, 2f);
		ShaderExtension.SetAddWarpDistance(100f);
		ShaderExtension.SetAddLineWarpDistance(150f);
		Assert.Equal(new Vector4(4f, 8f, 500f, 0f), Shader.GetGlobalVector("_AddWarp"));
		Assert.Equal(500f, Shader.GetGlobalVector("_AddLineWarp").z);

		ShaderExtension.SetWarpState(ShaderExtension.WarpState.AddWarpWithLine);
		Assert.Equal(new Vector4(4f, 8f, 100f, 0f), Shader.GetGlobalVector("_AddWarp"));
		Assert.Equal(new Vector4(400f, 800f, 150f, 0f), Shader.GetGlobalVector("_AddLineWarp"));
		Assert.Equal(new Vector4(10000f, 20000f, 0f, 0f), Shader.GetGlobalVector("_AddLineShift"));

		ShaderExtension.SetAddLineWarpDistance(90f);
		Assert.Equal(500f, Shader.GetGlobalVector("_AddWarp").z);
		Assert.Equal(new Vector4(0f, 0f, 500f, 0f), Shader.GetGlobalVector("_AddLineWarp"));
		ShaderExtension.SetWarpState(ShaderExtension.WarpState.SimpleWarp);
	}

	[Fact]
	public void LerpCombination_EqualOnlyWithTheSamePairAndAlpha_SingleOneShowsOneName()
	{
		Dictionary<LerpCombination<string>, int> cache = new Dictionary<LerpCombination<string>, int>();
		cache[new LerpCombination<string>("Night", "Day", 0.25f)] = 1;
		cache[new LerpCombination<string>("Night")] = 2;

		Assert.Equal(1, cache[new LerpCombination<string>("Night", "Day", 0.25f)]);
		Assert.False(cache.ContainsKey(new LerpCombination<string>("Night", "Day", 0.5f)));
		Assert.False(cache.ContainsKey(new LerpCombination<string>("Day", "Night", 0.25f)));
		Assert.True(new LerpCombination<string>("Night").IsSingleObject);
		Assert.Equal("[LerpCombination: Night]", new LerpCombination<string>("Night").ToString());
		Assert.Equal("[LerpCombination: (Night,Day,0.25)]", new LerpCombination<string>("Night", "Day", 0.25f).ToString());
		Assert.Equal("7", 7.9f.FloatToString());
	}
}
