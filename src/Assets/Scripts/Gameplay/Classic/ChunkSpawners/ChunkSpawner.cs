/*
 * Spawns level chunks end to end along the z axis and tracks the live ones in spawnedChunks,
 * oldest first. Each GameManager.OnPlaceNewChunks signal can do one step while the game is running
 * and spawning is on. PlaceChunkIfNeeded either queues the next asset for mainChunkType or, on a
 * later signal, takes the queued asset and places it after the last spawned chunk. It keeps doing
 * this until that chunk ends beyond distance. Assets come from the ChunksBlock registered for a
 * type, and in pool mode instances are taken from the object pool when one is found. Update
 * recycles chunks once the actor has passed their end by a margin, and CurrentChunk follows the
 * first chunk in the list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ChunkSpawner : MonoBehaviour
{
    #region MEMBERS
    /// <summary>
    /// Sets the length of the default chunksBlocks array.
    /// </summary>
    private const int PRELOAD_CHUNK_COUNT = 1;
    /// <summary>
    /// Bounds for each computed chunk scale in PlaceChunk; both the raw speed scale and the
    /// multiplied scale are clamped to this range.
    /// </summary>
    private const float CHUNK_SCALE_MIN = 1f;
    private const float CHUNK_SCALE_MAX = 2f; 
    
    [SerializeField]
    private float distance = 20f;
    [SerializeField]
	private bool isSpawning;
	[SerializeField]
    private bool isPoolChunk;
    [SerializeField]
    private bool scaleChunks;
    [SerializeField]
    private bool loadChunksSynchroniously;
    [HideInInspector]
    public string mainChunkType;
    [SerializeField]
    protected ChunksBlock[] chunksBlocks = new ChunksBlock[PRELOAD_CHUNK_COUNT];
    /// <summary>
    /// Built from chunksBlocks in Awake; every lookup by type goes through it.
    /// </summary>
    private Dictionary<string, ChunksBlock> chunksDictionary = new Dictionary<string, ChunksBlock>();
    
    /// <summary>
    /// PlaceChunkIfNeeded only enqueues when this is empty, so automatic spawning keeps one link in
    /// it at a time.
    /// </summary>
    private AssetQueue queue = new AssetQueue();

    /// <summary>
    /// Most recently placed chunk; the next chunk is placed at its end.
    /// </summary>
    public Chunk lastSpawnChunk;
    public Chunk currentChunk;
    protected List<Chunk> spawnedChunks = new List<Chunk>(5);

    private Vector3 duplicatesOffset;
    #endregion
    #region Events
    /// <summary>
    /// Raised after each chunk is placed and added to the list.
    /// </summary>
    public event Action<Chunk> OnChunkSpawned;
    /// <summary>
    /// Raised only when CurrentChunk changes to a different non-null chunk.
    /// </summary>
    public event Action OnCurrentChunkChanged;
    #endregion

    public Vector3 DuplicatesOffset
    {
        set { duplicatesOffset = value; }
        get { return duplicatesOffset; }
    }

    #region PROPERTIES

    public List<Chunk> SpawnedChunks
	{
		get
		{
			return this.spawnedChunks;
		}
	}

    public Vector3 EndPositionLastSpawnChunk
    {
        get
        {
            if (this.lastSpawnChunk != null)
            {
                // Adds the height correction so the next chunk continues at the raised level; for
                // example an end of (0, 0, 40) with correction 2 gives (0, 2, 40). With no chunk
                // placed yet, placement starts at the origin.
                return this.lastSpawnChunk.EndPosition + Vector3.up * this.lastSpawnChunk.HeightCorrection;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    public Chunk CurrentChunk
    {
        get { return this.currentChunk; }
        private set
        {
            Chunk previousChunk = this.currentChunk;
            this.currentChunk = value;
            if (this.currentChunk != previousChunk && this.currentChunk != null)
            {
                // The voiceover plays only when the new current chunk spans z = 0, starting behind
                // that point and ending ahead of it.
                if (this.currentChunk.ShouldPlayCollectCoinsVoiceover && 0.0f < this.currentChunk.EndPosition.z && 0.0f > this.currentChunk.StartPosition.z)
                {
                    VoiceoverManager.Instance.Play("collect-coins", false);
                }
                if (this.OnCurrentChunkChanged != null)
                {
                    this.OnCurrentChunkChanged();
                }
            }
        }
    }

    public virtual bool IsSpawning
    {
		get { return this.isSpawning; }
		set { this.isSpawning = value; }
    }

    #endregion

    #region MonoBehaviour
    protected virtual void Awake()
    {
        // The dictionary has to exist before any spawning call looks up a type.
        this.InitializeChunksDictionary();

        // Removing before adding keeps a single subscription to the static event if Awake runs
        // again for this instance.
        Chunk.OnRemoveChunk -= this.ChunkRemoved;
        Chunk.OnRemoveChunk += this.ChunkRemoved;
    }

    protected virtual void OnEnable()
    {
        // Spawning is driven by the game manager's signal only while this component is enabled.
        GameManager.OnPlaceNewChunks += this.PlaceChunkIfNeeded;
    }

    protected virtual void OnDisable()
    {
        GameManager.OnPlaceNewChunks -= this.PlaceChunkIfNeeded;
    }

    protected virtual void Update()
    {
        this.ReturnChunk();
    }
    #endregion

    #region METHODS

    protected void ReturnChunk()
    {
        if (this.spawnedChunks.Count == 0) return;

        // Iterate throw the chunks array, search for near passed chunks and send it to the pool.
        
        for (int i = this.spawnedChunks.Count - 1; i >= 0; i--)
        {
            // Walks backwards because DestroyChunk removes the entry in pool mode. While the
            // tutorial is active, a fixed 150-unit margin replaces the chunk's own.
            float distanceToPutInPool = SingletonMonoBehaviour<TutorialManager>.Instance.IsActive ? 150f : this.spawnedChunks[i].DistanceToPutInPool;
            // A chunk is recycled once the actor's z exceeds its end by more than the margin; for
            // example a chunk ending at 100 with margin 30 goes once the actor passes 130.
            if (this.spawnedChunks[i].EndPosition.z + distanceToPutInPool < Actor.Instance.CachedTransform.position.z)
            {
                this.DestroyChunk(this.spawnedChunks[i]);
            }
        }
    }

	public void InsertChunk(int index, Chunk chunk)
	{
		// The inserted chunk becomes current even when it is not first in the list, until the next
		// placement or removal resets CurrentChunk to the first chunk.
		this.spawnedChunks.Insert(index, chunk);
		this.CurrentChunk = chunk;
    }

    public void ExcludeFromSpawner(Chunk chunk)
    {
        // Only drops the chunk from the list in plain mode; in pool mode ChunkRemoved leaves the
        // list unchanged.
        this.ChunkRemoved(chunk);
    }

    public Chunk GetChunkAfterChunk(Chunk chunk)
    {
        for (int i = 0; i < this.spawnedChunks.Count; i++)
        {
            // Returns null when the chunk is absent or is the last one.
            if (this.spawnedChunks[i] == chunk && i + 1 < this.spawnedChunks.Count)
            {
                return this.spawnedChunks[i + 1];
            }
        }
        return null;
    }

    public Chunk GetChunkBeforeChunk(Chunk chunk)
    {
        // Starts at 1, so the first chunk, an absent chunk and an empty list all give null.
        for (int i = 1; i < this.spawnedChunks.Count; i++)
        {
            if (this.spawnedChunks[i] == chunk)
            {
                return this.spawnedChunks[i - 1];
            }
        }
        return null;
    }

    public Chunk GetChunkAfterCurrent()
    {
        // Falls back to the current chunk when nothing follows it.
        Chunk chunk = this.GetChunkAfterChunk(this.CurrentChunk);
        if (chunk != null)
        {
            return chunk;
        }
        else
        {
            return this.CurrentChunk;
        }
    }

	public void Reset()
	{
    }

    public void RemoveAllChunks()
    {
        // Goes backwards because in pool mode DestroyChunk removes each entry as it goes; the
        // Clear below empties the list in plain mode, where entries are left in place.
        for (int i = this.spawnedChunks.Count - 1; i >= 0; i--)
        {
            Chunk chunk = this.spawnedChunks[i];
            this.DestroyChunk(chunk);
        }
        this.spawnedChunks.Clear();
        // Dropping queued links and lastSpawnChunk makes the next placement start at the origin.
        this.queue.Clear();
        this.lastSpawnChunk = null;
    }

    public void RemoveAllChunks_bak()
    {
        for (int i = 0; i < this.spawnedChunks.Count; i++)
        {
            Chunk chunk = this.spawnedChunks[i];
            this.DestroyChunk(chunk);
        }
        this.spawnedChunks.Clear();
        this.queue.Clear();
        this.lastSpawnChunk = null;
    }

    public void MoveChunksPositions(Vector3 offset)
    {
        float oldYPos;
        Vector3 position;
        if (this.spawnedChunks.Count > 0)
        {
            // Chunks are relaid end to end, starting from the first chunk's start plus the offset.
            position = this.spawnedChunks[0].StartPosition + offset;
        }
        else
        {
            position = Vector3.zero;
        }
        
        // Reused for each chunk to collect its distinct batched instances.
        HashSet<tmBatchedInstance> batchInstances = new HashSet<tmBatchedInstance>();
        
        foreach (Chunk chunk in this.spawnedChunks)
        {
            // Kept to work out how far this chunk moved vertically.
            oldYPos = chunk.CachedTransform.position.y;
            
            // Centres the chunk half its size ahead of the running position, so its start lands
            // there; the next chunk then starts at this one's end plus its height correction.
            chunk.CachedTransform.position = position + Vector3.forward * chunk.ChunkSize * 0.5f;
            position = chunk.EndPosition + Vector3.up * chunk.HeightCorrection;
            
            batchInstances.Clear();
            tmBatchObject[] childObjects = chunk.GetComponentsInChildren<tmBatchObject>();
            
            foreach (tmBatchObject child in childObjects)
            {
                // Several batch objects can share one instance; the set makes each instance move
                // once per chunk.
                if (child.BatchInstance != null && !batchInstances.Contains(child.BatchInstance))
                {
                    batchInstances.Add(child.BatchInstance);
                }
            }
            
            foreach (tmBatchedInstance batchInstance in batchInstances)
            {
                // Only the chunk's vertical change is applied to each batched instance.
                batchInstance.CachedTransform.position += Vector3.up * (chunk.CachedTransform.position.y - oldYPos);
            }
        }
    }


    protected AssetLink NextChunk(string type)
    {
        // Gives null when no block is registered for the type; otherwise the block picks the
        // concrete asset.
        AssetLink link = this.chunksDictionary.ContainsKey(type) ? this.chunksDictionary[type].GetChunk() : null;

        return link;
    }

    public virtual void EnqueueChunk(string type)
    {
        AssetLink link = this.NextChunk(type);
        if (link != null)
        {
            // Instatiate chunk from AssetLink
            if (this.loadChunksSynchroniously)
            {
                // Loads the object returned by Copy rather than the link the block returned.
                link = link.Copy() as AssetLink;
                link.Load();
            }
            else
            {
                // The async load runs on the block's link itself; DequeueChunk only takes it once
                // the queue reports ready.
                link.LoadAsync();
            }
            this.queue.Enqueue(link);
        }
        else
        {
            // An unknown type is only logged; nothing is queued, so the next signal tries again.
            CustomDebug.LogError(type);
        }
    }

    public virtual void EnqueueChunkPool(string type)
    {
        AssetLink link = this.NextChunk(type);
        if (link != null)
        {
            // Marks the queue as holding a pool entry; DequeuePoolChunk clears the mark again.
            this.queue.IsChunkPool = true;
            // No load is started here; when dequeued, the instance comes from the pool or from a
            // synchronous load.
            this.queue.Enqueue(link);
        }
        else
        {
            Debug.LogError(type);
        }
    }

    public void PlaceChunk(Vector3 pos)
    {
        this.PlaceChunk(pos, this.mainChunkType);
    }

    public void PlaceChunk(Vector3 pos, string chunkType)
    {
        AssetLink link = this.NextChunk(chunkType);
        this.PlaceChunk(link, pos);
    }

    public GameObject PlaceChunk(AssetLink asset, Vector3 pos)
    {
        GameObject go = null;

        if (asset != null)
        {
            // Search in the pull by AssetLink for Chunk
            ObjectPool pool = PoolManager.Instance.FindPool(asset);

            Chunk chunk = null;
            if (pool != null)
            {
                // PreAction reparents the pooled object to this spawner before it is handed back.
                GameObject obj = ObjectPoolHelper.GetGammeObjectFromPool(asset, this.PreAction);

                chunk = obj != null ? obj.GetComponent<Chunk>() : null;
            }

            // Chunk load
            if (chunk == null)
            {
                // Fallback when there is no pool or the pool gave no chunk: load the asset, create
                // an instance and unload the asset again.
                asset.Load();
                chunk = asset.GetInstance() as Chunk;
                asset.Unload();
            }

            go = chunk.gameObject;
            // The chunk is already an instance, so it is placed without cloning.
            this.PlaceChunk(pos, chunk, false);
        }
        return go;
    }

    public void PlaceChunk(Chunk chunk)
    {
        // Clones the given prefab and appends it after the last spawned chunk.
        this.PlaceChunk(this.EndPositionLastSpawnChunk, chunk, true);
    }

    public void PlaceChunk(AssetLink link)
    {
        this.PlaceChunk(link, this.EndPositionLastSpawnChunk);
    }

    public void PlaceChunk(Vector3 initialPosition, Chunk nextChunkPrefab, bool isPrefab)
    {
        // With isPrefab the source is cloned through the pool helper; otherwise the given instance
        // itself is placed.
        Chunk chunk = isPrefab
            ? ObjectPoolHelper.Clone(nextChunkPrefab.gameObject).GetComponent<Chunk>()
            : nextChunkPrefab;
        PoolableObjectInfo chunkInfo = chunk.GetComponent<PoolableObjectInfo>();
        // Decor chunks are not popped; every other chunk is, including one without pool info.
        if (chunkInfo == null || !chunkInfo.isDecorChunk)
        {
            chunk.Pop();
        }
        // Rotation comes from the source, which matters when a clone was made.
        chunk.CachedTransform.rotation = nextChunkPrefab.CachedTransform.rotation;

        if (this.scaleChunks)
        {
            float speedScale = SingletonMonoBehaviour<Actor>.Instance.SpeedController.SpeedScale;
            // The unmultiplied scale is the speed scale clamped to the range 1 to 2.
            chunk.chunkScaleNonmultiplied = Mathf.Clamp(speedScale, CHUNK_SCALE_MIN, CHUNK_SCALE_MAX);
            
            // Needs a block registered under mainChunkType and a ChunkScaleBySkill on this object.
            float defaultScale = this.chunksDictionary[this.mainChunkType].ChunkScale(nextChunkPrefab);
            // A chunk with its own multiplier ignores both the block scale and the skill
            // reduction.
            float localMultiplier = chunk.UseOwnScaleMultiplier ? chunk.ScaleMultiplier : defaultScale - this.GetComponent<ChunkScaleBySkill>().skillChunkScaleReduction;
            
            // Example: speed scale 1.5, block scale 1.2 and reduction 0.1 give 1.5 × 1.1 = 1.65;
            // at speed scale 2 the product 2.2 is clamped to 2.
            chunk.ChunkScale = Mathf.Clamp(speedScale * localMultiplier, CHUNK_SCALE_MIN, CHUNK_SCALE_MAX);

            chunk.description = "Chunk Scale : " + chunk.chunkScaleNonmultiplied.ToString("f3") + "\n" + "Multiplied Chunk Scale : " + chunk.ChunkScale.ToString("f3");
        }
        
        chunk.CachedTransform.parent = this.transform;
        // Centring the chunk half its size ahead puts its start at initialPosition.
        chunk.CachedTransform.position = initialPosition + Vector3.forward * 0.5f * chunk.ChunkSize;

        this.spawnedChunks.Add(chunk);
        this.FireOnChunkSpawned(chunk);
        this.lastSpawnChunk = chunk;
        // CurrentChunk is reset to the first chunk in the list, so appending does not move it
        // forward.
        if (this.spawnedChunks.Count > 0)
        {
            this.CurrentChunk = this.spawnedChunks[0];
        }
    }

    public void SetDecorChunk(GameObject obj)
	{
		if (this.isPoolChunk)
		{
		}
	}

    public string GetCurrentChunkName()
    {
        // Looks up the chunk that spans z = 0.
        return GetChunkNameAtDistance(0);
    }

    public Chunk GetChunkAtDistance(float distance)
    {
        Chunk result = null;
        foreach (Chunk chunk in this.spawnedChunks)
        {
            // Bounds are strict, so a distance exactly on a chunk's start or end does not match
            // that chunk; the first match in list order wins.
            if (distance < chunk.EndPosition.z && distance > chunk.StartPosition.z)
            {
                result = chunk;
                break;
            }
        }
        return result;
    }

    public string GetChunkNameAtDistance(float distance)
    {
        Chunk chunk = this.GetChunkAtDistance(distance);
        return chunk != null ? chunk.name : string.Empty;
    }

    public ChunksBlock GetChunkBlock(string type)
    {
        if (this.chunksDictionary.ContainsKey(type))
        {
            return this.chunksDictionary[type];
        }
        else
        {
            return null;
        }
    }

    public List<string> GetChunksTypes()
    {
        // Starts from every key and removes the types whose block is hidden from debug.
        List<string> result = new List<string>(this.chunksDictionary.Keys);
        foreach (KeyValuePair<string, ChunksBlock> kvp in this.chunksDictionary)
        {
            if (!kvp.Value.CanBeShowedInDebug)
            {
                result.Remove(kvp.Key);
            }
        }
        return result;
    }
    #endregion
    #region PRIVATE METHODS
    private void DestroyChunk(Chunk chunk)
    {
        // Push runs before the object is recycled or destroyed.
        chunk.Push();
        if (chunk.IsCustomCreated)
        {
            // Custom-created chunks clear their prefab links and hand them back to the component
            // pool.
            ChunkPrefabLink[] links = chunk.GetComponentsInChildren<ChunkPrefabLink>();
            ComponentsPool pool = ComponentsPool.Instance;
            foreach (ChunkPrefabLink link in links)
            {
                link.Clear();
                pool.Push<ChunkPrefabLink>(link);
            }
        }

        if (this.isPoolChunk)
        {
            // Pool mode removes the list entry here, since ChunkRemoved ignores chunks in this
            // mode.
            this.spawnedChunks.Remove(chunk);
            ObjectPoolHelper.ReturnToPool(chunk.gameObject);
        }
        else
        {
            // In plain mode the entry stays in spawnedChunks here; ChunkRemoved is the method that
            // removes it.
            Destroy(chunk.gameObject);
        }
    }

    private void PlaceChunkIfNeeded()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning && (this.isSpawning))
        {
            // Each signal does one step: it queues a link when the queue is empty, otherwise it
            // places the queued one, so each chunk takes at least two signals.
            if (this.EndPositionLastSpawnChunk.z < this.distance)
            {
                if (this.queue.IsEmpty)
                {
                    if (this.isPoolChunk)
                    {
                        this.EnqueueChunkPool(this.mainChunkType);
                    }
                    else
                    {
                        this.EnqueueChunk(this.mainChunkType);
                    }
                }
                else if (this.isPoolChunk)
                {
                    this.DequeuePoolChunk();
                }
                else
                {
                    this.DequeueChunk();
                }
            }
        }
    }

    protected virtual void DequeuePoolChunk()
	{
		AssetLink asset = this.queue.Dequeue();
		if (asset != null)
		{
			ObjectPool pool = PoolManager.Instance.FindPool(asset);

			Chunk chunk = null;
			if (pool != null)
			{
                GameObject gameObject = ObjectPoolHelper.GetGammeObjectFromPool(asset, this.PreAction);

                if (gameObject != null)
                {
                    chunk = gameObject.GetComponent<Chunk>();
                }
                else
                {
                    Debug.LogError("PlaceChunk asset is null:" + asset.name);
                }
            }

			if (chunk == null)
			{
				// Covers both a missing pool and one that gave nothing: the asset is loaded and
				// instantiated directly.
				this.queue.IsChunkPool = false;
				// Pool is busy
				asset.Load();
				chunk = asset.GetInstance() as Chunk;
				asset.Unload();
			}
			
			// Any chunk obtained clears the pool mark and is appended after the last spawned
			// chunk.
			if (chunk != null)
			{
				this.queue.IsChunkPool = false;

				this.PlaceChunk(
					this.EndPositionLastSpawnChunk,
					chunk,
					false);
			}
		}
		else
		{
			Debug.LogError("DequeuePoolChunk asset null~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
		}

	}
	
    protected virtual void DequeueChunk()
    {
        // Leaves the link queued until its load is done, so later signals retry.
        if (this.queue.IsReady)
        {
            AssetLink asset = this.queue.Dequeue();
            // The instance is created before the asset is unloaded.
            Chunk chunk = asset.GetInstance() as Chunk;
            asset.Unload();
            
            if (chunk != null)
            {
                this.PlaceChunk(this.EndPositionLastSpawnChunk, chunk, false);
            }
        }
    }

    protected virtual void PreAction(GameObject g)
    {
        // Runs on pooled objects before they are handed back, so they start under this spawner at
        // its origin.
        g.transform.parent = this.transform;
        g.transform.localPosition = Vector3.zero;
	}

	private void ChunkRemoved(Chunk chunk)
	{
		// Only plain mode removes here; pool mode removes in DestroyChunk.
		if (!this.isPoolChunk)
		{
			this.spawnedChunks.Remove(chunk);
			// Current falls back to the first remaining chunk, or to null when the list is empty.
			this.CurrentChunk = this.spawnedChunks.Count > 0 ? this.spawnedChunks[0] : null;
		}
    }

    protected void InitializeChunksDictionary()
    {
        foreach (ChunksBlock chunkBlock in this.chunksBlocks)
        {
            // The first block listed for a type wins; later duplicates are ignored.
            if (!this.chunksDictionary.ContainsKey(chunkBlock.ChunkType))
            {
                this.chunksDictionary.Add(chunkBlock.ChunkType, chunkBlock);
            }
        }
    }

    private void FireOnChunkSpawned(Chunk spawnedChunk)
    {
        if (this.OnChunkSpawned != null)
        {
            this.OnChunkSpawned(spawnedChunk);
        }
    }
    #endregion
}
