/*
 * Supplies a fixed list of chunks to spawn once the first-launch flow starts. On that start it
 * builds ChunkSpawnInfo entries from the serialized names, or from names fetched through the
 * custom resource manager, and enables CanSpawnChunks. When the first launch is done it subscribes
 * to the actor's full-hit and reset events, and either event unsubscribes it again. Any change of
 * the subscription state clears CanSpawnChunks, so it is true only from the first-launch start
 * until the next subscription change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TinyTeam.Debuger;

public class SpawnerAfterFirstLaunch : ChunkBlockSpawner
{
	#region Serialize Fields
	[SerializeField]
	private string[] chunkNames;
	#endregion

	private bool isSubscribedForEvents;
	private bool canSpawnChunks;

	#region Events
	public static event System.Action OnSpawnerAfterFirstLaunchDone;
	#endregion
	private List<ChunkSpawnInfo> chunkInfoToSpawn = new List<ChunkSpawnInfo>();

	#region Properties
	private bool IsSubscribedForEvents
	{
		get { return this.isSubscribedForEvents; }
		set
		{
			if(this.isSubscribedForEvents != value)
			{
				this.isSubscribedForEvents = value;
				// Any change of subscription, on or off, disables spawning; setting the same value
				// again does nothing.
				this.canSpawnChunks = false;
				if(value)
				{
					Actor.FullHitEvent += UnsubscribeFromEvents;
					Actor.ResetToStartEvent += UnsubscribeFromEvents;
				}
				else
				{
					Actor.FullHitEvent -= UnsubscribeFromEvents;
					Actor.ResetToStartEvent -= UnsubscribeFromEvents;
				}
			}
		}
	}

	public override bool CanSpawnChunks
	{
		get { return this.canSpawnChunks; }
	}
	#endregion

	#region MonoBehaviour
	private void OnEnable()
	{
		FirstLaunchSpawner.OnFirstLaunchStart += this.FirstLaunchSpawner_OnFirstLaunchStart;
		FirstLaunchSpawner.OnFirstLaunchDone += this.FirstLaunchSpawner_OnFirstLaunchDone;
	}

	private void OnDisable()
	{
		FirstLaunchSpawner.OnFirstLaunchStart -= this.FirstLaunchSpawner_OnFirstLaunchStart;
		FirstLaunchSpawner.OnFirstLaunchDone -= this.FirstLaunchSpawner_OnFirstLaunchDone;
	}
	#endregion
	
	#region ChunkSpawner
	public override List<ChunkSpawnInfo> GetChunksToSpawn()
	{
		// Ends the subscription when the list is taken; the field's own list is returned.
		this.IsSubscribedForEvents = false;
		return this.chunkInfoToSpawn;
	}

	public override void ForseResetProgress()
	{
	}
	#endregion
	
	#region Methods
	private void FirstLaunchSpawner_OnFirstLaunchStart()
	{
		// With serialized names present it goes ahead directly; with none, a lookup through the
		// custom resource manager must succeed, or else spawning stays as it was.
		if(this.chunkNames.Length > 0 || SwrveCustomResourceManager.TryToGetChunkNamesAfterFirstFlow(out this.chunkNames))
		{
			this.InitializeParameters();
			this.canSpawnChunks = true;
		}
	}
	
	private void FirstLaunchSpawner_OnFirstLaunchDone()
	{
		this.IsSubscribedForEvents = true;
	}
	
	private void UnsubscribeFromEvents()
	{
		this.IsSubscribedForEvents = false;
	}
	#endregion

	#region Private Methods
	private void InitializeParameters()
	{
		string[] updatedChunksNames;
		// Fetched names, when available, replace the current ones.
		if(SwrveCustomResourceManager.TryToGetChunkNamesAfterFirstFlow(out updatedChunksNames))
		{
			this.chunkNames = updatedChunksNames;
		}
		this.chunkInfoToSpawn.Clear();
		foreach(string chunkName in this.chunkNames)
		{
			ChunkResourceLink resourceLink = this.blocksData.GetChunkLinkByName(chunkName);
			if(resourceLink != null)
			{
				// Names without a matching link are logged and skipped; each found link is tagged
				// with the FirstLaunch mask and an AFL: label.
				this.chunkInfoToSpawn.Add(new ChunkSpawnInfo(resourceLink, ChunkCustomMask.FirstLaunch, "AFL:" + chunkName));
			}
			else
			{
				Debug.LogWarning("Spawner after first launch : cann't find chunk link with name " + chunkName);
			}
		}
	}
	#endregion
}
