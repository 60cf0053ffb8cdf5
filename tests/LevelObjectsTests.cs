using System.Collections.Generic;
using Serialization;
using UnityEngine;
using Xunit;

public class LevelObjectsTests
{
	static T Prefab<T>(string name, LevelComponentType type) where T : LevelComponent
	{
		T component = new GameObject(name).AddComponent<T>();
		component.ComponentType = type;
		component.gameObject.SetActive(false);
		return component;
	}

	static void PrefabsData(params LevelComponent[] prefabs)
	{
		LevelComponentsPrefabsData data = ScriptableObject.CreateInstance<LevelComponentsPrefabsData>();
		TestScene.Set(data, "defaultLevelComponents", new List<LevelComponent>(prefabs));
		TestScene.Set(LevelComponentsDataManager.Instance, "prefabsData", data);
	}

	[Fact]
	public void ChunkPrefabLink_SpawnsThePrefabOfItsType_WithTheOverriddenFields()
	{
		TestScene.New();
		InGamePurchaseTrigger trigger = Prefab<InGamePurchaseTrigger>("AmmoTrigger", LevelComponentType.Bar);
		PrefabsData(trigger);
		ChunkPrefabLink link = null;
		EngineHost.Build(() =>
		{
			link = new GameObject("TriggerLink").AddComponent<ChunkPrefabLink>();
			link.ComponentType = LevelComponentType.Bar;
			link.overrideFields.Add(new SerializedField { fieldName = "purchaseType", value = "2" });
			link.transform.position = new Vector3(0, 0, 120);
		});
		EngineHost.RunFrames(3);

		Assert.Equal(1, link.transform.childCount);
		InGamePurchaseTrigger spawned = link.transform.GetChild(0).GetComponent<InGamePurchaseTrigger>();
		Assert.NotSame(trigger, spawned);
		Assert.Equal(InGamePurchaseType.Magnet, TestScene.Get<InGamePurchaseType>(spawned, "purchaseType"));
		Assert.Equal(InGamePurchaseType.None, TestScene.Get<InGamePurchaseType>(trigger, "purchaseType"));
	}

	[Fact]
	public void LevelComponentLink_PicksByWeight_SkipsLockedAndRecentPrefabs()
	{
		TestScene.New();
		LevelComponent bar = Prefab<LevelComponent>("Bar", LevelComponentType.Bar);
		LevelComponent bear = Prefab<LevelComponent>("PinkBear", LevelComponentType.PinkBear);
		PrefabsData(bar, bear);
		TestScene.Set(LockedLevelContentManager.Instance, "lockedPrefabs", new List<LockedLevelContentManager.LockedPrefab>
		{
			new LockedLevelContentManager.LockedPrefab { prefab = bear.gameObject, unlockNode = 5 }
		});
		Transform chunk = new GameObject("Chunk").transform;
		LevelComponentLink link = null;
		EngineHost.Build(() =>
		{
			link = new GameObject("Link").AddComponent<LevelComponentLink>();
			link.transform.parent = chunk;
			link.transform.localPosition = new Vector3(2, 0, 10);
			link.ComponentTypes = new[] { LevelComponentType.Bar, LevelComponentType.PinkBear };
			link.Probabilities = new[] { 1f, 1f };
			TestScene.Set(link, "roundStep", 1);
		});
		EngineHost.RunFrames(2);
		Assert.Equal(2, chunk.childCount);
		Transform first = chunk.GetChild(1);
		Assert.Equal("Bar", first.name);
		Assert.Equal(new Vector3(2, 0, 10), first.localPosition);

		link.OnReturnToPool();
		link.OnCreateFromPool();
		EngineHost.RunFrames(2);
		Assert.Equal(2, chunk.childCount);
		Assert.True(link.Spawned);

		Profile.Instance.CurrentNode = 5;
		link.OnReturnToPool();
		link.OnCreateFromPool();
		EngineHost.RunFrames(2);
		Assert.Equal(3, chunk.childCount);
		Assert.Equal("PinkBear", chunk.GetChild(2).name);
	}
}
