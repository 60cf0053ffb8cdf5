using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudAndTrackPartsTests
{
	static HUDAbilityTimer Timer(string name)
	{
		GameObject holder = new GameObject(name + "Holder");
		holder.SetActive(false);
		GameObject timer = new GameObject(name);
		timer.transform.parent = holder.transform;
		return timer.AddComponent<HUDAbilityTimer>();
	}

	[Fact]
	public void AbilityTimers_NewTimerGoesOnTopPushingTheRestDown_FullStackRefuses_ResurrectEmptiesIt()
	{
		TestScene.New();
		AbilityTimersControl control = null;
		HUDAbilityTimer magnet = null, shield = null, rain = null;
		EngineHost.Build(() =>
		{
			control = new GameObject("AbilityTimers").AddComponent<AbilityTimersControl>();
			magnet = Timer("Magnet");
			shield = Timer("Shield");
			rain = Timer("Rain");
			control.timers = new[] { magnet, shield, rain };
			control.slots = new[] { new AbilityTimersControl.TimerSlot(), new AbilityTimersControl.TimerSlot() };
		});

		Assert.True(control.AddToStack(magnet));
		Assert.True(control.AddToStack(shield));
		Assert.Same(shield, control.slots[0].MyTimer);
		Assert.Same(magnet, control.slots[1].MyTimer);
		Assert.False(control.AddToStack(rain));

		control.SetToRepository(shield);
		Assert.Null(control.slots[0].MyTimer);
		Assert.True(control.AddToStack(magnet));
		Assert.Same(magnet, control.slots[1].MyTimer);
		Assert.True(control.AddToStack(rain));
		Assert.Same(rain, control.slots[0].MyTimer);

		magnet.show = true;
		FieldInfo resurrect = typeof(ResurrectionManager).GetField("ResurrectEvent", BindingFlags.Static | BindingFlags.NonPublic);
		((Action)resurrect.GetValue(null))();
		Assert.Null(control.slots[0].MyTimer);
		Assert.Null(control.slots[1].MyTimer);
		Assert.False(magnet.show);
		Assert.False(magnet.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void FenceTile_BreaksOnlyUnderAreaDamage_AndIsWholeAgainFromThePool()
	{
		TestScene.New();
		FenceTile tile = null;
		GameObject normal = null, broken = null;
		Transform chunk = null;
		EngineHost.Build(() =>
		{
			chunk = new GameObject("Chunk").transform;
			tile = new GameObject("FenceTile").AddComponent<FenceTile>();
			tile.transform.parent = chunk;
			tile.transform.position = new Vector3(1f, 0f, 40f);
			normal = new GameObject("Normal");
			broken = new GameObject("Broken");
			normal.transform.parent = tile.transform;
			broken.transform.parent = tile.transform;
			broken.SetActive(false);
			TestScene.Set(tile, "normalTile", normal);
			TestScene.Set(tile, "brokenTile", broken);
			TestScene.Set(tile, "destroyFxTemplate", new GameObject("FenceFx"));
		});

		tile.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 5f, 5f, Vector3.zero, Vector3.zero, false, 0f, false, false));
		Assert.True(normal.activeSelf);
		Assert.False(broken.activeSelf);
		Assert.Equal(1, chunk.childCount);

		tile.ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 5f, 5f, Vector3.zero, Vector3.zero, true, 3f, false, false));
		Assert.False(normal.activeSelf);
		Assert.True(broken.activeSelf);
		Transform fx = chunk.GetChild(1);
		Assert.StartsWith("FenceFx", fx.name);
		Assert.Equal(new Vector3(1f, 0f, 40f), fx.position);

		tile.OnCreateFromPool();
		Assert.True(normal.activeSelf);
		Assert.False(broken.activeSelf);
	}

	[Fact]
	public void Splitter_MakesAChunkPerDelimiterPair_WithCopiesOfThePrefabsBetween()
	{
		TestScene.New();
		GameObjectSplitter splitter = null;
		EngineHost.Build(() =>
		{
			splitter = new GameObject("Street").AddComponent<GameObjectSplitter>();
			splitter.target = splitter.gameObject;
			splitter.delimeters = new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 50f) };
			foreach (float z in new[] { 5f, 15f, 30f, 60f })
			{
				NestedPrefab prefab = new GameObject("Car" + z).AddComponent<NestedPrefab>();
				prefab.transform.parent = splitter.transform;
				prefab.transform.position = new Vector3(2f, 0f, z);
			}
		});

		typeof(GameObjectSplitter).GetMethod("Split", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(splitter, null);

		Chunk first = GameObject.Find("Street_0").GetComponent<Chunk>();
		Chunk second = GameObject.Find("Street_1").GetComponent<Chunk>();
		Assert.Equal(20f, first.ChunkSize);
		Assert.Equal(new Vector3(0f, 0f, 10f), first.transform.position);
		Assert.Equal(30f, second.ChunkSize);
		Assert.Equal(new Vector3(0f, 0f, 35f), second.transform.position);
		Assert.Equal(2, first.transform.childCount);
		Assert.Equal("Car5", first.transform.GetChild(0).name);
		Assert.Equal(new Vector3(2f, 0f, 15f), first.transform.GetChild(1).position);
		Assert.Equal(1, second.transform.childCount);
		Assert.Equal("Car30", second.transform.GetChild(0).name);
		Assert.Null(GameObject.Find("Street_2"));
	}
}
