using UnityEngine;
using Xunit;

public class MapRootTests
{
	[Fact]
	public void MapRoot_TellsWaitersOnceWhenLoaded_NotAgainOnReenable()
	{
		TestScene.New();
		int loaded = 0;
		MapRoot.OnLoaded += () => loaded++;
		MapRoot root = null;
		EngineHost.Build(() => root = new GameObject("MapRoot").AddComponent<MapRoot>());
		Assert.Equal(1, loaded);
		root.gameObject.SetActive(false);
		root.gameObject.SetActive(true);
		Assert.Equal(1, loaded);
		Assert.Same(root, MapRoot.Instance);
	}
}
