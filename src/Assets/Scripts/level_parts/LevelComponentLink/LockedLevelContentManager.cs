using System.Collections.Generic;
using UnityEngine;

public class LockedLevelContentManager : SingletonMonoBehaviour<LockedLevelContentManager>
{
	[System.Serializable]
	public class LockedComponent
	{
		public LevelComponentType componentType;
		public int unlockNode;
	}

	[System.Serializable]
	public class LockedPrefab
	{
		public GameObject prefab;
		public int unlockNode;
	}

	[SerializeField] private List<LockedComponent> lockedComponents = new List<LockedComponent>();
	[SerializeField] private List<LockedPrefab> lockedPrefabs = new List<LockedPrefab>();

	private int CurrentNode
	{
		get { return Profile.Instance.CurrentNode; }
	}

	public bool IsLevelComponentCanBeSpawned(LevelComponentType componentType)
	{
		return !lockedComponents.Exists(l => l.componentType == componentType && l.unlockNode > CurrentNode);
	}

	public bool IsGameObjectCanBeSpawned(GameObject prefab)
	{
		return !lockedPrefabs.Exists(l => l.prefab == prefab && l.unlockNode > CurrentNode);
	}

	public bool IsChunkLinkCanBeSpawned(ChunkResourceLink chunkLink)
	{
		return !lockedComponents.Exists(l => l.unlockNode > CurrentNode && (chunkLink.CustomMask & ChunkCustomMaskConverter.ConvertComponentTypeToCustomMask(l.componentType)) != 0);
	}
}
