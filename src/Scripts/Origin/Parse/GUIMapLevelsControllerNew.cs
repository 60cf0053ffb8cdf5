/*
 * Runs the level map. ShowDecor loads or reactivates the map decor, and once MapRoot reports it
 * has loaded, InitializeMap builds the node list from the zone controllers under the decor root,
 * numbers the nodes and wires each node's road events to the next node. After that, the controller
 * tracks the selected node, moves the buddy between nodes with teleport effects and timed
 * coroutines, opens roads and gates as the profile's available node advances, and handles node
 * rewards. Profile node numbers start at 1 while levelEntries and collectedRewards are indexed
 * from 0, so most lookups use number minus one, clamped at 0. Static events report map opening,
 * closing, node changes and position changes to other components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using System.Linq;

public class GUIMapLevelsControllerNew : SingletonMonoBehaviour<GUIMapLevelsControllerNew> 
{
    /// <summary>
    /// Seconds NodeChange waits after the buddy leaves the old node before it selects the new one.
    /// </summary>
    private const float APPEAR_ANIM_TIME = 0.7f;

    /// <summary>
    /// Posted through NotificationCenter by UpdateGUIKeysOnMap, with the zone number as its
    /// argument.
    /// </summary>
    public const string UPDATE_KEYS_EVENT = "ON_UPDATE_KEYS";

    [Button]

    public string but = "LoginDataTest";

    [Button]

    public string but2 = "UpdateMap";

    /// <summary>
    /// LoginDataTest writes this into Profile.AvailableNode.
    /// </summary>
    public int nno = 10;

    #region Delegates

    /// <summary>
    /// Raised through OnMapStuffPositionChangeEvent when the scroll content, camera position or
    /// camera FOV changes, and again whenever jumping becomes available.
    /// </summary>
    public static event Action OnMapStuffPositionChange;

    /// <summary>
    /// Raised only when the 3-second watchdog in CanJumpToAnotherNodeIEnumerator has to re-enable
    /// jumping itself.
    /// </summary>
    public static event Action OnMapStuffPositionChangeFault;

    public static event Action OnNodeSelected;

    /// <summary>
    /// NodeChange raises this with true before its animations and with false after the buddy is
    /// sent to the lobby.
    /// </summary>
    public static event Action<bool> OnNodeChangeWithBlockTouches;

    public static event Action OnMoveToLobby;

    public static event Action OnJumpBecomeAvailable;

    /// <summary>
    /// Raised when IsGatesChecked goes from false to true, after RecheckNodes has run.
    /// </summary>
    public static event Action OnGateCheckComplete;

    public static event Action OnMapClose;

    public static event Action OnMapOpen;

    public static event Action OnZoneKingsChanged;

    public static event Action OnMapDecorInitialize;

    public static event Action OnMapDecorDestroy;

    public static event Action OnUpdateMapAfterSynch;

    #endregion

    #region Inspector Variables

    [SerializeField]
    private GameObject worldMap;

    [SerializeField]
    private GameObject buddyTeleportInFx;

    [SerializeField]
    private GameObject buddyTeleportOutFx;

    [SerializeField]
    private GameObject gateOpenedFx;

    [SerializeField]
    private GameObject nodeIdleFx;

    [SerializeField]
    private GameObject rewardSpawnFx;

    [SerializeField]
    private GameObject unlockedNodeFx;

    [SerializeField]
    private float nodeOpeningTime;

    /// <summary>
    /// Seconds GateReachedCoroutine waits between the reached-gate effect and showing the gate lock
    /// idle effect.
    /// </summary>
    [SerializeField]
    private float gateReachedTime;

    /// <summary>
    /// When true, RecheckNodes keeps completing roads after the first one instead of stopping
    /// there.
    /// </summary>
    [SerializeField]
    private bool isDebug;

    /// <summary>
    /// ClickGates indexes this by zone number.
    /// </summary>
    [SerializeField]
    private List<NodeTypes> nodeTypes;

    /// <summary>
    /// GetNodeLinkByType reads indexes 0 (opened), 1 (closed) and 2 (opened first node), so the
    /// list needs at least three prefabs.
    /// </summary>
    [SerializeField]
    private List<GameObject> nodePrefabLinks;

    [SerializeField]
    private MapNodeAnimatedChange nodeAnimatedPrefabLinks;

    /// <summary>
    /// Index i gives the node type for the i-th zone controller after sorting, so this needs at
    /// least as many entries as there are zones.
    /// </summary>
    [SerializeField]
    private List<NodeTypes> zonesType;

    /// <summary>
    /// One collected flag per level entry, indexed by level number minus one. ConnectNodes loads it
    /// from MapData and UpdateMapAfterSynch reloads it; it is null before the first ConnectNodes.
    /// </summary>
    private List<bool> collectedRewards;

    [SerializeField]
    private MapNodeInfoController nodeInfo;

    [SerializeField]
    private MapNodeKeyController nodeKeys;

    [SerializeField]
    private Transform cameraPosition;

    [SerializeField]
    private Transform camerasRoot;

    [SerializeField]
    private MapScrollView mapScroll;

    [SerializeField]
    private MapCameraRootController mapCameraControl;

    [SerializeField]
    private RoadSlicerConfig roadConfig;

    [SerializeField]
    private Transform nodesInfoRoot;

    [SerializeField]
    private NodePlayButton mapButtonPlay;

    [SerializeField]
    private MapFingerHints mapGateFinger;

    [SerializeField]
    private ComingSoonReview comingSoon;

    [SerializeField]
    private Transform nodeFXParent;

    [SerializeField]
    private Transform decorRoot;

    /// <summary>
    /// Scale and rotation for the buddy: defaultScale for the lobby rig, updatedScale and
    /// defaultRotation for the map buddy.
    /// </summary>
    private readonly Vector3 defaultScale = new Vector3(0.5f, 0.5f, 0.5f);

    private readonly Vector3 updatedScale = new Vector3(1.5f, 1.5f, 1.5f);


    private readonly Vector3 defaultRotation = new Vector3(0, 90, 0);

    /// <summary>
    /// Added to the selected node's world position when Teleport places the buddy.
    /// </summary>
    private readonly Vector3 mapPositionOffset = new Vector3(2.9f, 0, -15);

    /// <summary>
    /// decorInstance is the MapRoot singleton's transform, reparented under decorRoot. DestroyDecor
    /// only deactivates it, so a second ShowDecor reuses it instead of loading the prefab again.
    /// </summary>
    UnityEngine.Object decorPrefab;

    Transform decorInstance;

    [SerializeField]
    private GUIBounceControl playButtonBounce;

    [SerializeField]
    private TweenFOV mapCameraAnimation;

    [SerializeField]
    private BuddyOnMap buddyOnMap;

    #endregion

    #region Variables

    /// <summary>
    /// Filled on first use by BuddyRigTransform.
    /// </summary>
    Transform buddyRigTransform;

    GUILevelEntryNew currentSelectedEntry;

    MapShadersControl shadersControl;

    GUIMapKeysController keyControl;

    /// <summary>
    /// Entry count of each sorted zone, rebuilt by ConnectNodes and summed by
    /// FirstNodeIndexAfterCurrentZone.
    /// </summary>
    private List<int> nodesPerZone;

    /// <summary>
    /// Counts IncreaseCheckedGatesCount calls in the current round; it goes back to 0 once it
    /// reaches the zone count.
    /// </summary>
    int checkedGatesCount;

    bool canJumpToAnotherNode;

    bool isGatesChecked;

    bool isScrollEnabled;

    /// <summary>
    /// Set when the splash fade-out event arrives. Until then, needShowBuddyAfterSpalshIntroFade
    /// holds back the buddy's first appearance.
    /// </summary>
    bool isSplashIntroFadeWasShoving;

    bool needShowBuddyAfterSpalshIntroFade;

    MapNodeRewardControl rewardsControl;

    /// <summary>
    /// Animator trigger hashes, computed once per instance and set on node animators.
    /// </summary>
    private readonly int BUDDY_JUMP_ON_NODE_HASH = Animator.StringToHash("jumpOnNode");

    private readonly int BUDDY_JUMP_FROM_NODE_HASH = Animator.StringToHash("jumpFromNode");

    private readonly int NODE_PUSH_HASH = Animator.StringToHash("NodePush");
    #endregion

    public NodePlayButton MapButtonPlay 
    {
        get
        {
            return mapButtonPlay;
        }
    }

    public Transform NodeFXParent
    {
        get
        {
            return nodeFXParent;
        }
    }

    public RoadSlicerConfig RoadConfig
    {
        get
        {
            return roadConfig;
        }
    }

    public MapCameraRootController MapCameraControl
	{
		get
		{
			return mapCameraControl;
		}
    }

    public Transform NodesInfoRoot
    {
        get
        {
            return nodesInfoRoot;
        }
    }

    public MapNodeAnimatedChange NodeAnimatedPrefabLinks
    {
        get
        {
            return nodeAnimatedPrefabLinks;
        }
    }

    public MapScrollView MapScroll
	{
		get
		{
			return mapScroll;
		}
	}

	public Transform CameraPosition
	{
		get
		{
			return cameraPosition;
		}
	}

	public Transform CamerasRoot
	{
		get
		{
			return camerasRoot;
		}
	}

	public MapNodeKeyController NodeKeys {
		get {
			return nodeKeys;
		}
	}

	public MapNodeInfoController NodeInfo {
		get {
			return nodeInfo;
		}
	}

	public float NodeOpeningTime {
		get {
			return nodeOpeningTime;
		}
	}

	public GameObject BuddyTeleportOutFx {
		get {
			return buddyTeleportOutFx;
		}
	}

	public GameObject BuddyTeleportInFx {
		get {
			return buddyTeleportInFx;
		}
	}
	public GameObject GateOpenedFx {
		get {
			return gateOpenedFx;
		}
	}

	public GameObject RewardSpawnFx {
		get {
			return rewardSpawnFx;
		}
	}
	public GameObject UnlockedNodeFx {
		get {
			return unlockedNodeFx;
		}
	}

	public List<int> NodesPerZone {
		get {
			return nodesPerZone;
		}
	}

	public GUILevelEntryNew CurrentSelectedEntry {
		get {
			return currentSelectedEntry;
		}
		// Also copies the node type into CurrentSelectedEntryType, so the value must not be null.
		private set {
			currentSelectedEntry = value;
			CurrentSelectedEntryType = currentSelectedEntry.NodeType;
		}
	}
	public NodeTypes CurrentSelectedEntryType {
		set;
		get;
	}

	/// <summary>
	/// Resolved on first access from the Actor singleton's Animator object and cached.
	/// </summary>
	private Transform BuddyRigTransform {
		get {
			if (buddyRigTransform == null) {
				buddyRigTransform = SingletonMonoBehaviour<Actor>.Instance.Animator.gameObject.transform;
			}
			return buddyRigTransform;
		}
	}

	private List<GUIMapZoneController> zoneControllers = new List<GUIMapZoneController>();

	private List<GUILevelEntryNew> levelEntries = new List<GUILevelEntryNew>();

	private List<Transform> zonesRoot = new List<Transform>();

	/// <summary>
	/// GenerateRewards fills this with false for every level index.
	/// </summary>
	private Dictionary<int, bool> isRewardsCollected = new Dictionary<int, bool>();
	
	/// <summary>
	/// Fetched lazily from this GameObject and cached. KeyControl and RewardsControl below work the
	/// same way.
	/// </summary>
	public MapShadersControl ShadersControl {
		get {
			if (shadersControl == null) {
				shadersControl = GetComponent<MapShadersControl>();
			}
			return shadersControl;
		}
	}

	public GUIMapKeysController KeyControl {
		get {
			if (keyControl == null) {
				keyControl = GetComponent<GUIMapKeysController>();
			}
			return keyControl;
		}
	}

	public List<GUILevelEntryNew> LevelEntries {
		get {
			return levelEntries;
		}
	}

	public List<bool> CollectedRewards {
		get {
			return collectedRewards;
		}
	}

    public List<NodeTypes> NodeTypes {
		get {
			return nodeTypes;
		}
	}

	public TweenFOV MapCameraAnimation {
		get {
			return mapCameraAnimation;
		}
	}

	public bool IsMapActive {
		get;
		set;
	}

	public MapFingerHints MapGateFinger {
		get {
			return mapGateFinger;
		}
	}

	public MapNodeRewardControl RewardsControl {
		get {
			if (rewardsControl == null) {
				rewardsControl = GetComponent<MapNodeRewardControl>();
			}
			return rewardsControl;
		}
	}

	public List<GUIMapZoneController> ZoneControllers {
		get {
			return zoneControllers;
		}
	}

	/// <summary>
	/// Going from false to true raises OnJumpBecomeAvailable and a position change. Going from true
	/// to false while the object is active restarts the 3-second watchdog. The string overloads of
	/// Start/StopCoroutine are used together because StopCoroutine by name only stops coroutines
	/// that were started by name.
	/// </summary>
	public bool CanJumpToAnotherNode {
		get {
			return canJumpToAnotherNode;
		}
		set {
			if (canJumpToAnotherNode != value && value) {
				if (OnJumpBecomeAvailable != null) {
					OnJumpBecomeAvailable();
				}
				OnMapStuffPositionChangeEvent();
			}
			if (canJumpToAnotherNode != value && !value && gameObject.activeInHierarchy) {
				StopCoroutine("CanJumpToAnotherNodeIEnumerator");

				StartCoroutine("CanJumpToAnotherNodeIEnumerator");
			}
			canJumpToAnotherNode = value;
		}
	}

	/// <summary>
	/// Watchdog: for example, LevelSelected sets the flag to false; if nothing sets it back within
	/// 3 s, this sets it to true and raises OnMapStuffPositionChangeFault.
	/// </summary>
	IEnumerator CanJumpToAnotherNodeIEnumerator() {
		yield return new WaitForSeconds(3f);

		if (!canJumpToAnotherNode) {
			CanJumpToAnotherNode = true;

			if (OnMapStuffPositionChangeFault != null) {
				OnMapStuffPositionChangeFault();
			}
		}
	}

	/// <summary>
	/// Only a false-to-true change runs RecheckNodes and raises OnGateCheckComplete. RecheckGates
	/// therefore sets false first, so the next round's true counts as a change.
	/// </summary>
	public bool IsGatesChecked {
		get {
			return isGatesChecked;
		}
		set {
			if (isGatesChecked != value && value) {

                RecheckNodes();

                if (OnGateCheckComplete != null) {
					OnGateCheckComplete();
				}
			}
			isGatesChecked = value;
		}
	}

	/// <summary>
	/// Also switches the scroll component on or off, so mapScroll must be assigned.
	/// </summary>
	public bool IsScrollEnabled {
		get {
			return isScrollEnabled;
		}
		set {
			isScrollEnabled = value;
			mapScroll.enabled = isScrollEnabled;
		}
	}


	/// <summary>
	/// Resets the map visuals. The idle effect goes back under nodeFXParent first because it may be
	/// parented to a node inside the decor, and deactivating the decor would hide it too. Asset
	/// unloading is handed to the Scheduler with a zero delay instead of running inline.
	/// </summary>
	void DestroyDecor() {
		comingSoon.ConnectedToTransform = null;

		nodeIdleFx.transform.parent = nodeFXParent;

		if (decorInstance != null) {
			decorInstance.gameObject.SetActive(false);
		}

		buddyOnMap.gameObject.SetActive(false);

		buddyOnMap.UnloadRig();

		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate {
			Resources.UnloadUnusedAssets();
		}, 0f);

		if (OnMapDecorDestroy != null) {
			OnMapDecorDestroy();
		}
	}

	/// <summary>
	/// Order matters. ConnectNodes fills levelEntries, zoneControllers and collectedRewards;
	/// EnumerateLevels then numbers the entries and wires their road events; GenerateNodesForZones
	/// sets each node's type and Default state. The selected entry is CurrentNode minus one,
	/// clamped: CurrentNode 5 selects index 4, and CurrentNode 0 selects index 0.
	/// </summary>
	void InitializeMap(Action onComplete = null) {

		IsInitialize = true;

		decorInstance = SingletonMonoBehaviour<MapRoot>.Instance.transform;
		decorInstance.parent = decorRoot;
		decorInstance.localPosition = Vector3.zero;

		ConnectNodes();
		GenerateRewards();
		EnumerateLevels();
		GenerateNodesForZones();

		ChangeCurrentSelectedEntry(Mathf.Max(0, Profile.Instance.CurrentNode - 1));
		MapCameraControl.SetNextPosition(currentSelectedEntry.CachedTransform.localPosition.z, true);

		Profile.Instance.MapData.UpdateMapProgress();
		SingletonMonoBehaviour<ChallengeManager>.Instance.UpdateChallenges();

		CreateInfoForNodes();

		// Index i gets the stars of node i + 1.
		for (int i = 0; i < LevelEntries.Count; i++) {
			LevelEntries[i].UpdateKeys(SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(i + 1));
		}

		SetButtonPlayDefaultParams();

		// The buddy jump-on animation plays only if the map screen is the current screen.
		if (UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI) {
			currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_ON_NODE_HASH);
		}
		
		ComingSoonPosition comingSoonPosition = decorRoot.GetComponentInChildren<ComingSoonPosition>();

		if (comingSoonPosition != null) {
			comingSoon.ConnectedToTransform = comingSoonPosition.CachedTransform;
		}

		// Copies the reward flags held by OursParseData over the local ones and saves them.
		// collectedRewards needs at least FirstListReward.Count entries.
		if (OursParseData.FirstListReward.Count > 0) {
			Debug.LogError("---------------OursParseData.FirstListReward-----------------" + OursParseData.FirstListReward.Count);
			if (collectedRewards != null) {
				for (int i = 0; i < OursParseData.FirstListReward.Count; i++) {
					collectedRewards[i] = OursParseData.FirstListReward[i];
				}
				Profile.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
			}
		}
		// The caller's callback runs before OnMapDecorInitialize is raised.
		if (onComplete != null) {
			onComplete();
		}

		if (OnMapDecorInitialize != null) {
			OnMapDecorInitialize();
		}
	}

    /// <summary>
    /// Fills the profile with fixed values, then passes ParseMapData a dictionary of three entries,
    /// keyed by node number strings, each holding a two-number object array.
    /// </summary>
    public void LoginDataTest()
    {
        Profile.Instance.TopScore = 54545665;

        Profile.Instance.Gems = 1000;

        Profile.Instance.Coins = 25235;

        Profile.Instance.AvailableNode = nno;

        Profile.Instance.CurrentNode = 2;

        Profile.Instance.AvailableZone = 1;

        Profile.Instance.CurrentZone = 1;

        Dictionary<string, object> mapObj = new Dictionary<string, object>();

        mapObj.Add("1", new object[] { 26784, 1 });

        mapObj.Add("2", new object[] { 54545, 2 });

        mapObj.Add("3", new object[] { 54545, 1 });

        SingletonMonoBehaviour<OursParseData>.Instance.ParseMapData(mapObj);
    }

    /// <summary>
    /// Does nothing on the game-over screen or before InitializeMap has run once; CurrentScreen
    /// must not be null here.
    /// </summary>
    public void UpdateMap()
    {
        if(UIManager.Instance.CurrentScreen.ID != UIScreens.GameOverUI && IsInitialize)
        {
            Profile.Instance.MapData.UpdateMapProgress();//save available and current nodes
            UpdateMapAfterSynch();
        }
    }


	/// <summary>
	/// Takes a 0-based index into levelEntries, not a level number.
	/// </summary>
	public void ChangeCurrentSelectedEntry(int currentNode) {
		CurrentSelectedEntry = levelEntries[currentNode];
	}

    /// <summary>
    /// Set to true by InitializeMap; UpdateMap checks it.
    /// </summary>
    bool IsInitialize = false;

	/// <summary>
	/// Every subscription made here is removed in OnDisable.
	/// </summary>
	void OnEnable() {
		Profile.OnCurrentNodeChanged += HandleOnCurrentNodeChanged;

		SplashLoader.SplashIntroFadeOut += SplashIntroFadeWasShoving;
		NewSplashLoader.SplashIntroFadeOut += SplashIntroFadeWasShoving;

		LeaderboardManager.OnScoreBoardChanged += CreateInfoForNodes;

		ParseStatistics.OnParsePrefsLoaded += UpdateZoneKingsAvatars;
		LeaderboardManager.OnScoreBoardChanged += UpdateZoneKingsAvatars;

		LLParseManager.OnLogoutEvent += UpdateZoneKingsAvatars;

		if (mapCameraAnimation != null) {
			mapCameraAnimation.OnFovUpdate += OnMapStuffPositionChangeEvent;
		}

		if (mapCameraControl != null)
			mapCameraControl.OnPositionChange += OnMapStuffPositionChangeEvent;


        if (mapScroll != null) {
			mapScroll.OnContentPositionChange += OnMapStuffPositionChangeEvent;
		}
        ParseStatistics.OnLoginSucceedAfterFetch += UpdateMapAfterSynch;
        LLParseManagerOURS.OnLoginSucceedAfterFetch += UpdateMap;
    }

    /// <summary>
    /// Parents the node info root to the UI camera so that node info follows that camera.
    /// </summary>
    void Start() {
		if (nodesInfoRoot != null && UIManager.Instance.UICamera != null) {
			nodesInfoRoot.parent = UIManager.Instance.UICamera.transform;
		}
		nodesInfoRoot.localPosition = Vector3.zero;
	}

	void OnDisable() {
		Profile.OnCurrentNodeChanged -= HandleOnCurrentNodeChanged;

		SplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
		NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
		LeaderboardManager.OnScoreBoardChanged -= CreateInfoForNodes;

		ParseStatistics.OnParsePrefsLoaded -= UpdateZoneKingsAvatars;
		LeaderboardManager.OnScoreBoardChanged -= UpdateZoneKingsAvatars;

		LLParseManager.OnLogoutEvent -= UpdateZoneKingsAvatars;

		if (mapScroll != null) {
			mapScroll.OnContentPositionChange -= OnMapStuffPositionChangeEvent;
		}
		if (mapCameraAnimation != null) {
			mapCameraAnimation.OnFovUpdate -= OnMapStuffPositionChangeEvent;
		}
		if (mapCameraControl != null) {
			mapCameraControl.OnPositionChange -= OnMapStuffPositionChangeEvent;
		}
        ParseStatistics.OnLoginSucceedAfterFetch -= UpdateMapAfterSynch;
        LLParseManagerOURS.OnLoginSucceedAfterFetch -= UpdateMap;
    }

	/// <summary>
	/// ShowMap's completion callback. It locks node jumping, then shows the buddy now if the splash
	/// fade is over, or defers it to SplashIntroFadeWasShoving.
	/// </summary>
	private void MoveBuddyToMap() {
		CanJumpToAnotherNode = false;

		if (isSplashIntroFadeWasShoving) {
			ShowBuddyInWithTeleport();
		} else {
			needShowBuddyAfterSpalshIntroFade = true;
		}

	}

	/// <summary>
	/// The buddy appears at once; the scheduler runs Teleport 0.1 s later.
	/// </summary>
	private void ShowBuddyInWithTeleport() {
		ShowBuddyIn();
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate {
			Teleport();
		}, 0.1f);
	}

	/// <summary>
	/// Works once: after the first fade-out it removes itself from both splash loaders and runs any
	/// deferred buddy appearance.
	/// </summary>
	private void SplashIntroFadeWasShoving() {
		isSplashIntroFadeWasShoving = true;

		if (needShowBuddyAfterSpalshIntroFade) {
			ShowBuddyInWithTeleport();
			needShowBuddyAfterSpalshIntroFade = false;
		}

		SplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
		NewSplashLoader.SplashIntroFadeOut -= SplashIntroFadeWasShoving;
	}

	/// <summary>
	/// Resets the rig, then opens the star UI only when there is no screen or the map screen is
	/// current.
	/// </summary>
	public void MoveBuddyToLobby() {

		TeleportBuddyToLobby();

		BaseUI currentScreen = UIManager.Instance.CurrentScreen;
		if (currentScreen == null || currentScreen.ID == UIScreens.MapUI) {
			OpenHeroseUI();
		}

	}

	/// <summary>
	/// Opens GameStarUI only outside endless mode when JustStartGame is already true, then sets
	/// JustStartGame to true in every case.
	/// </summary>
	private void OpenHeroseUI() {
		if(GameModeManager.Instance.gameMode != GameModeManager.GameMode.endless && Profile.Instance.JustStartGame) {
			UIManager.Get(UIScreens.GameStarUI).Open(true);
		}
        Profile.Instance.JustStartGame = true;
	}

	/// <summary>
	/// Resets the rig's scale, rotation and local position for the lobby.
	/// </summary>
	public void TeleportBuddyToLobby() {
		BuddyRigTransform.localScale = defaultScale;
		BuddyRigTransform.eulerAngles = Vector3.zero;
		BuddyRigTransform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Places the map buddy at the selected node plus mapPositionOffset, then checks whether the
	/// node reward popup should open.
	/// </summary>
	public void Teleport() {
		buddyOnMap.BuddyAppear();
		buddyOnMap.SetTransformProperties(currentSelectedEntry.CachedTransform.position + mapPositionOffset, defaultRotation, updatedScale);

		GetTodayFirstReward(null);
	}


    /// <summary>
    /// The popup opens only if the current node (a 1-based number) has at least 3 stars, the reward
    /// at index CurrentNode minus one is uncollected, and its PlayerPrefs key is false. For
    /// example, CurrentNode 4 checks index 3 and key "RewardNodePosition - 3". When called back
    /// with a screen, it removes itself from that screen's OnClose.
    /// </summary>
    private void GetTodayFirstReward(BaseUI obj)
    {
        //是否可以打开  没有其他界面打开
        bool canOpen = UIRelationshipMaintenance.CanOpenUI(UIManager.Instance.CurrentScreen,
                                   UIScreens.NodeRewardPopup, GetTodayFirstReward);
        if (canOpen && SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(Profile.Instance.CurrentNode) >= 3)
        {
            int currentNodeNumber = Mathf.Max(0, Profile.Instance.CurrentNode - 1);
            if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CollectedRewards[currentNodeNumber] == false)
            {
                string key = "RewardNodePosition - " + currentNodeNumber;
                if (CustomPlayerPrefs.GetBool(key) == false)
                {
                    UIManager.Get(UIScreens.NodeRewardPopup).Open(false);
                }
            }
        }
        if (obj != null)
        {
            obj.OnClose -= GetTodayFirstReward;
        }
    }

	/// <summary>
	/// true/true gives index 2, true/false gives index 0, and false gives index 1 whatever
	/// firstNode is.
	/// </summary>
	public GameObject GetNodeLinkByType(bool opened, bool firstNode = false) {
		return opened ? (firstNode ? nodePrefabLinks[2] : nodePrefabLinks[0] ) : nodePrefabLinks[1];
	}

	/// <summary>
	/// zonesRoot[i] and zonesType[i] share an index, so every node under zone i gets that zone's
	/// type and is reset to Default.
	/// </summary>
	public void GenerateNodesForZones() {
        for (int i = 0; i < zonesRoot.Count; i++)
        {
            GUILevelEntryNew[] nodes = zonesRoot[i].GetComponentsInChildren<GUILevelEntryNew>();
            foreach (var node in nodes)
            {
                node.NodeType = zonesType[i];
                node.CurrentNodeState = NodeState.Default;
            }
        }
    }

	public void DeleteNodesFromZones() {
		foreach (Transform node in zonesRoot) {
			GUILevelEntryNew[] nodes = node.GetComponentsInChildren<GUILevelEntryNew>();
			foreach (var entry in nodes) {
				entry.DeleteNode();
			}
		}
	}

	/// <summary>
	/// Loop index i is both the number of node i and the index of the node after node i;
	/// levelEntries[i - 1] is node i. The first branch plays the unlocking road for the frontier
	/// node (AvailableNode == i) and starts its gate-reached effect. The second branch completes
	/// the road of an already passed node and moves the camera, then stops after one road unless
	/// isDebug is set. Example: AvailableNode 3 with no roads open completes node 1's road on one
	/// call and node 2's on the next.
	/// </summary>
	public void RecheckNodes() {
		for (int i = 1; i < levelEntries.Count; i++) {

			if (Profile.Instance.AvailableNode == i 
			    && !levelEntries[i - 1].IsUnlockedRoadOpened
			    && SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(i) >= 0) {

				Profile.Instance.MapData.UnlockedRoadShowedOnNode = i;

				levelEntries[i - 1].IsUnlockedRoadOpened = true;
				levelEntries[i - 1].RoadController.CompleteUnlockedRoad();

				GateReached(GetZoneWithType(levelEntries[i - 1].NodeType), false);

				if (levelEntries[i - 1].NodeType == global::NodeTypes.Racks) {
					EnableFingerOnGates(true);
				}
			} else if (Profile.Instance.AvailableNode > i
			           && !levelEntries[i - 1].IsRoadOpened) {
				EnableFingerOnGates(false);
				levelEntries[i - 1].IsRoadOpened = true;
				levelEntries[i - 1].RoadController.CompleteRoad(levelEntries[i - 1].IsUnlockedRoadOpened);
				levelEntries[i - 1].IsUnlockedRoadOpened = true;

                // Removing the handler before adding it keeps it attached only once, even if this
                // branch runs again for the same entry.
                levelEntries[i - 1].RoadController.NodeOpenedEvent -= NodeOpenedEvent;

                levelEntries[i - 1].RoadController.NodeOpenedEvent += NodeOpenedEvent;

				float cameraNextposition = GetCameraPositionToSetAfterUnlockNode();
				mapCameraControl.SetNextPosition(cameraNextposition, false);

				if (!isDebug) {
					break;
				}
			}
			// Jumping is re-enabled only if the loop reaches the last index without breaking.
			if (i == levelEntries.Count - 1) {// this is last node
				CanJumpToAnotherNode = true;
			}
		}

		UpdateGUIKeysOnMap(levelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].ZoneNumber);
	}

    /// <summary>
    /// Moves the profile on to the next node when a road opened in RecheckNodes finishes opening
    /// its node.
    /// </summary>
    private void NodeOpenedEvent()
    {
        Profile.Instance.CurrentNode = Profile.Instance.CurrentNode + 1;
    }

	/// <summary>
	/// Resets the flag so the next full round from IncreaseCheckedGatesCount counts as a change.
	/// Each zone then checks its gates only after TimeToCollectReward lets go.
	/// </summary>
	public void RecheckGates() {
		IsGatesChecked = false;
		StartCoroutine(TimeToCollectReward(delegate {

			foreach (GUIMapZoneController controller in zoneControllers) {
				controller.CheckGates();
			}

		}));
	}

	public void ForcedRecheckGates() {
		foreach (GUIMapZoneController controller in zoneControllers) {
			controller.CheckGates();
		}
	}

	/// <summary>
	/// With 3 zones, the third call sets IsGatesChecked and restarts the count from 0.
	/// </summary>
	public void IncreaseCheckedGatesCount() {
		checkedGatesCount++;
		if (checkedGatesCount >= zoneControllers.Count) {
			IsGatesChecked = true;
			checkedGatesCount = 0;
		}
	}

	/// <summary>
	/// zone is 1-based. If node is found in the zone, the result is Count &lt; its in-zone number.
	/// If it is not found, the default of Count + 1 makes the result true. For example, in a
	/// 5-entry zone a node at in-zone number 5 gives false, and a missing node gives true.
	/// </summary>
	public bool IsNextNodeFromAnotherZone(int node, int zone) {
		int numberOfNodeInCurrentZone = zoneControllers[zone - 1].ZoneEntries.Count + 1;
		for (int i = 0; i < zoneControllers[zone - 1].ZoneEntries.Count; i++) {
			if (zoneControllers[zone - 1].ZoneEntries[i].LevelNumber == node) {
				numberOfNodeInCurrentZone = zoneControllers[zone - 1].ZoneEntries[i].ZoneLevelNumber;
			} 
		}
		return zoneControllers[zone - 1].ZoneEntries.Count < numberOfNodeInCurrentZone;
	}

    /// <summary>
    /// When the requested state is already current, only the callback runs. Showing resets the
    /// decor, loads the rig and hands onComplete to InitializeMap via MapRoot.OnLoaded. The prefab
    /// is loaded from Resources only if no decor instance exists yet; otherwise the existing one is
    /// reactivated. Hiding resets the decor and calls onComplete at once.
    /// </summary>
    public void ShowDecor(bool show, Action onComplete) {
		if (IsMapActive == show) {
			if (onComplete != null) {
				onComplete();
			}
			return;
		}		

		worldMap.SetActive(show);

		nodesInfoRoot.gameObject.SetActive(show);

		if (show) {

			IsMapActive = true;

			DestroyDecor();

			buddyOnMap.gameObject.SetActive(true);

			buddyOnMap.LoadRig();

			MapRoot.OnLoaded += () => InitializeMap(onComplete);

			if (decorInstance == null) {
				decorPrefab = Resources.Load("Prefabs/Map/MapRoot");
				Instantiate(decorPrefab);
				return;
			}

			decorInstance.gameObject.SetActive(true);
		} else {
			IsMapActive = false;
			DestroyDecor();
			if (onComplete != null) {
				onComplete();
			}

		}
	}

	/// <summary>
	/// MoveBuddyToMap is passed as the completion callback, so the buddy appears after
	/// InitializeMap.
	/// </summary>
	public void ShowMap() {
		ShowDecor(true, MoveBuddyToMap);
		if (OnMapOpen != null) {
			OnMapOpen();
		}
	}

	/// <summary>
	/// Leaves the decor loaded; it only removes the gate finger, stops scrolling, turns off session
	/// shaders and raises OnMapClose.
	/// </summary>
	public void HideMap() {
		EnableFingerOnGates(false);
		IsScrollEnabled = false;
		ShadersControl.SetSessionShaders(false);

		if (OnMapClose != null) {
			OnMapClose();
		}
	}

	public void UnloadZoneKingsAvatars(UserType type) {
		foreach (GUIMapZoneController controller in zoneControllers) {
			controller.UnloadZoneKing(type);
		}
	}

	public void UpdateGUIKeysOnMap(int currentZone) {
		NotificationCenter.Invoke(UPDATE_KEYS_EVENT, currentZone);
	}

	/// <summary>
	/// Indexes nodeTypes by zone number for the unlock popup.
	/// </summary>
	public void ClickGates(float cameraNextPosition, int currentZone, int keysToOpenThisGate, PriceTierManager.PriceTier price) {
		EnableFingerOnGates(false);
		UIManager.Instance.ShowUnlockPopup(currentZone, keysToOpenThisGate, nodeTypes[currentZone], price);
	}

	/// <summary>
	/// Does nothing unless OnLineSetting's IosSettingShow is on. It then opens the login popup,
	/// without the invite option, when the user is logged in to neither Facebook nor WeChat.
	/// </summary>
	public void ClickAreaKing(float cameraNextPosition, float kingXPosition, int kingOfZone, GameObject portrait) {
        if (!OnLineSetting.instance.IosSettingShow)
            return;

        if (!FB.IsLoggedIn && !WeChatManager.IsLoginWeChat) {
			FacebookLoginPopup p = UIManager.Get(UIScreens.FacebookLoginPopup) as FacebookLoginPopup;
			p.isInviteOpen = false;
			p.Open(false);
		}
	}

	public void ClickNeighbours(float offset, int currentNode) {

	}

	/// <summary>
	/// rewardNodePosition is a 0-based level index; a reward already collected is ignored.
	/// </summary>
	public void CollectReward(int rewardNodePosition) {
		if (collectedRewards[rewardNodePosition]) {
			return;
		}

		levelEntries[rewardNodePosition].NodeReward.CollectReward();

		FinishRewardCollection(rewardNodePosition);
	}

	public void CollectReward(int rewardNodePosition, NodeReward reward) {
		if (collectedRewards[rewardNodePosition]) {
			return;
		}

		reward.CollectReward();

		FinishRewardCollection(rewardNodePosition);
	}

	/// <summary>
	/// Marks index i collected when node i + 1 has at least 3 stars, then saves the list; nothing
	/// happens before the list is loaded.
	/// </summary>
	public void SetCollectReward() {
		if (collectedRewards != null) {
			for (int i = 0; i < collectedRewards.Count; i++) {
				if (Profile.Instance.MapData.GetNodeCompletedStarsForNode(i + 1, null) >= 3) {
					collectedRewards[i] = true;
				}
			}
			Profile.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
		}
	}

	public void OnOffNodeInfoRoot(bool show) {
		NodesInfoRoot.gameObject.SetActive(show);
	}

	/// <summary>
	/// Has a side effect: it moves the idle effect onto the selected node before returning the
	/// trigger hash.
	/// </summary>
	public int GetJumpOnNodeTrigger() {
		ChangeNodeIdlePosition();
		return BUDDY_JUMP_ON_NODE_HASH;
	}

	public void UpdateButtonPlayConfig() {
		mapButtonPlay.ConnectedToTransform = LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].CachedTransform;
		mapButtonPlay.GetOffset(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].InfoSide);
		mapButtonPlay.SetPosition();
	}

	public void HideButtonPlay() {
		mapButtonPlay.Hide();
	}

	/// <summary>
	/// Does nothing while the map is inactive. Otherwise it also reparents the button under
	/// NodesInfoRoot and binds it to the main map camera before positioning it.
	/// </summary>
	public void SetButtonPlayDefaultParams() {
		if (!SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsMapActive) {

			return;
		}

		mapButtonPlay.ConnectedToTransform = LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].CachedTransform;
		mapButtonPlay.transform.parent = NodesInfoRoot;
		mapButtonPlay.MainCamera = MapCameraControl.MainMapCamera;
		mapButtonPlay.CameraTransform = mapButtonPlay.MainCamera.transform;
		mapButtonPlay.GetOffset(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].InfoSide);
		mapButtonPlay.SetPosition();
	}

	/// <summary>
	/// Returns the first zone of that type, or null if none matches.
	/// </summary>
	public GUIMapZoneController GetZoneWithType(NodeTypes type) {
		return ZoneControllers.Find(x => x.CurrentZoneType == type);
	}

	public void GateReached(GUIMapZoneController control, bool immediately) {
		StartCoroutine(GateReachedCoroutine(control, immediately));
	}

	public void SetFingerParams(Transform connectTo) {
	}

	/// <summary>
	/// Adds the entry counts of every zone numbered up to currentZone to 1. With counts [10, 12,
	/// 15] and currentZone 2, the result is 1 + 10 + 12 = 23, the level number of zone 3's first
	/// node.
	/// </summary>
	public int FirstNodeIndexAfterCurrentZone(int currentZone) {
		int firstNodeInCurrentZone = 1;
		for (int i = 0; i < ZoneControllers.Count; i++) {
			if (ZoneControllers[i].CurrentZone <= currentZone) {
				firstNodeInCurrentZone += NodesPerZone[i];
			}
		}
		return firstNodeInCurrentZone;
	}

	/// <summary>
	/// Rebuilds the whole map from synced data, and only while the map is active. The reward flags
	/// are saved and then reloaded from MapData. Each entry falls into one of three states: the
	/// frontier node (AvailableNode) has its roads reset and is rebuilt with keys; passed nodes (or
	/// all nodes, when every node is set to open) get finished roads and keys; later nodes get
	/// reset roads and lose their keys.
	/// </summary>
	public void UpdateMapAfterSynch() {

		if (SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.IsMapActive) {
			if (OursParseData.FirstListReward.Count > 0 && collectedRewards != null) {
				for (int i = 0; i < OursParseData.FirstListReward.Count; i++) {
					collectedRewards[i] = OursParseData.FirstListReward[i];
				}
				Profile.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
			}
			collectedRewards = Profile.Instance.MapData.LoadRewardCollectedInfo(levelEntries.Count);

			List<GUIMapZoneController> controllers = ZoneControllers;
			for (int i = 0; i < controllers.Count; i++) {
				if (controllers[i].CurrentZone < Profile.Instance.AvailableZone) {
					controllers[i].OpenGateAfterDataLoaded();
				}
			}

			for (int i = 0; i < LevelEntries.Count; i++) {
				if (LevelEntries[i].LevelNumber == Profile.Instance.AvailableNode) {
					if (LevelEntries[i].IsUnlockedRoadOpened) {
						LevelEntries[i].IsUnlockedRoadOpened = false;
						LevelEntries[i].RoadController.StartUnlockParams();
					}
					if (LevelEntries[i].IsRoadOpened) {
						LevelEntries[i].IsRoadOpened = false;
						LevelEntries[i].RoadController.StartParams();
					}
					LevelEntries[i].DeleteNode();
					LevelEntries[i].CreateNode();
					LevelEntries[i].CreateKeys();
					LevelEntries[i].UpdateKeys(Profile.Instance.MapData.GetNodeCompletedStarsForNode(i + 1, null));
					HideLockIdleFx(GetZoneWithType(LevelEntries[i].NodeType));
				} else if (LevelEntries[i].LevelNumber < Profile.Instance.AvailableNode || GameSettings.IsAllNodesOnMapOpened) {
					LevelEntries[i].IsUnlockedRoadOpened = true;
					LevelEntries[i].RoadController.EndUnlockParams();
					LevelEntries[i].IsRoadOpened = true;
					LevelEntries[i].RoadController.EndParams();
					LevelEntries[i].DeleteNode();
					LevelEntries[i].CreateNode();
					LevelEntries[i].CreateKeys();
					LevelEntries[i].UpdateKeys(Profile.Instance.MapData.GetNodeCompletedStarsForNode(i + 1, null));
				} else {
					if (LevelEntries[i].IsUnlockedRoadOpened) {
						LevelEntries[i].IsUnlockedRoadOpened = false;
						LevelEntries[i].RoadController.StartUnlockParams();
					}
					if (LevelEntries[i].IsRoadOpened) {
						LevelEntries[i].IsRoadOpened = false;
						LevelEntries[i].RoadController.StartParams();
					}
					LevelEntries[i].DeleteNode();
					LevelEntries[i].CreateNode();
					LevelEntries[i].DeleteKeys();
				}

				// A frontier node that already has stars shows its unlocking road as finished.
				if (Profile.Instance.AvailableNode == LevelEntries[i].LevelNumber && SingletonMonoBehaviour<MissionManager>.Instance.GetNodeCompletedStars(i + 1) > 0) {
					LevelEntries[i].IsUnlockedRoadOpened = true;
					LevelEntries[i].RoadController.EndUnlockParams();
				}

				if (Profile.Instance.CurrentNode == LevelEntries[i].LevelNumber && LevelEntries[i].NeighbourInfo != null) {
					LevelEntries[i].NeighbourInfo.gameObject.SetActive(false);
				}

				// An uncollected reward on a reached node is shown, except on the current node,
				// where the buddy jumps on instead. Collected rewards and rewards on unreached
				// nodes are removed.
				if (!CollectedRewards[i] && LevelEntries[i].LevelNumber <= Profile.Instance.AvailableNode) {
					if (Profile.Instance.CurrentNode != LevelEntries[i].LevelNumber) {
						if (LevelEntries[i].RewardTransform != null) {
							LevelEntries[i].IsRewardShown = true;
						}
					} else {
						if (LevelEntries[i].RewardTransform != null) {
							LevelEntries[i].IsRewardShown = false;
						}
						LevelEntries[i].NodeAnimator.SetTrigger(GetJumpOnNodeTrigger());
					}
				} else if ((CollectedRewards[i] && LevelEntries[i].LevelNumber <= Profile.Instance.AvailableNode) || (LevelEntries[i].LevelNumber > Profile.Instance.AvailableNode)) {
					LevelEntries[i].DeleteReward();
				}
			}

			ChangeCurrentSelectedEntry(Mathf.Max(0, Profile.Instance.CurrentNode - 1));
			MapCameraControl.SetNextPosition(LevelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)].CachedTransform.localPosition.z, true);

			ForcedRecheckGates();

			ShowBuddyInWithTeleport();
			ChangeNodeIdlePosition();

            CanJumpToAnotherNode = true;
            UpdateButtonPlayConfig();
        }
	}

	public static void OnMapStuffPositionChangeEvent() {
		if (OnMapStuffPositionChange != null) {
			OnMapStuffPositionChange();
		}
	}

	/// <summary>
	/// Removes the reward visual, marks and saves the flag, updates map progress, and then starts a
	/// gate recheck.
	/// </summary>
	public void FinishRewardCollection(int rewardNodePosition) {
		levelEntries[rewardNodePosition].DeleteReward();
		collectedRewards[rewardNodePosition] = true;
		Profile.Instance.MapData.SaveRewardCollectedInfo(collectedRewards);
		Profile.Instance.MapData.UpdateMapProgress();
		RecheckGates();
	}

	/// <summary>
	/// Enabling passes the first zone's GateLock to SetFingerParams, so at least one zone must
	/// exist; disabling hides the finger.
	/// </summary>
	void EnableFingerOnGates(bool enable) {
		if (enable) {
			SetFingerParams(ZoneControllers[0].GateLock);
		} else {
			mapGateFinger.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Zone controllers found under decorRoot are sorted by object name, case-insensitively, so
	/// names set the zone order (for example "ZoneA" comes before "zoneB"). Zones are then numbered
	/// from 1, and zones below AvailableZone get their gate opened. Their entries are appended in
	/// that order, which makes levelEntries' order the level order.
	/// </summary>
	void ConnectNodes() {
		nodesPerZone = new List<int>();
		levelEntries.Clear();
		zoneControllers.Clear();
		zonesRoot.Clear();
		decorRoot.GetComponentsInChildren(zoneControllers);
		zoneControllers.Sort(new ZoneControllersComparer());
		for (int i = 0; i < zoneControllers.Count; i++) {

			nodesPerZone.Add(zoneControllers[i].ZoneEntries.Count);

			zoneControllers[i].CurrentZone = i + 1;
			if (zoneControllers[i].CurrentZone < Profile.Instance.AvailableZone) {
				zoneControllers[i].OpenGateAfterDataLoaded();
			}
			zoneControllers[i].ZoneKing.KingOfZone = i + 1;
			
			zonesRoot.Add(zoneControllers[i].transform);
			
			zoneControllers[i].CurrentZoneType = zonesType[i];
			
			for (int j = 0; j < zoneControllers[i].ZoneEntries.Count; j++) {
				levelEntries.Add(zoneControllers[i].ZoneEntries[j]);
				zoneControllers[i].ZoneEntries[j].NodeType = zonesType[i];
			}
		}

		collectedRewards = Profile.Instance.MapData.LoadRewardCollectedInfo(levelEntries.Count);
	}

	/// <summary>
	/// One false entry for each level index, rebuilt from scratch on each call.
	/// </summary>
	void GenerateRewards() {
		isRewardsCollected.Clear();

		for (int i = 0; i < levelEntries.Count; i++) {
			isRewardsCollected.Add(i, false);
		}
	}

	/// <summary>
	/// Each entry's road events are wired to the next entry: road complete creates its animated
	/// node, reward spawn shows its reward, and node opened activates it and creates keys. The
	/// first entry's own road triggers CheckFirstOpenedNode. Entries whose index is below
	/// AvailableNode minus one-if-IsNewNodeOpened open at once. For example, AvailableNode 4 with a
	/// new node opens indexes 0 to 2, and index 3 waits for its road animation.
	/// </summary>
	void EnumerateLevels() {
		for (int i = 0; i < levelEntries.Count; i++) {
			GUILevelEntryNew entry = levelEntries[i];

			entry.LevelNumber = i + 1;

			if (i > 0) {
				levelEntries[i - 1].RoadController.RoadCompleteEvent += entry.CreateAnimatedNodeWithType;
				levelEntries[i - 1].RoadController.RewardSpawnEvent += entry.DisplayReward;
				levelEntries[i - 1].RoadController.NodeOpenedEvent += entry.ChangeNodeToActiveWithAnimation;
				levelEntries[i - 1].RoadController.NodeOpenedEvent += entry.CreateKeys;
			}

			if (i == 0) {
				levelEntries[i].RoadController.NodeOpenedEvent += entry.CheckFirstOpenedNode;
			}

			if (Profile.Instance.AvailableNode - (Profile.Instance.MapData.IsNewNodeOpened ? 1 : 0) > i) {
				entry.ChangeNodeToActiveWithAnimation();
				entry.CreateKeys();
				if (i > 0) {
					levelEntries[i - 1].IsUnlockedRoadOpened = levelEntries[i - 1].IsRoadOpened = true;
					levelEntries[i - 1].RoadController.EndUnlockParams();
					levelEntries[i - 1].RoadController.EndParams();
				}
			}

			entry.onLevelSelected += LevelSelected;
		}

		for (int i = 0; i < zoneControllers.Count; i++) {
			for (int j = 0; j < zoneControllers[i].ZoneEntries.Count; j++) {
				zoneControllers[i].ZoneEntries[j].ZoneLevelNumber = j + 1;
				zoneControllers[i].ZoneEntries[j].ZoneNumber = i + 1;
			}
		}
	}

	/// <summary>
	/// Taps are ignored while jumping is locked. A reachable node changes CurrentNode, and the move
	/// itself is left to HandleOnCurrentNodeChanged. Tapping the current node sends the buddy to
	/// the lobby. A locked node plays its push animation and sound.
	/// </summary>
	void LevelSelected(int levelNumber) {
		if (CanJumpToAnotherNode) {

			Profile.Instance.JustStartGame = true;

			if (Profile.Instance.AvailableNode >= levelNumber) {
				SoundsManager.Play("NodeClick");

				if (OnNodeSelected != null) {
					OnNodeSelected();
				}

				if (Profile.Instance.CurrentNode != levelNumber) {

					Profile.Instance.CurrentNode = levelNumber;
				} else {
					ShowBuddyOut();
				}
				CanJumpToAnotherNode = false;
			} else {
				levelEntries[levelNumber - 1].NodeAnimator.SetTrigger(NODE_PUSH_HASH);
				SoundsManager.Play("LockedNodeClick");
			}
		}
	}

	/// <summary>
	/// Locks jumping before starting NodeChange, so a second change cannot start another move while
	/// one is running; the play button is updated either way.
	/// </summary>
	private void HandleOnCurrentNodeChanged() {

		if (CanJumpToAnotherNode) {
			CanJumpToAnotherNode = false;
			StartCoroutine(NodeChange());
		}
		UpdateButtonPlayConfig();
	}



	bool isTimeToCollectReward;

	/// <summary>
	/// While this is true, TimeToCollectReward keeps waiting; setting it to true also unlocks the
	/// scene.
	/// </summary>
	public bool IsTimeToCollectReward {
		get {
			return isTimeToCollectReward;
		}
		set {
			isTimeToCollectReward = value;
			if (isTimeToCollectReward) {
				UIManager.Instance.lockScene(false, false);
			}
		}
	}

	/// <summary>
	/// Locks the scene, waits 0.3 s, polls every 0.1 s until IsTimeToCollectReward is false, then
	/// unlocks the scene and runs the callback.
	/// </summary>
	private IEnumerator TimeToCollectReward(Action onFinished) {
		UIManager.Instance.lockScene(true, true);
		yield return new WaitForSeconds(0.3f);
		while (IsTimeToCollectReward) {
			yield return new WaitForSeconds(0.1f);
		}
		UIManager.Instance.lockScene(false, false);
		if (onFinished != null) {
			onFinished();
		}
	}


    /// <summary>
    /// Buddy leaves the old node, waits APPEAR_ANIM_TIME, switches the selected entry to the
    /// profile's current node, appears there, waits 0.35 s more, then goes to the lobby. Touches
    /// are blocked for the whole sequence.
    /// </summary>
    private IEnumerator NodeChange()
    {
        if (OnNodeChangeWithBlockTouches != null)
        {
            OnNodeChangeWithBlockTouches(true);
        }

        currentSelectedEntry.ShowFXOnNode(BuddyTeleportInFx);
        currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_FROM_NODE_HASH);
        buddyOnMap.BuddyDisappear();
        nodeIdleFx.gameObject.SetActive(false);

        yield return new WaitForSeconds(APPEAR_ANIM_TIME);

        if (CurrentSelectedEntry.RewardTransform != null)//for case where player earn new reward while goes to new node
        {
            CurrentSelectedEntry.IsRewardShown = true;
        }

        // The node being left shows its neighbour info again; the newly selected node hides its
        // own below.
        if (currentSelectedEntry.NeighbourInfo != null)
        {
            currentSelectedEntry.NeighbourInfo.gameObject.SetActive(true);
            currentSelectedEntry.NeighbourInfo.SetPosition();
        }

        CurrentSelectedEntry = levelEntries[Mathf.Max(0, Profile.Instance.CurrentNode - 1)];

        if (currentSelectedEntry.NeighbourInfo != null)
        {
            currentSelectedEntry.NeighbourInfo.gameObject.SetActive(false);
        }

        HideButtonPlay();

        if (CurrentSelectedEntry.RewardTransform != null)
        {
            CurrentSelectedEntry.IsRewardShown = false;
        }
        float time = 0.35f;

        ChangeNodeIdlePosition();

        Teleport();
        ShowBuddyIn();
        FireOnMoveToLobby();


        yield return new WaitForSeconds(time);



        MoveBuddyToLobby();



        if (OnNodeChangeWithBlockTouches != null)
        {
            OnNodeChangeWithBlockTouches(false);
        }
    }

    /// <summary>
    /// Plays the arrival effect and jump-on trigger on the selected node, and shows the idle
    /// effect.
    /// </summary>
    public void ShowBuddyIn() {
		currentSelectedEntry.ShowFXOnNode(BuddyTeleportOutFx);
		buddyOnMap.BuddyAppear();
		currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_ON_NODE_HASH);
		SoundsManager.Play("TeleportOnNode");

		nodeIdleFx.gameObject.SetActive(true);
	}

	private void FireOnMoveToLobby() {
		if (OnMoveToLobby != null) {
			OnMoveToLobby();
		}		
	}

	public void ShowBuddyOut() {
		StartCoroutine(ShowBuddyOutCoroutine());
	}

	/// <summary>
	/// Same leave-node steps as NodeChange, but the selection stays; the lobby move follows after
	/// the wait.
	/// </summary>
	private IEnumerator ShowBuddyOutCoroutine() {
		currentSelectedEntry.ShowFXOnNode(BuddyTeleportInFx);
		currentSelectedEntry.NodeAnimator.SetTrigger(BUDDY_JUMP_FROM_NODE_HASH);
		buddyOnMap.BuddyDisappear();
		nodeIdleFx.gameObject.SetActive(false);

		FireOnMoveToLobby();

		yield return new WaitForSeconds(0.42000002f);

		MoveBuddyToLobby();
	}

	/// <summary>
	/// Puts the idle effect at the origin of the selected node; does nothing before a node is
	/// selected.
	/// </summary>
	public void ChangeNodeIdlePosition() {
		if (currentSelectedEntry != null) {
			nodeIdleFx.transform.parent = currentSelectedEntry.CachedTransform;
			nodeIdleFx.transform.localPosition = Vector3.zero;
		}
	}

	public void HideLockIdleFx(GUIMapZoneController control) {
		control.GateLockIdleFx.gameObject.SetActive(false);
	}

	/// <summary>
	/// Also runs on leaderboard changes, but returns early while the map is inactive.
	/// </summary>
	private void CreateInfoForNodes() {
		if (!IsMapActive) {
			return;
		}

		foreach (GUILevelEntryNew entry in levelEntries) {
			entry.CreateInfo();
			entry.UpdateInfoData();
		}
	}

	public void UpdateZoneKingsAvatars() {
		if (OnZoneKingsChanged != null) {
			OnZoneKingsChanged();
		}
	}

	public void UpdateUsersInfoAfterLogOut() {
		foreach (GUILevelEntryNew entry in levelEntries) {
			entry.UpdateInfoData();
		}
	}

	/// <summary>
	/// With immediately false, it plays the reached-gate effect and counts frame time until
	/// gateReachedTime has passed; with true, the lock idle effect shows at once.
	/// </summary>
	private IEnumerator GateReachedCoroutine(GUIMapZoneController control, bool immediately) {
		if (!immediately) {

			control.PlayReachedGateFx();

			float timer = 0f;
			while (timer < gateReachedTime) {
				yield return null;
				timer += Time.deltaTime;
			}
		}
		control.GateLockIdleFx.gameObject.SetActive(true);
	}

	/// <summary>
	/// Index AvailableNode minus 2 is the node before the available one: AvailableNode 5 gives node
	/// 4's z position. Below 2, the result is float.MinValue.
	/// </summary>
	private float GetCameraPositionToSetAfterUnlockNode() {
		float position = float.MinValue;
		int unlockedNodeNumber = Profile.Instance.AvailableNode - 2;

		if (unlockedNodeNumber >= 0) {
			position = LevelEntries[unlockedNodeNumber].CachedTransform.localPosition.z;
		}

		return position;
	}

	/// <summary>
	/// Raises the event only; no map state changes, unlike ShowMap and HideMap.
	/// </summary>
	public void MapOpen()
	{
		if (OnMapOpen != null)
		{
			OnMapOpen();
		}
	}

	public void MapClose()
	{
		if (OnMapClose != null)
		{
			OnMapClose();
		}
	}

	/// <summary>
	/// Orders zones by GameObject name, case-insensitively, for ConnectNodes.
	/// </summary>
	public class ZoneControllersComparer : IComparer<GUIMapZoneController> {
		
		int IComparer<GUIMapZoneController>.Compare(GUIMapZoneController x, GUIMapZoneController y) {
			return (new CaseInsensitiveComparer()).Compare(x.name, y.name);
		}

	}

}
