using System.Reflection;
using UnityEngine;
using Xunit;

public class PoolingTests
{
	[Fact]
	public void PooledFx_GoesBackAfterItsLifetime_AndTheNextCloneReusesIt()
	{
		EngineHost.Reset();
		GameObject prefab = null;
		EngineHost.Build(() =>
		{
			prefab = new GameObject("HitFx");
			typeof(AutoDestroyFX).GetField("lifetime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(prefab.AddComponent<AutoDestroyFX>(), 0.5f);
		});

		GameObject fx = ObjectPoolHelper.Clone(prefab);
		EngineHost.RunFrames(10);
		Assert.True(fx.activeSelf);
		EngineHost.RunFrames(10);
		Assert.False(fx.activeSelf);
		Assert.Same(PoolManager.Instance.poolMap["HitFx"].transform, fx.transform.parent);

		GameObject again = ObjectPoolHelper.Clone(prefab);
		Assert.Same(fx, again);
		Assert.True(again.activeSelf);
		EngineHost.RunFrames(20);
		Assert.False(again.activeSelf);
	}

	[Fact]
	public void PrefabLink_ReturnToPool_SendsBackWhatItSpawned()
	{
		EngineHost.Reset();
		PrefabLink link = null;
		GameObject prefab = null;
		EngineHost.Build(() =>
		{
			link = new GameObject("BarrelLink").AddComponent<PrefabLink>();
			prefab = new GameObject("Barrel");
		});
		GameObject barrel = ObjectPoolHelper.Clone(prefab, true, go => go.transform.parent = link.transform);
		Assert.Same(link.transform, barrel.transform.parent);

		link.OnReturnToPool();

		Assert.False(barrel.activeSelf);
		Assert.Equal(0, link.transform.childCount);
		Assert.False(link.enabled);
		Assert.Same(barrel, ObjectPoolHelper.Clone(prefab));
	}
}
