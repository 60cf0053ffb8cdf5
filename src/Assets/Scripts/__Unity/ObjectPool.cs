using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;
    public int preInstantiateCount;

    private readonly Stack<GameObject> freeObjects = new Stack<GameObject>();
    private readonly HashSet<GameObject> pooledObjects = new HashSet<GameObject>();

    private void Start()
    {
        for (int i = freeObjects.Count; i < preInstantiateCount; i++)
        {
            Park(CreateInstance());
        }
    }

    public GameObject Pop(Action<GameObject> preAction)
    {
        GameObject go = null;
        while (go == null && freeObjects.Count > 0)
        {
            go = freeObjects.Pop();
        }
        if (go == null)
        {
            go = CreateInstance();
        }
        else
        {
            pooledObjects.Remove(go);
        }
        go.transform.parent = null;
        if (preAction != null)
        {
            preAction(go);
        }
        go.SetActive(true);
        return go;
    }

    public void Push(GameObject go)
    {
        if (pooledObjects.Contains(go))
        {
            return;
        }
        foreach (IPoolCallback callback in go.GetComponentsInChildren(typeof(IPoolCallback)))
        {
            callback.OnReturnToPool();
        }
        Park(go);
    }

    private void Park(GameObject go)
    {
        go.SetActive(false);
        go.transform.parent = transform;
        pooledObjects.Add(go);
        freeObjects.Push(go);
    }

    private GameObject CreateInstance()
    {
        GameObject go = Instantiate(prefab);
        go.name = prefab.name;
        return go;
    }
}
