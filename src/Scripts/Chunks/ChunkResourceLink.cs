/*
 * Points at a Chunk in Resources by path and loads it either synchronously through Load or
 * asynchronously through LoadAsync, with the isLoaded getter polling the pending request. It also
 * stores the size, height correction, custom mask and mission keys taken from the chunk, so these
 * can be read without loading it.
 */
using System.Collections.Generic;
using Serialization;

using UnityEngine;


[System.Serializable]
public class ChunkResourceLink: AssetLink
{
	// -----------------------------------------------------
	// Fields
	// -----------------------------------------------------

	[SerializeField] private long customMask = 0;
	[SerializeField] private float chunkSize = 0;
    [SerializeField] private float heightCorrection;
    [SerializeField] private List<MissionEventKey> attachedMissionKeys = new List<MissionEventKey>();

	private Chunk _asset;
	private bool  loaded = false;

	private ResourceRequest req;

	// -----------------------------------------------------
	// Properties
	// -----------------------------------------------------

	public ChunkResourceLink(Object asset): base(asset) {}
	public float ChunkSize{ get { return chunkSize; } }
    public float HeightCorrection { get { return heightCorrection; } }
    public long CustomMask {
		get
		{
			return customMask;
		}
		set 
		{
			customMask = value;
		}
    }
    /// <summary>
    /// Mission keys of objects attached to chunk
    /// </summary>
    public List<MissionEventKey> AttachedMissionKeys
    {
        get { return attachedMissionKeys; }
        set { attachedMissionKeys = value; }
    }

    /// <summary>
    /// Asset
    /// </summary>
    public override Object asset{
		get {
			// Reading asset on an unloaded link falls back to a blocking Load, even while an async
			// request is still pending.
			if ( !isLoaded )
				Load();

			return _asset; 
		} 
	}

	/// <summary>
	/// Loaded
	/// </summary>
	public override bool isLoaded
	{
		// Reading isLoaded has a side effect: each read may complete a pending async request.
		get 
		{
			// Loading
			CheckLoading();

			return loaded;
		}	
	}


	/// <summary>
	/// Chunk type
	/// </summary>
	public override System.Type type
	{
		get{
			return typeof(Chunk);
		}
	}

	// -----------------------------------------------------
	// Methods
	// -----------------------------------------------------

	protected override void SetAsset(Object obj)
	{
		base.SetAsset(obj);

		var chunk = obj as Chunk;
		if( chunk != null ) {
			chunkSize  = chunk.ChunkSize;
            heightCorrection = chunk.HeightCorrection;
		}
	}

	/// <summary>
	/// Loaded async and set loaded to true if load complete
	/// </summary>
	private void CheckLoading()
	{
		// Loading
		if ( !loaded ){
			// Loading through request
			if ( req != null && req.isDone){
				// A finished request whose asset is not a Chunk leaves _asset null, so loaded
				// stays false and the request is dropped.
				_asset = req.asset as Chunk;
				req = null;
			}
			
			// Loading is complete 
			if ( _asset != null ) 
				loaded = true;
		}
	}

	/// <summary>
	/// Load this instance.
	/// </summary>
	public override UnityEngine.Object Load()
	{
		_asset = Resources.Load(this.ResourcePath, type) as Chunk;
		// loaded becomes true even when Resources.Load finds nothing, so asset then returns null
		// until Unload resets the flag.
		loaded = true;
		req   = null; 

		return _asset;
	}

	public override void LoadAsync()
	{
		// With an empty path no request starts, and isLoaded stays false unless Load is called.
		if(!string.IsNullOrEmpty(this.ResourcePath)) {
			req = Resources.LoadAsync(this.ResourcePath, type);
			req.priority = 1;
		}
	}

	/// <summary>
	/// Unload this instance.
	/// </summary>
	public override void Unload()
	{
		req = null;
		_asset = null;
		loaded = false;
	}

	/// <summary>
	/// Gets the instance of prefab.
	/// </summary>
	/// <returns>The instance.</returns>
	public override UnityEngine.Object GetInstance()
	{
	    // Does not trigger loading; callers must load first or they get null.
	    if (_asset == null)
        {
            return null;
        }

		var instance = GameObject.Instantiate(_asset.gameObject) as GameObject;
		instance.name = _asset.gameObject.name;

		return instance.GetComponent<Chunk>();
	}

    public override Asset Copy()
    {
        // The copy shares the attachedMissionKeys list with this link and starts in the unloaded
        // state.
        return new ChunkResourceLink(null)
        {
            name = name,
            assetGUID = assetGUID,
            resourcePath = resourcePath,
            customMask = customMask,
            chunkSize = chunkSize,
            heightCorrection = heightCorrection,
            attachedMissionKeys = attachedMissionKeys
        };
    }
}
