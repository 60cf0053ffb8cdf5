using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrackObstaclesTests
{
	static GameObject Part(string name, Transform parent)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = parent;
		return part;
	}

	static TiledBarApart NewBar(Mesh tileMesh)
	{
		TestScene.New();
		TestScene.NoTaskMissions();
		TiledBarApart bar = null;
		EngineHost.Build(() =>
		{
			new GameObject("MissionManager").AddComponent<MissionManager>().achievements = new Achievement[0];
			GameObject tile = new GameObject("Tile");
			BarTile barTile = tile.AddComponent<BarTile>();
			barTile.floorCollider = tile.AddComponent<BoxCollider>();
			GameObject front = Part("Front", tile.transform);
			TestScene.Set(barTile, "front", front);
			TestScene.Set(barTile, "back", Part("Back", tile.transform));
			GameObject destroyedFront = Part("DestroyedFront", tile.transform);
			destroyedFront.SetActive(false);
			TestScene.Set(barTile, "destroyedFront", destroyedFront);
			if (tileMesh != null)
			{
				tile.AddComponent<MeshFilter>().sharedMesh = tileMesh;
				tile.AddComponent<MeshRenderer>();
				front.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0f, 2f, 0f), Vector3.one) };
				front.AddComponent<MeshRenderer>();
			}
			bar = new GameObject("TiledBar").AddComponent<TiledBarApart>();
			bar.middlePrefab = tile;
			bar.root = Part("Root", bar.transform).transform;
			bar.startPos = Part("Start", bar.transform).transform;
			bar.endPos = Part("End", bar.transform).transform;
			bar.unifiedFloorCollider = bar.gameObject.AddComponent<BoxCollider>();
			bar.EverySecondTileRotate = true;
		});
		return bar;
	}

	[Fact]
	public void TiledBar_LengthLaysPooledTilesUnderOneFloorCollider_OnlyTheFrontTileBreaks_AndOpensTheNextOne()
	{
		TiledBarApart bar = NewBar(null);

		bar.Length = 3;
		Assert.Equal(new[] { -2f, 0f, 2f }, bar.bars.ConvertAll(t => t.transform.localPosition.z).ToArray());
		Assert.All(bar.bars, t => Assert.Same(bar.root, t.transform.parent));
		Assert.Equal(-3f, bar.startPos.localPosition.z);
		Assert.Equal(3f, bar.endPos.localPosition.z);
		Assert.True(bar.unifiedFloorCollider.enabled);
		Assert.Equal(7.1f, bar.unifiedFloorCollider.size.z, 4);
		Assert.All(bar.bars, t => Assert.False(t.floorCollider.enabled));
		Assert.Equal(new[] { true, false, false }, bar.bars.ConvertAll(t => t.transform.Find("Front").gameObject.activeSelf).ToArray());
		Assert.Equal(new[] { false, false, true }, bar.bars.ConvertAll(t => t.transform.Find("Back").gameObject.activeSelf).ToArray());
		Assert.False(bar.bars[1].transform.Find("DestroyedFront").gameObject.activeSelf);
		Assert.Equal(new[] { 180f, 0f, 180f }, bar.bars.ConvertAll(t => Mathf.Round(t.transform.localEulerAngles.y)).ToArray());

		DamageInfo shot = new DamageInfo(GunID.Rifle, 100f, 100f, Vector3.zero, Vector3.zero, false, 0f, false, false);
		bar.bars[1].ApplyDamageByBullet(shot);
		Assert.False(bar.bars[1].IsDestroyed);
		bar.bars[0].ApplyDamageByBullet(shot);
		Assert.True(bar.bars[0].IsDestroyed);
		Assert.True(bar.IsDestroyed);
		Assert.False(bar.unifiedFloorCollider.enabled);
		Assert.All(bar.bars, t => Assert.True(t.floorCollider.enabled));
		Assert.True(bar.bars[1].transform.Find("DestroyedFront").gameObject.activeSelf);
		bar.bars[1].ApplyDamageByBullet(shot);
		Assert.True(bar.bars[1].IsDestroyed);
	}

	[Fact]
	public void Train_AreaHitsDealFullDamage_TheFirstBrokenCarriageScoresAndStopsTheTrain_ThenRunningIntoOneBreaksIt()
	{
		TestScene.New();
		TestScene.NoTaskMissions();
		TrainHolder train = null;
		List<TrainCarriage> carriages = new List<TrainCarriage>();
		EngineHost.Build(() =>
		{
			new GameObject("MissionManager").AddComponent<MissionManager>().achievements = new Achievement[0];
			train = new GameObject("Train").AddComponent<TrainHolder>();
			for (int i = 0; i < 3; i++)
			{
				TrainCarriage carriage = Part("Carriage" + i, train.transform).AddComponent<TrainCarriage>();
				TestScene.Set(carriage, "holder", train);
				TestScene.Set(carriage, "destroyPoints", 10);
				carriages.Add(carriage);
			}
			TestScene.Set(train, "carriages", carriages);
		});
		carriages.ForEach(c => c.OnCreateFromPool());

		carriages[0].ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 10f, 100f, Vector3.zero, Vector3.zero, false, 0f, false, false));
		Assert.False(carriages[0].IsDestroyed);
		Assert.False(train.IsShooted);
		carriages[0].ApplyDamageByBullet(new DamageInfo(GunID.Rifle, 10f, 100f, Vector3.zero, Vector3.zero, true, 3f, false, false));
		Assert.True(carriages[0].IsDestroyed);
		Assert.True(train.IsShooted && train.IsDestroyed);
		Assert.All(carriages, c => Assert.True(c.IsSpeedSet));
		Assert.Equal(10, Statistics.Instance["DestroyPoints"]);

		carriages[1].OnTriggerEntered(null, null);
		Assert.True(carriages[1].IsDestroyed);
		Assert.False(carriages[2].IsDestroyed);
		Assert.Equal(10, Statistics.Instance["DestroyPoints"]);
	}

	[Fact]
	public void TiledBar_BoundsTakeEveryTileMeshAndItsChildrenRelativeToTheBar()
	{
		TiledBarApart bar = NewBar(new Mesh { bounds = new Bounds(new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 2f)) });
		bar.transform.position = new Vector3(1f, 0f, 50f);
		bar.Length = 3;
		Bounds bounds = bar.Bounds();
		Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 1.25f, 0f), bounds.center), 4);
		Assert.Equal(0f, Vector3.Distance(new Vector3(2f, 2.5f, 6f), bounds.size), 4);
	}
}
