using System.Collections.Generic;
using UnityEngine;

public class PoolManager : SingletonMonoBehaviour<PoolManager>
{
    public Dictionary<string, ObjectPool> poolMap = new Dictionary<string, ObjectPool>();

    public Transform PoolObjectsRoot
    {
        get { return transform; }
    }

    protected override void Awake()
    {
        base.Awake();
        foreach (ObjectPool pool in GetComponentsInChildren<ObjectPool>(true))
        {
            if (pool.prefab != null)
            {
                poolMap[pool.prefab.name] = pool;
            }
        }
    }

    public ObjectPool PoolForObject(GameObject prefab)
    {
        ObjectPool pool;
        if (!poolMap.TryGetValue(prefab.name, out pool) || pool == null)
        {
            pool = new GameObject(prefab.name + "Pool").AddComponent<ObjectPool>();
            pool.transform.parent = transform;
            pool.prefab = prefab;
            poolMap[prefab.name] = pool;
        }
        return pool;
    }

    public ObjectPool FindPool(AssetLink link)
    {
        ObjectPool pool;
        poolMap.TryGetValue(link.name, out pool);
        return pool;
    }

    public void RemoveObjectPool(ObjectPool pool)
    {
        ObjectPool registered;
        if (poolMap.TryGetValue(pool.prefab.name, out registered) && registered == pool)
        {
            poolMap.Remove(pool.prefab.name);
        }
    }
}
