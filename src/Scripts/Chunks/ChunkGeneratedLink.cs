/*
 * Captures a chunk prefab's placeholder children as plain serialized data and rebuilds an
 * equivalent chunk from pooled components at run time, so no resource load is needed. SetAsset
 * runs the Save methods. They scan the source Chunk for prefab links, coin spawners, level
 * component links, ammo links and power-up links, record names and offsets, and rebuild CustomMask
 * and AttachedMissionKeys. GetInstance later pops a Chunk and one component per record from
 * ComponentsPool, and the Copy methods parent and place each under it. The five info arrays are
 * the state shared between the two paths.
 */
using System.Collections.Generic;
using Serialization;
using UnityEngine;

/// <summary>
/// Asset link for generated chunks
/// </summary>
[System.Serializable]
public class ChunkGeneratedLink : ChunkObstacleLink
{
    #region Types

    public ChunkGeneratedLink(Object asset) : base(asset)
    {
    }

    /// <summary>
    /// One record per ChunkPrefabLink child: its name, its offset from the chunk root, its
    /// component type and its override fields.
    /// </summary>
    [System.Serializable]
    private struct PrefabInfo
    {
        public string name;
        public Vector3 position;
        public LevelComponentType componentType;
        public List<SerializedField> overrideFields;
    }

    /// <summary>
    /// Holds the candidate component types and the matching probabilities array, both read from a
    /// LevelComponentLink.
    /// </summary>
    [System.Serializable]
    private struct ComponentLinkInfo
    {
        public string name;
        public Vector3 position;
        public LevelComponentType[] components;
        public float[] probabilities;
    }

    /// <summary>
    /// Position is the spawner's offset from the chunk root, while coins holds each coin's local
    /// position under the spawner.
    /// </summary>
    [System.Serializable]
    private struct CoinsInfo
    {
        public string name;
        public GameObject prefab;
        public Vector3 position;
        public Vector3[] coins;
    }

    [System.Serializable]
    private struct AmmoBonusLinkInfo
    {
        public string name;
        public Vector3 position;
    }

    [System.Serializable]
    private struct PowerUpLinkInfo
    {
        public string name;
        public Vector3 position;
    }

    #endregion

    // ---------------------------------------------------------------------
    // Fields
    // ---------------------------------------------------------------------

    private const string DEFAULT_COIN_NAME = "coin";

	[SerializeField] private PrefabInfo[] prefabsInfo;
	[SerializeField] private CoinsInfo[] coinsInfo;
	[SerializeField] private ComponentLinkInfo[] linksInfo;
	[SerializeField] private AmmoBonusLinkInfo[] ammoInfo;
	[SerializeField] private PowerUpLinkInfo[] powerUpsInfo;

    /// <summary>
    /// Every generated chunk root is placed at (0, 0, 1000) before its children are attached;
    /// children get local positions, so they move with the root.
    /// </summary>
    private readonly Vector3 DEFAULT_CHUNK_POSITION = new Vector3 (0.0f, 0.0f, 1000.0f);

    /// <summary>
    /// This property always is ready
    /// </summary>
    public override bool isLoaded
    {
        // All data lives in the serialized arrays, so there is nothing to load; LoadAsync is empty
        // for the same reason.
        get { return true; }
    }

    public override void LoadAsync()
    {
    }

    // ---------------------------------------------------------------------
    // Generate
    // ---------------------------------------------------------------------

    public override Object GetInstance()
    {
        // The chunk comes from the pool rather than being instantiated, so the size and mask
        // stored on this link are written onto it, and IsCustomCreated marks it as built from
        // data.
        var chunk = SingletonMonoBehaviour<ComponentsPool>.Instance.Pop<Chunk>();
        chunk.ChunkSize = ChunkSize;
        chunk.CustomMask = CustomMask;
        chunk.IsCustomCreated = true;

        var root = chunk.gameObject;
        root.name = name;

        // Transform
        var chunkTransform = root.transform;
        chunkTransform.position = this.DEFAULT_CHUNK_POSITION;

        // Each Copy call appends children to chunkTransform, so this order sets the sibling order:
        // prefab links, coin spawners, component links, ammo links, then power-up links.
        CopyChunkPrefabLinks(chunkTransform);
        CopyCoinsInfo(chunkTransform);
        CopyLevelComponentLinks(chunkTransform);
        CopyAmmoBonusLinks(chunkTransform);
        CopyPowerUpLinks(chunkTransform);

        // Result
        return chunk;
    }

    protected override void SetAsset(Object obj)
    {
        // base.SetAsset runs first, so the obstacle link's keys, GUIDs and power-up flag, and the
        // resource link's size and height, are filled before this class rebuilds its own data.
        base.SetAsset(obj);

        var chunk = obj as Chunk;
        if (chunk != null)
        {
            // Clear fields
            this.CustomMask = 0;
            this.AttachedMissionKeys = new List<MissionEventKey>();

            SaveChunkPrefabLinks(chunk);
            SaveCoinLinks(chunk);
            SaveLevelComponentLinks (chunk);
            SaveAmmoBonusLinks(chunk);
            SavePowerUpLinks(chunk);
        }
    }

    // ---------------------------------------------------------------------
    // Methods
    // ---------------------------------------------------------------------

    /// <summary>
    /// Copies the coins.
    /// </summary>
    private void CopyCoinsInfo(Transform parent)
    {
        // Adds one pooled CoinSpawner per record. Its coin points are new GameObjects named
        // DEFAULT_COIN_NAME, created rather than pooled, parented to the spawner and added to its
        // Coins list in saved order.
        for (int i = 0; i < coinsInfo.Length; i++) 
        {
			var forCopying = coinsInfo [i];
            var spawner = SingletonMonoBehaviour<ComponentsPool>.Instance.Pop<CoinSpawner>();
            spawner.prefab = forCopying.prefab;
            // A fresh list, so the spawner holds only the coins added below.
            spawner.Coins = new List<Transform>();

            var root = spawner.gameObject;
            root.name = forCopying.name;
            var rootTransform = root.transform;
            rootTransform.parent = parent;
            rootTransform.localPosition = forCopying.position;

            foreach (var coin in forCopying.coins)
            {
                var coinTransform = new GameObject(DEFAULT_COIN_NAME).transform;
                coinTransform.parent = rootTransform;
                coinTransform.localPosition = coin;
                spawner.Coins.Add(coinTransform);
            }

        }
    }

    private void CopyLevelComponentLinks(Transform parent)
    {
        for (int i = 0; i < linksInfo.Length; i++)
        {
            var forCopying = this.linksInfo [i];
            var link = SingletonMonoBehaviour<ComponentsPool>.Instance.Pop<LevelComponentLink>();
            // The arrays are assigned by reference, so the pooled link shares them with this
            // link's record.
            link.ComponentTypes = forCopying.components;
            link.Probabilities = forCopying.probabilities;

            // Components settings
            var root = link.gameObject;
            root.name = forCopying.name;
            // Transform settings
            link.CachedTransform.parent = parent;
            link.CachedTransform.localPosition = forCopying.position;
        }
    }

    private void CopyChunkPrefabLinks(Transform parent)
    {
        for (int i = 0; i < prefabsInfo.Length; i++)
        {
			var el = prefabsInfo [i];
            var link = SingletonMonoBehaviour<ComponentsPool>.Instance.Pop<ChunkPrefabLink>();
            link.ComponentType = el.componentType;
            // A new list is built from the saved one, so each instance can change its override
            // fields without touching the serialized record.
            link.overrideFields = new List<SerializedField>(el.overrideFields);

            // Components settings
            var root = link.gameObject;
            root.name = el.name;
            // Transform settings
            link.CachedTransform.parent = parent;
            link.CachedTransform.localPosition = el.position;
        }
    }

	/// <summary>
	/// Ammo records carry only a name and an offset; nothing else is set on the pooled link.
	/// </summary>
	private void CopyAmmoBonusLinks(Transform parent) {
		int length = ammoInfo.Length;
		for(int i = 0; i < length; i++){
			var forCopying = ammoInfo [i];
			var link = SingletonMonoBehaviour<ComponentsPool>.Instance.Pop<AmmoBonusLink>();
			// Components settings
			var root = link.gameObject;
			root.name = forCopying.name;
			// Transform settings
			link.CachedTransform.parent = parent;
			link.CachedTransform.localPosition = forCopying.position;
		}
	}

	/// <summary>
	/// Same pattern as the ammo links: only the name and the local position are applied.
	/// </summary>
	private void CopyPowerUpLinks(Transform parent) {
		int length = powerUpsInfo.Length;
		for(int i = 0; i < length; i++){
			var forCopying = powerUpsInfo [i];
			var link = SingletonMonoBehaviour<ComponentsPool>.Instance.Pop<PowerUpLink>();
			// Components settings
			var root = link.gameObject;
			root.name = forCopying.name;
			// Transform settings
			link.CachedTransform.parent = parent;
			link.CachedTransform.localPosition = forCopying.position;
		}
	}

    // ---------------------------------------------------------------------
    // Saving methods
    // ---------------------------------------------------------------------

	/// <summary>
	/// Saves the ammo links.
	/// </summary>
	private void SaveAmmoBonusLinks(Chunk chunk) {
		var infoList = new List<AmmoBonusLinkInfo>();
		// Passing true includes inactive children, so disabled placeholders are saved too.
		var ammoLinks = chunk.GetComponentsInChildren<AmmoBonusLink>(true);
		foreach (var link in ammoLinks) {
			var info = new AmmoBonusLinkInfo();
			info.name = link.name;
			// The offset is the world-space difference from the chunk root. For example, a link at
			// (1, 0, 12) under a root at (0, 0, 10) stores (1, 0, 2), which is later restored as
			// the link's local position.
			info.position = link.transform.position - chunk.transform.position;

			infoList.Add(info);
		}

		this.ammoInfo = infoList.ToArray();
	}

	/// <summary>
	/// Saves the power up links.
	/// </summary>
	private void SavePowerUpLinks(Chunk chunk) {
		var infoList = new List<PowerUpLinkInfo>();
		var powerUpsLinks = chunk.GetComponentsInChildren<PowerUpLink>(true);
		foreach (var link in powerUpsLinks) {
			var info = new PowerUpLinkInfo();
			info.name = link.name;
			info.position = link.transform.position - chunk.transform.position;

			infoList.Add(info);
		}

		this.powerUpsInfo = infoList.ToArray();
	}

	private void SaveChunkPrefabLinks(Chunk chunk)
    {
        var infoList = new List<PrefabInfo>();
        // Besides being recorded, each ChunkPrefabLink adds its component type's bit to CustomMask
        // and its prefab's mission keys to AttachedMissionKeys.
        var prefabLinks = chunk.GetComponentsInChildren<ChunkPrefabLink>(true);
        foreach (var link in prefabLinks) 
        {
			var info = new PrefabInfo();
			info.name = link.name;
			info.componentType = link.ComponentType;
			info.position = link.transform.position - chunk.transform.position;
            // The record keeps the link's own list reference; GetInstance copies it into a new
            // list for each instance.
            info.overrideFields = link.overrideFields;

            infoList.Add(info);
            this.CustomMask |= ChunkCustomMaskConverter.ConvertComponentTypeToCustomMask(link.ComponentType);

            this.SaveMissionKey(link.Prefab);
        }
        this.prefabsInfo = infoList.ToArray();
    }

    private void SaveCoinLinks(Chunk chunk)
    {
        var infoList = new List<CoinsInfo>();
        var coinLinks = chunk.GetComponentsInChildren<CoinSpawner>(true);
        foreach (var spawner in coinLinks)
        {
			var info = new CoinsInfo();
			info.name = spawner.name;
			info.position = spawner.transform.position - chunk.transform.position;
            info.prefab = spawner.prefab;

            var coinCount = spawner.Coins.Count;
            info.coins = new Vector3[coinCount];
            for (var i = 0; i < coinCount; i++)
            {
                // Coin positions are kept local to the spawner, unlike the spawner's own offset,
                // which is measured from the chunk root.
                info.coins[i] = spawner.Coins[i].localPosition;
            }

            infoList.Add(info);
        }
        this.coinsInfo = infoList.ToArray();
    }

    private void SaveLevelComponentLinks (Chunk chunk)
    {
        var infoList = new List<ComponentLinkInfo>();
		var linkList = chunk.GetComponentsInChildren<LevelComponentLink>(true);
		foreach (var link in linkList) {
            var info = new ComponentLinkInfo();
            info.name = link.name;
            info.position = link.transform.position - chunk.transform.position;
            info.components = link.ComponentTypes;
            info.probabilities = link.Probabilities;

            infoList.Add(info);

            // Mission keys come from every object in LevelComponents, not just one of them.
            foreach (var go in link.LevelComponents)
            {
                this.SaveMissionKey(go);
            }
		}

        // Any level component link in the chunk sets the RandomComponent bit: for an enum value n,
        // 1L << n ORs in the bit worth 2^n.
        if (linkList != null && linkList.Length > 0)
        {
            this.CustomMask |= 1L << (int)ChunkCustomMask.RandomComponent;
        }

		this.linksInfo = infoList.ToArray();
	}

    /// <summary>
    /// Adds the keys for one object. If it has a LevelComponentBase whose MissionKey is not yet
    /// listed, the converter's keys for its component type are added without duplicates, or its
    /// MissionKey alone if the converter returns null. If that MissionKey is already listed,
    /// nothing is added. A TrainHolder without a LevelComponentBase adds Train once. Null objects
    /// are ignored.
    /// </summary>
    private void SaveMissionKey(GameObject targetGameObject)
    {
        if (targetGameObject != null)
        {
            var levelComponentBase = targetGameObject.GetComponent<LevelComponentBase>();
            if (levelComponentBase != null)
            {
                if (!this.AttachedMissionKeys.Contains(levelComponentBase.MissionKey))
                {
                    var misionsKeys = MissionKeysConverter.GetMissionKeysByComponentType(levelComponentBase.ComponentType);
                    if (misionsKeys != null)
                    {
                        foreach (var key in misionsKeys)
                        {
                            if (!this.AttachedMissionKeys.Contains(key))
                            {
                                AttachedMissionKeys.Add(key);
                            }
                        }
                    }
                    else
                    {
                        AttachedMissionKeys.Add(levelComponentBase.MissionKey);
                    }
                }
            }
            else
            {
                var trainHolder = targetGameObject.GetComponent<TrainHolder>();
                if (trainHolder != null)
                {
                    if (!this.AttachedMissionKeys.Contains(MissionEventKey.Train))
                    {
                        AttachedMissionKeys.Add(MissionEventKey.Train);
                    }
                }
            }
        }
    }
}
