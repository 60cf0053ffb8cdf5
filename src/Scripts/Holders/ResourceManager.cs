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
        if (loadedResources.TryGetValue(resourceName, out resource))
        {
            onLoaded(resource);
        }
        else if (async)
        {
            StartCoroutine(LoadAsync(resourceName, path, onLoaded));
        }
        else
        {
            Loaded(resourceName, Resources.Load(path), onLoaded);
        }
    }

    public void UnloadResource(string resourceName)
    {
        loadedResources.Remove(resourceName);
    }

    private IEnumerator LoadAsync(string resourceName, string path, Action<UnityEngine.Object> onLoaded)
    {
        ResourceRequest request = Resources.LoadAsync(path);
        yield return request;
        Loaded(resourceName, request.asset, onLoaded);
    }

    private void Loaded(string resourceName, UnityEngine.Object resource, Action<UnityEngine.Object> onLoaded)
    {
        if (resource != null)
        {
            loadedResources[resourceName] = resource;
        }
        onLoaded(resource);
    }
}
