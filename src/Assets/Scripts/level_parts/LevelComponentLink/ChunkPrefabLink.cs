/*
 * Places one pooled copy of a level component under this marker once the marker's z position drops
 * below 150. The prefab is resolved lazily from the prefabs data by component type, and the type
 * itself, when unset, is looked up by this object's name. During cloning the copy is parented here
 * at local zero and every stored field override is applied to its LevelComponent. Clear drops the
 * overrides, the clone and the cached prefab so the marker can spawn again.
 */
using UnityEngine;
using System.Collections.Generic;
using Serialization;

public class ChunkPrefabLink : LevelComponent
{
	private GameObject prefab;
	private const float DISTANCE_TO_SPAWN = 150f;
	private GameObject clone;
		
	public GameObject Prefab
	{
		get
		{
			if (prefab == null)
			{
				// Resolved once and cached; a missing entry leaves prefab null and logs, so the
				// lookup repeats on the next read.
				LevelComponent levelComponent = LevelComponentsDataManager.Instance.PrefabsData.GetLevelComponentByType(ComponentType);
				if (levelComponent != null)
				{
					prefab = levelComponent.gameObject;
				}
				else
				{
					CustomDebug.LogError("LevelUnlockContent : Missing prefab : " + ComponentType);
				}
			}
			return prefab;
		}
		set
		{
			prefab = value;
			if (prefab != null)
			{
				// Keeps the type in step with an assigned prefab, so the lazy getter can later
				// find the same prefab again.
				componentType = prefab.GetComponent<LevelComponent>().ComponentType;
			}
		}
	}
	
	public override LevelComponentType ComponentType
	{
		get
		{
			if (componentType == LevelComponentType.None)
			{
				LevelComponent levelComponent = LevelComponentsDataManager.Instance.PrefabsData.GetLevelComponentByName(name);
				if (levelComponent != null)
				{
					componentType = levelComponent.ComponentType;
				}
				Chunk chunk = GetComponentInParent<Chunk>();
				Debug.Log("Missing component : " + name + " in chunk : " + chunk);
			}
			return componentType;
		}
		set
		{
			componentType = value;
		}
	}
	
	public List<SerializedField> overrideFields = new List<SerializedField>();
	
	protected virtual void Update()
	{
		// !clone uses Unity's object test, so a destroyed clone also counts as missing and is
		// spawned again.
		if (CachedTransform.position.z < DISTANCE_TO_SPAWN && !clone)
		{
			clone = Spawn();
		}
	}
	
	public void OverrideFields(Component instance)
	{
		foreach (var overrideField in overrideFields)
		{
			overrideField.ApplyValue(instance);
		}
	}
	
	public void Clear()
	{
		overrideFields.Clear();
		clone = null;
		prefab = null;
	}

	protected virtual GameObject Spawn()
	{
		// PreAction is handed to the pool clone call, which is where the parenting and field
		// overrides happen.
		GameObject clone = ObjectPoolHelper.Clone(Prefab, true, PreAction);
		clone.GetComponent<PoolableObjectInfo>().checkZ = false;
		var levelComponent = clone.GetComponent<LevelComponent>();
		levelComponent.UpdateView();
		return clone;
	}
	
	protected virtual void PreAction(GameObject g)
	{
		g.transform.parent = this.transform;
		g.transform.localPosition = Vector3.zero;
		
		var levelComponent = g.GetComponent<LevelComponent>();
		if (levelComponent != null)
		{
			OverrideFields(levelComponent);
		}
	}
}
