/*
 * Extends the resource link with data gathered from a Chunk when its asset is set: the mission
 * keys and nested-prefab GUIDs of the obstacles its ChunkPrefabLink children point to, and whether
 * the chunk holds any PowerUpLink. SetAsset resets all three before scanning, and AddObstacle adds
 * each key and GUID only once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chunk for spawn obstacles
/// </summary>
[System.Serializable]
public class ChunkObstacleLink: ChunkResourceLink
{
	[SerializeField] private List<string> subGuids = new List<string>();
	[SerializeField] private bool withPowerUp;
    [SerializeField] private List<MissionEventKey> subKeys = new List<MissionEventKey>();

    public ChunkObstacleLink(Object asset): base(asset) {}

	/// <summary>
	/// With powerUp : if true, then chunk contais power up
	/// </summary>
	public bool WithPowerUp{ get { return withPowerUp; } }

	protected override void SetAsset(Object obj)
	{
		base.SetAsset(obj);

		var chunk = obj as Chunk;
		if (null!= chunk)
		{
            this.subKeys = new List<MissionEventKey>();
			this.subGuids = new List<string>();
			this.withPowerUp = false;

			var chunkPrefabList = new List<ChunkPrefabLink>();
			// A prefab link with no prefab is logged as an error, with the chunk name and
			// component type, and is otherwise skipped.
			chunk.gameObject.FindComponentsInChildren(ref chunkPrefabList);

			foreach (var chunkPrefabLink in chunkPrefabList)
			{
				var go = chunkPrefabLink.Prefab;
			    if (go != null)
			    {
			        AddObstacle(go);
			    }
			    else
			    {
			        Debug.LogError("Wrong Chunk : " + chunk.name + "   :  " + chunkPrefabLink.ComponentType);
			    }
			}

			var PowerUpLink = chunk.gameObject.FindComponentInChildren<PowerUpLink>();
			this.withPowerUp = PowerUpLink != null;
		}
	}

	/// <summary>
	/// Add obstacle
	/// </summary>
	/// <param name="go">obstacle object</param>
	private void AddObstacle(GameObject go) {
        if (go != null) {

            var component = go.GetComponent<LevelComponentBase>();
            if (component != null) {
                // Undefined keys are logged with the object as context, but they are still added
                // to subKeys below.
                if (component.MissionKey == MissionEventKey.Undefined)
                {
                    Debug.Log(go.name, go);
                }
                
                if (!subKeys.Contains(component.MissionKey)) {
                    subKeys.Add(component.MissionKey);
                }


                NestedPrefab nestedPrefab = component.GetComponent<NestedPrefab>();
                // A component without a NestedPrefab contributes only its mission key.
                if(nestedPrefab != null && !subGuids.Contains(nestedPrefab.prefabGuid)){
                    subGuids.Add(nestedPrefab.prefabGuid);
                }
            }
        }
    }
}
