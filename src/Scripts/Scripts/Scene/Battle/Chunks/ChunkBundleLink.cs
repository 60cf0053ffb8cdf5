/*
 * An AssetLink to a Chunk prefab held in an asset bundle under "decoration/", named after the part
 * of the link name before the first underscore. Loading, whether synchronous or asynchronous,
 * fetches the GameObject at FullPath from that bundle and keeps its Chunk. Size and height
 * correction are stored on the link so they are known without loading.
 */
using UnityEngine;
using System;

[Serializable]
public class ChunkBundleLink : AssetLink
{
	[SerializeField]
	long customMask;
	[SerializeField]
	float chunkSize;
	[SerializeField]
	float heightCorrection;

	Chunk _asset;

	bool loaded;
	string bundleName;

	public float ChunkSize{ get { return chunkSize; } } 
	public float HeightCorrection{ get { return heightCorrection; } }
	public long CustomMask {
		get  { return customMask; }
		set  { customMask = value; }
	}

	public ChunkBundleLink(UnityEngine.Object asset) : base(asset)
	{
	}

	public override UnityEngine.Object asset 
	{
		get 
		{
			if (!isLoaded) 
			{
				this.Load();
			}
			return _asset;
		}
	}

	public override bool isLoaded 
	{
		get 
		{
			return loaded;
		}
	}

	public override Type type 
	{
		get 
		{
			return typeof(Chunk);
		}
	}

	/// <summary>
	/// Copies size and height correction from a Chunk; ChunkSize here is the chunk's scaled size.
	/// </summary>
	protected override void SetAsset(UnityEngine.Object obj) 
	{
		base.SetAsset(obj);
		Chunk chunk = obj as Chunk;
		if (chunk != null)
		{
			this.chunkSize = chunk.ChunkSize;
			this.heightCorrection = chunk.HeightCorrection;
		}
	}

	public override UnityEngine.Object Load()
	{
		// A name such as "forest_01" maps to "decoration/forest". With no underscore, or one at
		// the start, nothing is loaded and the current _asset, possibly null, is returned.
		int fileNameEndIndex = name.IndexOf("_");
		if (fileNameEndIndex > 0)
		{
			bundleName = "decoration/" + name.Substring(0, fileNameEndIndex);
			AssetBundle bundle = AssetBundleManager.Instance.LoadAssetBundle(bundleName);
			OnLoad(bundle);
		}
		return this._asset;
	}

	public override void LoadAsync()
	{
		int fileNameEndIndex = name.IndexOf("_");
		if (fileNameEndIndex > 0)
		{
			bundleName = "decoration/" + name.Substring(0, fileNameEndIndex);
			// isLoaded stays false until the bundle callback runs OnLoad.
			AssetBundleManager.Instance.LoadAssetBundleAsync(bundleName, OnLoad);
		}
	}

	private void OnLoad(AssetBundle bundle)
	{
		GameObject go = bundle.LoadAsset<GameObject>(FullPath);
		_asset = go.GetComponent<Chunk>();	
		loaded = true;
	}

	/// <summary>
	/// Only drops the reference and the loaded flag; the bundle itself is not unloaded here.
	/// </summary>
	public override void Unload()
	{
		_asset = null;
		loaded = false;
	}

	public override UnityEngine.Object GetInstance()
	{
		if (_asset == null)
		{
			CustomDebug.LogError("missing asset : " + name);
		}
		GameObject instance = (GameObject)UnityEngine.Object.Instantiate(_asset.gameObject);
		// Copying the prefab name drops the "(Clone)" suffix Unity adds on instantiation.
		instance.name = _asset.gameObject.name;
		Chunk chunk = instance.GetComponent<Chunk>();
		return chunk;
	}

	public override Asset Copy()
	{
		// The copy starts unloaded: _asset and the loaded flag are not carried over.
		return new ChunkBundleLink(null)
		{
			name = this.name,
			assetGUID = this.assetGUID,
			resourcePath = this.resourcePath,
			customMask = this.customMask,
			chunkSize = this.chunkSize,
			heightCorrection = this.heightCorrection
		};
	}
}
