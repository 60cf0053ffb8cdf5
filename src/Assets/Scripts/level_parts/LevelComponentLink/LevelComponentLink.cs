/*
 * Spawns one of several level components at this marker, picked by weight from componentTypes,
 * with probabilities as weights matched by index. Prefabs are resolved lazily from the prefabs
 * data and rebuilt when the type array changes length. Each draw skips any prefab among the last
 * roundStep spawns and any the locked-content manager refuses. The spawn becomes a sibling of the
 * marker at its local position.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelComponentLink : PrefabLink
{
	private const float GIZMO_SPHERE_RANGE = 1f;

	/// <summary>
	/// One weight per entry of componentTypes, matched by index.
	/// </summary>
	[HideInInspector][SerializeField] protected float[] probabilities;

	[SerializeField] protected LevelComponentType[] componentTypes;
	protected GameObject[] levelComponents;

	/// <summary>
	/// How many recent picks are kept out of the next draw; 0 excludes nothing because the history
	/// is trimmed right after each add.
	/// </summary>
	[SerializeField] protected int roundStep;

	protected List<GameObject> spawnedPrefabs = new List<GameObject>();
	
	protected bool[] availibleIndexSet;
	
	public LevelComponentType[] ComponentTypes
	{
		get
		{
			return componentTypes;
		}
		set
		{
			componentTypes = value;
		}
	}

	public GameObject[] LevelComponents
	{
		get
		{
			// Rebuilt when the array is unset or its length no longer matches componentTypes;
			// types with no prefab leave a null slot and log an error.
			if (levelComponents == null && componentTypes != null || levelComponents.Length != componentTypes.Length)
			{
				levelComponents = new GameObject[componentTypes.Length];
				LevelComponentsPrefabsData data = LevelComponentsDataManager.Instance.PrefabsData; 
				for (int i = 0; i < componentTypes.Length; i++)
				{
					LevelComponentType type = componentTypes[i];
					LevelComponent levelComponent = data.GetLevelComponentByType(type);
					if (levelComponent != null)
					{
						levelComponents[i] = levelComponent.gameObject;
					}
					else
					{
						Debug.LogError("missing prefab for component : " + type);
					}
				}
			}
			return levelComponents;
		}
		set
		{
			levelComponents = value;
		}
	}

	public float[] Probabilities
	{
		get
		{
			return this.probabilities;
		}
		set
		{
			this.probabilities = value;
		}
	}
	
	public override GameObject Spawn()
	{
		GameObject prefabToSpawn = GetRandomLevelComponent();
		if (prefabToSpawn != null)
		{
			this.spawnedPrefabs.Add(prefabToSpawn);
			
			// History is oldest-first; with roundStep 2 the last two spawned prefabs can't be
			// picked next.
			if (spawnedPrefabs.Count > roundStep)
			{
				this.spawnedPrefabs.RemoveAt(0);
			}
			
			GameObject go = ObjectPoolHelper.Clone(prefabToSpawn, true);
			// Parented to the marker's parent, not the marker, so the spawn sits beside it at the
			// same local position.
			go.transform.parent = this.CachedTransform.parent;
			
			go.transform.localPosition = this.CachedTransform.localPosition;
			go.transform.localRotation = Quaternion.identity;
			var levelComponent = go.GetComponent<LevelComponent>();
			if (levelComponent != null)
			{
				levelComponent.UpdateView();
			}
			
			return go;
		}
		return null;
	}

	public override Bounds Bounds()
	{
		if (this.LevelComponents == null || this.LevelComponents.Length == 0)
		{
			// An empty Bounds when there is nothing to measure; otherwise only the first prefab is
			// measured.
			return new Bounds();
		}
		return BoundsDataManager.MeshRenderBounds(this.LevelComponents[0]);
	}
	
	protected virtual GameObject GetRandomLevelComponent()
	{
		// Availability flags are reused between calls and only reallocated when the prefab count
		// changes.
		if (availibleIndexSet == null || availibleIndexSet.Length != LevelComponents.Length)
		{
			availibleIndexSet = new bool[LevelComponents.Length];
		}

		float totalWeight = 0;
		for (int i = 0; i < LevelComponents.Length; i++)
		{
			var levelUnlockPrefab = LevelComponents[i];
			if (!spawnedPrefabs.Contains(levelUnlockPrefab) && SingletonMonoBehaviour<LockedLevelContentManager>.Instance.IsGameObjectCanBeSpawned(levelUnlockPrefab))
			{
				availibleIndexSet[i] = true;
				totalWeight += probabilities[i];
			}
			else
			{
				availibleIndexSet[i] = false;
			}
		}

		// Example: weights 1 and 3, both available, give a total of 4; a draw of 2.5 passes index
		// 0 at cumulative 1 and picks index 1 at 4. With nothing available the total is 0 and no
		// index matches, so null comes back and Spawn does nothing.
		float weight = UnityEngine.Random.Range(0, totalWeight);
		
		float weight2 = 0;
		for (int i = 0; i < probabilities.Length; i++)
		{
			if (availibleIndexSet[i])
			{
				weight2 += probabilities[i];
				if (weight2 >= weight)
				{
					return LevelComponents[i];
				}
			}
		}
		
		return null;
	}

	protected override void OnDrawGizmos()
	{
		Gizmos.DrawSphere(CachedTransform.position + new Vector3(0, 1, 0), GIZMO_SPHERE_RANGE);
	}
}
