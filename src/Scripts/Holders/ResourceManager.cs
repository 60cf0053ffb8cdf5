using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{
    private readonly Dictionary<string, UnityEngine.Object> loadedResources = new Dictionary<string, UnityEngine.Object>();

    public void LoadResourceForPath(string resourceName, Action<UnityEngine.Object> onLoaded, bool async, string folder)
    {
        string path = string.IsNullOrEmpty(folder) ? resourceName : folder + "/" + resourceName;
        UnityEngine.Object resource;
        if (loadedResources.TryGetValue(path, out resource))
        {
            onLoaded(resource);
        }
        else if (async)
        {
            StartCoroutine(LoadAsync(path, onLoaded));
        }
        else
        {
            Loaded(path, Resources.Load(path), onLoaded);
        }
    }

    public void UnloadResource(string resourceName)
    {
        foreach (string path in new List<string>(loadedResources.Keys))
        {
            if (path == resourceName || path.EndsWith("/" + resourceName))
            {
                loadedResources.Remove(path);
            }
        }
    }

    private IEnumerator LoadAsync(string path, Action<UnityEngine.Object> onLoaded)
    {
        ResourceRequest request = Resources.LoadAsync(path);
        yield return request;
        Loaded(path, request.asset, onLoaded);
    }

    private void Loaded(string path, UnityEngine.Object resource, Action<UnityEngine.Object> onLoaded)
    {
        if (resource != null)
        {
            loadedResources[path] = resource;
        }
        onLoaded(resource);
    }
}
