using UnityEngine;
using Xunit;

public class PreGameCurrencyTests
{
	static GUIDynamicCounter Counter(string name)
	{
		GUIDynamicCounter counter = new GameObject(name).AddComponent<GUIDynamicCounter>();
		TestScene.Set(counter, "counterLabel", counter.gameObject.AddComponent<tk2dTextMesh>());
		return counter;
	}

	[Fact]
	public void CurrencyView_ShowsTheWalletOnEnable_CountsToEachChange_StopsFollowingWhenHidden()
	{
		TestScene.New();
		Profile.Instance.Coins = 120;
		Profile.Instance.Gems = 7;
		GUIDynamicCounter coins = Counter("Coins");
		GUIDynamicCounter gems = Counter("Gems");
		GameObject go = new GameObject("Currency");
		go.SetActive(false);
		PreGameCurrencyView view = go.AddComponent<PreGameCurrencyView>();
		TestScene.Set(view, "coinsCounterControl", coins);
		TestScene.Set(view, "gemsCounterControl", gems);
		go.SetActive(true);
		Assert.Equal("120", coins.CounterLabel.text);
		Assert.Equal("7", gems.CounterLabel.text);

		Profile.Instance.Coins = 300;
		Profile.Instance.Gems = 9;
		EngineHost.RunFrames(60);
		Assert.Equal("300", coins.CounterLabel.text);
		Assert.Equal("9", gems.CounterLabel.text);

		go.SetActive(false);
		Profile.Instance.Coins = 50;
		EngineHost.RunFrames(60);
		Assert.Equal("300", coins.CounterLabel.text);
	}
}
