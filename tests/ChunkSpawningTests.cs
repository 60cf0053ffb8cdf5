using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ChunkSpawningTests : System.IDisposable
{
	readonly List<string> spawned = new List<string>();
	readonly System.Action<ChunkResourceLink> onSpawned;

	public ChunkSpawningTests()
	{
		TestScene.New();
		onSpawned = link => spawned.Add(link != null ? link.name : null);
		CombinedChunksBlock.OnChunkSpawned += onSpawned;
	}

	public void Dispose()
	{
		CombinedChunksBlock.OnChunkSpawned -= onSpawned;
		TestScene.Set(new TaskManager(), "instance", null);
		TestScene.New();
	}

	static void Fire(System.Type type, string name)
	{
		((System.Action)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();
	}

	static ChunkResourceLink Link(string name, ChunkCustomMask mask)
	{
		ChunkResourceLink link = new ChunkResourceLink(null);
		link.name = name;
		link.CustomMask = 1L << (int)mask;
		return link;
	}

	static ChunksProbability Odds(float seconds, ChunkCustomMask only)
	{
		ChunksProbability odds = new ChunksProbability();
		odds.TimeInterval = new Vector2(0f, seconds);
		odds.easy = only == ChunkCustomMask.Easy ? 100f : 0f;
		odds.medium = only == ChunkCustomMask.Medium ? 100f : 0f;
		odds.hard = only == ChunkCustomMask.Hard ? 100f : 0f;
		odds.ultraHard = only == ChunkCustomMask.UltraHard ? 100f : 0f;
		return odds;
	}

	static ChunksProbabilitiesByNode Node(int node, params ChunksProbability[] odds)
	{
		return new ChunksProbabilitiesByNode { Node = node, Probabilities = odds };
	}

	// a floor spawner whose "Floor" block takes forced chunks from the given spawners, else rolls by run time at node 3
	static ChunkSpawner Level(System.Func<CombinedChunksBlockData, ChunkBlockSpawner[]> spawners)
	{
		Profile.Instance.CurrentNode = 3;
		CombinedChunksBlockData data = ScriptableObject.CreateInstance<CombinedChunksBlockData>();
		TestScene.Set(data, "chunkLinks", new List<ChunkResourceLink>
		{
			Link("easy", ChunkCustomMask.Easy), Link("medium", ChunkCustomMask.Medium), Link("hard", ChunkCustomMask.Hard),
			Link("ultra", ChunkCustomMask.UltraHard), Link("bonus", ChunkCustomMask.SaveMe), Link("coins", ChunkCustomMask.HasChest),
			Link("t1", ChunkCustomMask.FirstLaunch), Link("t2", ChunkCustomMask.FirstLaunch), Link("t3", ChunkCustomMask.FirstLaunch)
		});
		TestScene.Set(data, "probabilitiesByNode", new List<ChunksProbabilitiesByNode>
		{
			Node(0, Odds(100f, ChunkCustomMask.UltraHard)),
			Node(3, Odds(10f, ChunkCustomMask.Easy), Odds(10f, ChunkCustomMask.Medium), Odds(10f, ChunkCustomMask.Hard)),
			Node(4, Odds(100f, ChunkCustomMask.UltraHard))
		});
		ChunkSpawner floor = null;
		EngineHost.Build(() =>
		{
			new GameObject("GameStateMachine").AddComponent<GameStateMachine>();
			Actor actor = new GameObject("Actor").AddComponent<Actor>();
			actor.enabled = false;
			ActorSpeedController speed = actor.gameObject.AddComponent<ActorSpeedController>();
			TestScene.Set(speed, "speedCurve", AnimationCurve.Linear(0f, 10f, 60f, 20f));
			TestScene.Set(actor, "speedController", speed);
			GameObject level = new GameObject("GameLayer");
			floor = level.AddComponent<ChunkSpawner>();
			level.AddComponent<GameLayerController>().floorChunkSpawner = floor;
			CombinedChunksBlock block = new GameObject("FloorBlock").AddComponent<CombinedChunksBlock>();
			TestScene.Set(block, "chunkType", "Floor");
			TestScene.Set(block, "data", data);
			List<ChunkBlockSpawner> list = new List<ChunkBlockSpawner>(spawners(data));
			foreach (ChunkBlockSpawner spawner in list) TestScene.Set(spawner, "blocksData", data);
			TestScene.Set(block, "spawners", list);
			TestScene.Set(floor, "chunksBlocks", new ChunksBlock[] { block });
		});
		EngineHost.RunFrames(1);
		return floor;
	}

	static T Spawner<T>(int priority) where T : ChunkBlockSpawner
	{
		T spawner = new GameObject(typeof(T).Name).AddComponent<T>();
		TestScene.Set(spawner, "priority", priority);
		return spawner;
	}

	static void RunTime(float seconds)
	{
		TestScene.Set(Actor.Instance, "<RunningTime>k__BackingField", seconds);
	}

	void Enqueue(ChunkSpawner floor, int count)
	{
		for (int i = 0; i < count; i++) floor.EnqueueChunk("Floor");
	}

	[Fact]
	public void CombinedBlock_RollsDifficultyOfTheRunTimesInterval_AtTheHighestReachedNode_OffsetByChunksAhead()
	{
		ChunkSpawner floor = Level(data => new ChunkBlockSpawner[0]);
		RunTime(0f);
		Enqueue(floor, 1);
		RunTime(12f);
		Enqueue(floor, 1);
		RunTime(25f);
		Enqueue(floor, 1);
		RunTime(500f);
		Enqueue(floor, 1);
		Assert.Equal(new[] { "easy", "medium", "hard", "hard" }, spawned);

		Chunk ahead = new GameObject("ahead").AddComponent<Chunk>();
		ahead.ChunkSize = 100f;
		ahead.transform.position = new Vector3(0f, 0f, 50f);
		floor.lastSpawnChunk = ahead;
		spawned.Clear();
		RunTime(12f);
		Enqueue(floor, 1);
		RunTime(5f);
		Enqueue(floor, 1);
		Assert.Equal(new[] { "hard", "medium" }, spawned);
	}

	[Fact]
	public void SaveMe_AfterResurrectSpawnsBonusThenEasyThenMedium_CountsByRunTime_ResurrectDropsTheRestOfABurst()
	{
		ChunkSpawner floor = Level(data =>
		{
			SaveMeSpawner saveMe = Spawner<SaveMeSpawner>(0);
			SaveMeSpawnerInterval early = new SaveMeSpawnerInterval(), late = new SaveMeSpawnerInterval();
			TestScene.Set(early, "bonusAmount", 1);
			TestScene.Set(early, "easyAmount", 2);
			TestScene.Set(late, "mediumAmount", 1);
			TestScene.Set(saveMe, "firstInterval", early);
			TestScene.Set(saveMe, "secondInterval", late);
			return new ChunkBlockSpawner[] { saveMe };
		});
		RunTime(25f);
		Enqueue(floor, 1);
		Fire(typeof(Actor), "ResurrectEvent");
		Enqueue(floor, 4);
		Assert.Equal(new[] { "hard", "bonus", "easy", "easy", "hard" }, spawned);

		spawned.Clear();
		Fire(typeof(Actor), "ResurrectEvent");
		Enqueue(floor, 1);
		RunTime(31f);
		Fire(typeof(Actor), "ResurrectEvent");
		Enqueue(floor, 2);
		Assert.Equal(new[] { "bonus", "medium", "hard" }, spawned);
	}

	[Fact]
	public void EarlyCoins_OnRunStartAfterFirstLaunchSpawnsMinToMaxCoinChunks_HeadstartCancels()
	{
		ChunkSpawner floor = Level(data =>
		{
			EarlyCoinsChunkBlockSpawner coins = Spawner<EarlyCoinsChunkBlockSpawner>(1);
			TestScene.Set(coins, "maskToSpawn", ChunkCustomMask.HasChest);
			TestScene.Set(coins, "minAmountOfChunks", 2);
			TestScene.Set(coins, "maxAmountOfChunks", 3);
			return new ChunkBlockSpawner[] { coins };
		});
		RunTime(0f);
		Fire(typeof(Actor), "InitRunEvent");
		Enqueue(floor, 1);
		FirstLaunchSpawner.IsFirstLaunchFlowCompleted = true;
		Fire(typeof(Actor), "InitRunEvent");
		Enqueue(floor, 3);
		Fire(typeof(Actor), "InitRunEvent");
		Fire(typeof(MarketCarttPowerUp), "HeadStartStart");
		Enqueue(floor, 1);
		Assert.Equal(new[] { "easy", "coins", "coins", "easy", "easy" }, spawned);
	}

	[Fact]
	public void FirstLaunch_SpawnsTutorialChunksInOrder_FullHitRewinds_GameOverFinishesTheFlow()
	{
		ChunkSpawner floor = Level(data =>
		{
			FirstLaunchSpawner tutorial = Spawner<FirstLaunchSpawner>(-1);
			TestScene.Set(tutorial, "chunkNames", new[] { "t1", "t2", "t3" });
			TestScene.Set(tutorial, "unwindChunksAmount", 1);
			MissionManager missions = new GameObject("MissionManager").AddComponent<MissionManager>();
			missions.achievements = new Achievement[0];
			missions.taskMission = new TaskMission[0];
			return new ChunkBlockSpawner[] { tutorial };
		});
		TestScene.NoTaskMissions();
		int done = 0;
		System.Action onDone = () => done++;
		FirstLaunchSpawner.OnFirstLaunchDone += onDone;
		try
		{
			RunTime(0f);
			Enqueue(floor, 4);
			Assert.Equal(new[] { "t1", "t2", "t3", "easy" }, spawned);

			GameStateMachine.Instance.CurrentState = GameState.IsRunning;
			foreach (string name in new[] { "t1", "t2", "t3" })
			{
				Chunk passed = new GameObject(name).AddComponent<Chunk>();
				passed.ChunkSize = 10f;
				floor.InsertChunk(0, passed);
			}
			spawned.Clear();
			Fire(typeof(Actor), "FullHitEvent");
			Enqueue(floor, 2);
			Assert.Equal(new[] { "t2", "t3" }, spawned);
			Assert.False(FirstLaunchSpawner.IsFirstLaunchFlowCompleted);

			GameStateMachine.Instance.CurrentState = GameState.Menu;
			Fire(typeof(GameOverUI), "OnGameOverEvent");
			Assert.Equal(1, done);
			Assert.True(FirstLaunchSpawner.IsFirstLaunchFlowCompleted);
			Assert.False(FirstLaunchSpawner.IsChunksShouldBeSpawned);
		}
		finally
		{
			FirstLaunchSpawner.OnFirstLaunchDone -= onDone;
		}
	}
}
