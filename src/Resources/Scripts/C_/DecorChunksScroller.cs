/*
 * Keeps a ring of decor chunks under this object and recycles them as they pass. Activate builds
 * the chunks from the spawner's chunk block and, when scrolling is enabled, marks the scroller
 * active. Update watches the front chunk's local z and flags it once it drops below a fixed
 * threshold, and LateUpdate then moves that chunk to the back of the ring. During the game-over
 * render the chunks also slide along world x. Deactivate destroys the chunks and resets the local
 * position, and the last non-final decor location is recorded while running and on each full hit,
 * because InitializeChunks builds nothing while that type is None.
 */
using UnityEngine;

public class DecorChunksScroller : MonoBehaviour
{
    #region Constants

    private const string FINAL_CHUNK_NAME = "Final_Chunk";

    #endregion


    #region Fields
    
    [SerializeField]
    private int amountOfChunks;

    [SerializeField]
    private float scrollSpeed;

    /// <summary>
    /// Index into chunks of the chunk currently at the front of the ring; ScrollFrontChunk advances
    /// it modulo chunks.Length.
    /// </summary>
    private int frontChunkIndex;

    private Chunk[] chunks;

    private Transform cachedTransform;

    private bool isActivated;

    /// <summary>
    /// Set in Update and consumed in LateUpdate, so the recycle runs after this frame's Update
    /// calls.
    /// </summary>
    private bool isFrontChunkShouldBeScrolled;

    /// <summary>
    /// Local z threshold fixed once in InitializeChunks at one chunk length behind chunk 0's start;
    /// each front chunk in turn is recycled when its local z falls below it.
    /// </summary>
    private float frontChunkEndPosition;

    /// <summary>
    /// Last decor location seen outside the final section; InitializeChunks builds nothing while it
    /// is None.
    /// </summary>
    private DecorLocationType lastDecorChunkType;

    private DecorFogSwitch decorFogSwitch;
    
    #endregion


    #region Properties

    DecorChunkSpawner DecorChunkSpawner
    {
        get
        {
            return SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner;
        }
    }

    /// <summary>
    /// Looks for the fog switch on the main chunk spawner first, then on the alternate one, and
    /// caches whichever is found; a null result is retried on the next access.
    /// </summary>
    DecorFogSwitch DecorFogSwitch
    {
        get
        {
            if (decorFogSwitch == null)
            {
                decorFogSwitch = SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner.GetComponent<DecorFogSwitch>();
            }

            if (decorFogSwitch == null)
            {
                decorFogSwitch = SingletonMonoBehaviour<GameLayerController>.Instance.altDecorChunkSpawner.GetComponent<DecorFogSwitch>();
            }

            return decorFogSwitch;
        }
    }

    /// <summary>
    /// Returns only the cached switch without any lookup, so OnDisable never goes through the
    /// singleton when no fog switch was ever fetched.
    /// </summary>
    DecorFogSwitch DecorFogSwitchIfExist
    {
        get
        {
            return decorFogSwitch;
        }
    }
    
    Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }

            return cachedTransform;
        }
    }

    public bool IsActivated
    {
        get
        {
            return isActivated;
        }
        // Turning on takes effect only when chunks exist, so an Activate that built no chunks
        // leaves the scroller inactive. Turning off always clears the chunks and puts this object
        // back at its local origin.
        private set
        {
            if (value)
            {
                if (chunks != null)
                {
                    isActivated = true;
                }
            }
            else
            {
                isActivated = false;
                ClearChunks();
                CachedTransform.localPosition = Vector3.zero;
            }
        }
    }

    public float ScrollSpeed
    {
        get
        {
            return scrollSpeed;
        }
    }

    #endregion


    #region Unity callbacks

    private void OnEnable ()
    {
        Actor.FullHitEvent += Actor_FullHitEvent;
    }

    private void OnDisable ()
    {
        Actor.FullHitEvent -= Actor_FullHitEvent;

        var decorFogSwitch = DecorFogSwitchIfExist;
        if (decorFogSwitch != null)
        {
            decorFogSwitch.disableUpdateFog.Remove(this);
        }
    }
    
    private void Update()
    {
        if(IsActivated && chunks != null)
        {
            if (chunks[frontChunkIndex].CachedTransform.localPosition.z < frontChunkEndPosition && !isFrontChunkShouldBeScrolled)
            {
                isFrontChunkShouldBeScrolled = true;
            }
        }

        if (BuddyGameOverRenderControl.Instance != null)
        {
            // Game-over scrolling runs whether or not the scroller is active and moves every chunk
            // in world space along negative x; for example, speed 5 over a 0.02 s frame moves each
            // chunk 0.1 units.
            if (BuddyGameOverRenderControl.Instance.IsDecorShouldBeScrolled && chunks != null)
            {
                for (var i = 0; i < chunks.Length; i++)
                {
                    var currentChunk = chunks[i];
                    currentChunk.CachedTransform.position -= Vector3.right * BuddyGameOverRenderControl.Instance.ScrollSpeed * Time.deltaTime;
                }
            }
        }

		// While the run is live the current decor location is sampled every frame, keeping
		// lastDecorChunkType current for the next InitializeChunks.
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning) 
		{
			SaveLastDecorChunkPath();
		}
    }

    private void LateUpdate()
    {
        if (isFrontChunkShouldBeScrolled)
        {
            ScrollFrontChunk();
            isFrontChunkShouldBeScrolled = false;
        }
    }

    #endregion


    #region Utils

    /// <summary>
    /// Chunks are built even when scrolling is disabled; only the activation depends on the flag.
    /// </summary>
    public void Activate(bool isScrollEnabled)
    {
        InitializeChunks();

        if (isScrollEnabled)
        {
            IsActivated = true;
        }
    }

    public void Deactivate()
    {
        IsActivated = false;
    }

    private void InitializeChunks()
    {
		// Falls back to the spawner block's current location when no location has been recorded
		// yet.
		if(lastDecorChunkType == DecorLocationType.None && DecorChunkSpawner.DecorChunksBlock.CurrentLocation != null)
		{
			lastDecorChunkType = DecorChunkSpawner.DecorChunksBlock.CurrentLocation.LocationType;
		}
		
        if (amountOfChunks > 0 && lastDecorChunkType != DecorLocationType.None)
        {
            chunks = new Chunk[amountOfChunks];
            Chunk chunk = null;

            for (int i = 0; i < amountOfChunks; i++)
            {
                // Each chunk is instantiated from a loaded link, and the link is unloaded again
                // afterwards; the instance stays.
                var chunkLink = DecorChunkSpawner.DecorChunksBlock.GetChunkExceptDisabledToSpawnFirst();
                chunkLink.Load();
                chunk = chunkLink.GetInstance() as Chunk;
                chunkLink.Unload();

                chunk.CachedTransform.parent = CachedTransform;
                chunk.CachedTransform.localRotation = Quaternion.identity;
				chunk.CachedTransform.localScale = Vector3.one;
                // Places chunks end to end along z so the last two start at 0 and at one chunk
                // length: with 3 chunks of size 10 they sit at -10, 0 and 10, with chunk 0
                // furthest back.
                chunk.CachedTransform.localPosition = new Vector3(0, 0, (i - amountOfChunks + 2) * chunk.ChunkSize);
                
                chunks[i] = chunk;

                // Batching is switched off for every batch object in the chunk, inactive children
                // included.
                var poolObjs = chunk.GetComponentsInChildren<tmBatchObject>(true);
                foreach (var child in poolObjs)
                {
                    child.BatchingType = tmBatchingType.None;
                }
            }

            // Registers this scroller in the fog switch's disableUpdateFog collection and applies
            // fog from the last chunk built; ClearChunks and OnDisable remove the registration.
            DecorFogSwitch.disableUpdateFog.Add(this);
            DecorFogSwitch.SetFog(chunk);

            // With the example above, chunk 0 at -10 with size 10 gives a threshold of -20.
            frontChunkEndPosition = chunks[0].CachedTransform.localPosition.z - chunks[0].ChunkSize;
            frontChunkIndex = 0;
        }
    }

    private void ClearChunks()
    {
        if (chunks != null)
        {
            // Each chunk is pushed and then its GameObject is destroyed; the fog registration is
            // dropped only if chunks existed.
            for (int i = 0; i < chunks.Length; i++)
            {
                var currentChunk = chunks[i];
                currentChunk.Push();
                Destroy(currentChunk.gameObject);
            }

            chunks = null;

            DecorFogSwitch.disableUpdateFog.Remove(this);
        }
    }

    void ScrollFrontChunk()
    {
        var currentFrontChunk = chunks[frontChunkIndex];

        // Toggling the object off and on around the move makes Unity call OnDisable and OnEnable
        // on its components.
        currentFrontChunk.gameObject.SetActive(false);
        // Jumps the chunk forward by the whole ring length: with 3 chunks of size 10, chunk 0 goes
        // from -10 to 20, just past chunk 2 at 10.
        currentFrontChunk.CachedTransform.localPosition += new Vector3(0, 0, chunks.Length * currentFrontChunk.ChunkSize);
        currentFrontChunk.gameObject.SetActive(true);

        // The next chunk in array order becomes the front, so with 3 chunks index 2 wraps back to
        // 0.
        frontChunkIndex = (frontChunkIndex + 1) % (chunks.Length);
    }

	public void SaveLastDecorChunkPath()
	{
		// Final locations are skipped, so a final-section chunk never overwrites the stored type.
		if(DecorChunkSpawner.currentChunk != null && DecorChunkSpawner.currentChunk.Location != DecorLocationType.Final)
		{
			lastDecorChunkType = DecorChunkSpawner.currentChunk.Location;
		}
	}

    #endregion

    
    #region Events

    private void Actor_FullHitEvent()
    {
        SaveLastDecorChunkPath();
    }

    #endregion
}
