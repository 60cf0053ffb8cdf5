using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunBonusesTests : System.IDisposable
{
	public void Dispose()
	{
		TestScene.Set(new TaskManager(), "instance", null);
	}

	[Fact]
	public void GoldenRain_RaisesEveryCoinATierAndScalesIt_ForItsDuration_ThenPutsThemBack()
	{
		TestScene.New();
		Coin.AllCoins.Clear();
		GoldenRain rain = null;
		EngineHost.Build(() =>
		{
			AbilityManager manager = new GameObject("AbilityManager").AddComponent<AbilityManager>();
			rain = new GameObject("GoldenRain").AddComponent<GoldenRain>();
			rain.transform.parent = manager.transform;
			TestScene.Set(rain, "type", AbilityType.GoldenRain);
			TestScene.Set(rain, "duration", new[] { 2f });
			TestScene.Set(rain, "coinScale", 1.5f);
			TestScene.Set(manager, "allPowerUps", new List<Ability> { rain });
			MissionManager missions = new GameObject("MissionManager").AddComponent<MissionManager>();
			missions.achievements = new Achievement[0];
			missions.taskMission = new TaskMission[0];
		});
		TestScene.NoTaskMissions();
		GameObject coinPrefab = new GameObject("Coin");
		coinPrefab.AddComponent<Coin>().anim = new GameObject("CoinAnim").AddComponent<Animation>();
		coinPrefab.GetComponent<Coin>().anim.transform.parent = coinPrefab.transform;
		Coin coin = ObjectPoolHelper.Clone(coinPrefab).GetComponent<Coin>();
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		EngineHost.Build(() => new GameObject("GameStateMachine").AddComponent<GameStateMachine>());
		EngineHost.RunFrames(1);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;
		Assert.Equal(CoinType.TypeX1, coin.CurrentCoinType);

		rain.IsActived = true;
		Assert.Equal(CoinType.TypeX2, coin.CurrentCoinType);
		Assert.Equal(CoinType.TypeX2, CoinTypeControl.GlobalCoinType);
		Assert.Equal(Vector3.one * 1.5f, coin.anim.transform.localScale);
		EngineHost.RunFrames(50);
		Assert.True(rain.IsActived);

		EngineHost.RunFrames(15);
		Assert.False(rain.IsActived);
		Assert.Equal(CoinType.TypeX1, coin.CurrentCoinType);
		Assert.Equal(CoinType.TypeX1, CoinTypeControl.GlobalCoinType);
		Assert.Equal(Vector3.one, coin.anim.transform.localScale);
	}
}
