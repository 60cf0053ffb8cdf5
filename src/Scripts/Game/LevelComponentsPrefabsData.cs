/*
 * Keeps a map from component type to LevelComponent, built lazily from inspector defaults, and can
 * swap in resource-loaded copies. CreatePrefabsForCurrentLocation instantiates each linked asset,
 * trims its locations to those the current decor block offers, replaces the map entry and
 * registers the copy with a pool. ClearResourcePrefabs undoes this and drops the map, so the map
 * is rebuilt from the defaults. A poolCreated flag lets each of the two calls run only once until
 * the other one has run.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelComponentsPrefabsData : ScriptableObject
{
    [SerializeField]
    private List<LevelComponent> defaultLevelComponents;

    [ResourceLink]
    [SerializeField]
    private List<AssetLink> resourceLevelComponents;

    private Dictionary<LevelComponentType, LevelComponent> componentsMap;
    private List<ObjectPool> handledPools = new List<ObjectPool>();
    private bool poolCreated;

    /// <summary>
    /// Deprecated, use <see cref="GetLevelComponentByType"/> instead.
    /// </summary>
    public LevelComponent GetLevelComponentByName(string name)
    {
        Debug.LogWarning("Deprecated : GetLevelComponentByName : " + name);
        // Matches when the requested name contains the component's name, so "BarSmall(Clone)"
        // finds a component named BarSmall. The first such component in list order wins, even if a
        // longer name would fit better.
        return this.defaultLevelComponents.Find(f => name.Contains(f.name));
    }

    public LevelComponent GetLevelComponentByType(LevelComponentType componentType)
    {
        LevelComponent levelComponent;
        // On a miss the error is logged and the out value, null, is returned.
        if (!this.ComponentsMap.TryGetValue(componentType, out levelComponent))
        {
            Debug.LogError("missing component : " + componentType);
        }

        return levelComponent;
    }

    public Dictionary<LevelComponentType, LevelComponent> ComponentsMap
    {
        get
        {
            if (this.componentsMap == null)
            {
                this.componentsMap = new Dictionary<LevelComponentType, LevelComponent>();
                foreach (LevelComponent levelComponent in this.defaultLevelComponents)
                {
                    // On duplicate types, the first component in list order is kept and later ones
                    // are only reported.
                    if (this.componentsMap.ContainsKey(levelComponent.ComponentType))
                    {
                        Debug.LogError("duplicate : " + levelComponent.gameObject.name + "  :  " + this.componentsMap[levelComponent.ComponentType].gameObject);
                    }
                    else
                    {
                        this.componentsMap.Add(levelComponent.ComponentType, levelComponent);
                    }
                }
            }

            return this.componentsMap;
        }
    }

    public void CreatePrefabsForCurrentLocation()
    {
        if (!this.poolCreated)
        {
            this.poolCreated = true;
            Debug.Log("CreatePrefabsForCurrentLocation");
            this.handledPools.Clear();

            List<DecorLocationType> locations = SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner.DecorChunksBlock.LocationsData.GetAvailibleLocations();

            foreach (var link in this.resourceLevelComponents)
            {
                GameObject resGameObject = link.asset as GameObject;
                GameObject prefabGameObject = Object.Instantiate(resGameObject);
                // Instantiate appends "(Clone)" to the name; restoring it makes the copy carry the
                // asset's own name.
                prefabGameObject.name = resGameObject.name;

                LevelComponent levelComponent = prefabGameObject.GetComponent<LevelComponent>();

                LevelComponent existLevelComponent;
                // An existing entry for the same type is removed and its GameObject destroyed
                // before the loaded copy takes its place.
                if (this.ComponentsMap.TryGetValue(levelComponent.ComponentType, out existLevelComponent))
                {
                    this.ComponentsMap.Remove(levelComponent.ComponentType);
                    Object.Destroy(existLevelComponent.gameObject);
                }

                this.ComponentsMap.Add(levelComponent.ComponentType, levelComponent);

                LevelComponentLocationView locationView = levelComponent.GetComponentInChildren<LevelComponentLocationView>();
                locationView.CutLocations(locations);

                // The copy is deactivated so it serves only as a pool template and does not act in
                // the scene itself.
                prefabGameObject.SetActive(false);

                ObjectPool pool = PoolManager.Instance.PoolForObject(prefabGameObject);
                pool.transform.localPosition = Vector3.zero;
                pool.preInstantiateCount = 5;

                this.handledPools.Add(pool);
            }

            Resources.UnloadUnusedAssets();
        }
    }

    public void ClearResourcePrefabs()
    {
        if (this.poolCreated)
        {
            this.poolCreated = false;
            Debug.Log("ClearResourcePrefabs");
            for (int i = 0; i < this.handledPools.Count; i++)
            {
                ObjectPool pool = this.handledPools[i];
                // Unity's null checks skip pools or prefabs that have already been destroyed
                // elsewhere.
                if (pool &&  pool.prefab)
                {
                    LevelComponent levelComponent = pool.prefab.GetComponent<LevelComponent>();
                    this.ComponentsMap.Remove(levelComponent.ComponentType);

                    PoolManager.Instance.RemoveObjectPool(pool);
                    Destroy(pool.prefab);
                    Destroy(pool.gameObject);
                }
            }

            this.handledPools.Clear();
            // Nulling the map makes the next access rebuild it from defaultLevelComponents.
            this.componentsMap = null;
            Resources.UnloadUnusedAssets();
        }
    }
}
