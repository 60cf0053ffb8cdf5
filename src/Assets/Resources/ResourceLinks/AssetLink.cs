using System.IO;
using UnityEngine;

[System.Serializable]
public class AssetLink : Asset
{
    private const string RESOURCES_FOLDER = "Resources/";
    private const string STREAMING_ASSETS_FOLDER = "StreamingAssets/";

    public string name;
    public string assetGUID;
    public string resourcePath;

    [System.NonSerialized]
    private Object loadedAsset;
    [System.NonSerialized]
    private ResourceRequest request;

    public AssetLink()
    {
    }

    public AssetLink(Object asset)
    {
        if (asset != null)
        {
            SetAsset(asset);
        }
    }

    public string FullPath
    {
        get { return resourcePath; }
    }

    public string ResourcePath
    {
        get
        {
            string path = PathAfter(RESOURCES_FOLDER);
            return string.IsNullOrEmpty(path) ? path : Path.ChangeExtension(path, null);
        }
    }

    public string StreamingAssetPath
    {
        get { return PathAfter(STREAMING_ASSETS_FOLDER); }
    }

    public virtual System.Type type
    {
        get { return typeof(Object); }
    }

    public virtual bool isLoaded
    {
        get
        {
            if (request != null && request.isDone)
            {
                loadedAsset = request.asset;
                request = null;
            }
            return loadedAsset != null;
        }
    }

    public virtual Object asset
    {
        get
        {
            if (!isLoaded)
            {
                Load();
            }
            return loadedAsset;
        }
    }

    protected virtual void SetAsset(Object obj)
    {
        loadedAsset = obj;
        name = obj != null ? obj.name : null;
    }

    public virtual Object Load()
    {
        request = null;
        loadedAsset = Resources.Load(ResourcePath, type);
        return loadedAsset;
    }

    public virtual void LoadAsync()
    {
        request = Resources.LoadAsync(ResourcePath, type);
    }

    public virtual void Unload()
    {
        request = null;
        loadedAsset = null;
    }

    public virtual Object GetInstance()
    {
        Object original = asset;
        return original != null ? Object.Instantiate(original) : null;
    }

    private string PathAfter(string folder)
    {
        if (string.IsNullOrEmpty(resourcePath))
        {
            return resourcePath;
        }
        int index = resourcePath.LastIndexOf(folder);
        return index >= 0 ? resourcePath.Substring(index + folder.Length) : resourcePath;
    }
}
