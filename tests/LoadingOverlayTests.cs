using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingOverlayTests
{
	[Fact]
	public void LoadingOverlay_ShowsLoadingText_ThenRemovesItsParentAfterFourTenths()
	{
		TestScene.New();
		GameObject overlay = null;
		Text loading = null;
		EngineHost.Build(() =>
		{
			overlay = new GameObject("LoadingOverlay");
			GameObject loader = new GameObject("MainLoaderUI");
			loader.transform.SetParent(overlay.transform);
			loading = new GameObject("Loading").AddComponent<Text>();
			loading.gameObject.SetActive(false);
			TestScene.Set(loader.AddComponent<MainLoaderUI>(), "textLoading", loading);
		});
		Assert.True(loading.gameObject.activeSelf);
		EngineHost.RunFrames(10);
		Assert.True(overlay != null && overlay.activeSelf);
		EngineHost.RunFrames(5);
		Assert.True(overlay == null);
	}
}
