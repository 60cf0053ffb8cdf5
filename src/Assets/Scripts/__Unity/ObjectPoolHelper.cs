using System;
using UnityEngine;

public static class ObjectPoolHelper
{
    public static GameObject Clone(GameObject prefab, bool poolable = false, Action<GameObject> preAction = null)
    {
        return Spawn(PoolManager.Instance.PoolForObject(prefab), poolable, preAction);
    }

    public static GameObject GetGammeObjectFromPool(AssetLink link, Action<GameObject> preAction)
    {
        ObjectPool pool = PoolManager.Instance.FindPool(link);
        return pool != null ? Spawn(pool, false, preAction) : null;
    }

    public static void ReturnToPool(GameObject go)
    {
        ObjectPool pool;
        if (PoolManager.Instance.poolMap.TryGetValue(go.name, out pool) && pool != null)
        {
            pool.Push(go);
        }
        else
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    private static GameObject Spawn(ObjectPool pool, bool poolable, Action<GameObject> preAction)
    {
        GameObject go = pool.Pop(preAction);
        if (poolable && go.GetComponent<PoolableObjectInfo>() == null)
        {
            go.AddComponent<PoolableObjectInfo>();
        }
        foreach (IPoolCallback callback in go.GetComponentsInChildren(typeof(IPoolCallback)))
        {
            callback.OnCreateFromPool();
        }
        return go;
    }
}
