using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResurrectionTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	static LevelComponentObstacle Obstacle(float z)
	{
		LevelComponentObstacle obstacle = null;
		EngineHost.Build(() => obstacle = new GameObject("Bus" + z).AddComponent<LevelComponentObstacle>());
		obstacle.transform.position = new Vector3(0f, 0f, z);
		obstacle.OnCreateFromPool();
		return obstacle;
	}

	[Fact]
	public void Resurrect_FreeRevivesFirstThenTheOutfitOnes_ThenPaidAtADoublingPrice_BuddyRisesWithTheRoadAheadCleared()
	{
		Actor actor = RunObstaclesTests.Game();
		ResurrectionManager manager = null;
		EffectControl rainbow = null;
		EngineHost.Build(() =>
		{
			manager = new GameObject("ResurrectionManager").AddComponent<ResurrectionManager>();
			TestScene.Set(manager, "defaultFreeResurrectionsAmount", 1);
			TestScene.Set(manager, "firstResurrectionCostKey", "booster.energy");
			rainbow = new GameObject("RainbowFx").AddComponent<EffectControl>();
			TestScene.Set(FullScreenFXManager.Instance, "rainbowFx", rainbow);
		});
		rainbow.gameObject.SetActive(false);
		OutfitViewController.Instance.CurrentOutfit.ResurrectionsAmount = 1;
		manager.ResetParams();
		LevelComponentObstacle ahead = Obstacle(12f), far = Obstacle(60f);
		List<ResurrectionManager.ReviveType> revives = new List<ResurrectionManager.ReviveType>();
		manager.ResurrectEventWithParam += revives.Add;
		Assert.True(manager.IsNonPaidResurrectionAvailable);
		Assert.Equal(4, manager.CurrentUseCost);
		Assert.Equal(InGameCurrencyType.Gems, manager.Currency);

		actor.DisplayFullCollision(Obstacle(1f), ObstacleHitType.Pedestrian);
		Assert.True(TestScene.Get<bool>(actor, "isFullCollided"));
		Assert.Equal(ResurrectionManager.ReviveType.Free, manager.Resurrect(false));
		Assert.False(TestScene.Get<bool>(actor, "isFullCollided"));
		Assert.Equal(ObstacleHitType.None, actor.DeathHitType);
		Assert.True(rainbow.gameObject.activeSelf);
		Assert.True(ahead.IsHidden);
		Assert.False(far.IsHidden);

		Assert.Equal(ResurrectionManager.ReviveType.Paid, manager.Resurrect(false));
		Assert.Equal(4, manager.CurrentUseCost);
		Assert.False(manager.IsNonPaidResurrectionAvailable);
		Profile.Instance.Gems = 5;
		Assert.True(manager.CanUseResurrection);
		Assert.Equal(ResurrectionManager.ReviveType.Paid, manager.Resurrect(false));
		Assert.Equal(8, manager.CurrentUseCost);
		Assert.False(manager.CanUseResurrection);
		manager.Resurrect(false, true);
		Assert.Equal(8, manager.CurrentUseCost);
		Assert.Equal(new[] { ResurrectionManager.ReviveType.Free, ResurrectionManager.ReviveType.Paid, ResurrectionManager.ReviveType.Paid, ResurrectionManager.ReviveType.Paid }, revives);

		manager.ResetParams();
		Assert.Equal(4, manager.CurrentUseCost);
		Assert.True(manager.IsNonPaidResurrectionAvailable);
	}
}
