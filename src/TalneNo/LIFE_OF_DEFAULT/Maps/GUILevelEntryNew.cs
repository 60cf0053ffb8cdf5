/*
 * Represents one map node and its visuals. CurrentNodeState builds the node object from prefabs,
 * while the reward, neighbour info and keys objects are created lazily from pooled prefabs held by
 * GUIMapLevelsControllerNew. Profile.Instance (AvailableNode, CurrentNode, MapData) decides which
 * prefab is used and what is shown. The keys controller's selectionLevel event drives
 * CheckInSceneByEulerAngles, which hides parts of the node by camera angle and distance. The
 * Delete methods detach pooled objects and return them to the pool, and the node object itself is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUILevelEntryNew : MonoBehaviour
{
    private const float TIME_COOF = 0.2f;

    /// <summary>
    /// Receives levelNumber when the node's button is clicked or LevelSelected is called.
    /// </summary>
    public Action<int> onLevelSelected;

    #region display
    [SerializeField]
    GameObject levelButton;
    [SerializeField]
    InfoPosition infoSide;
    [SerializeField]
    NodeRotateParams nodeRotation;
    #endregion

    #region content
    /// <summary>
    /// Treated as 1-based. RewardTransform reads CollectedRewards[LevelNumber - 1], so the number
    /// must be at least 1 before a reward is requested.
    /// </summary>
    int levelNumber = 0;
    int zoneLevelNumber;

    private Transform cachedTransform;

    NodeTypes nodeType;

    #region objects
    GameObject nodeObject;
    Animator nodeAnimator;
    MapRoadController roadController;
    MapNodeInfoController neighbourInfo;
    MapNodeKeyController keysControl;
    Transform reward;
    #endregion
    #endregion

    NodeState currentNodeState;

    readonly int BOUNCE_OPENED_NODE_HASH = Animator.StringToHash("unlockNode");
    readonly int SCALE_REWARD_HASH = Animator.StringToHash("StartScale");
    readonly int SCALE_REWARD_ON_NODE_OPEN_HASH = Animator.StringToHash("StartScaleNodeUnlock");

    /// <summary>
    /// Remembers the last value set through IsRewardShown, so that camera-angle visibility changes
    /// do not bring back a reward that was deliberately hidden.
    /// </summary>
    bool isRewardShow = true;

    NodeReward nodeReward;
    Text textLevelNumber;

    #region property
    public MapNodeInfoController NeighbourInfo { get { return neighbourInfo; } }
    public int ZoneLevelNumber { get; set; }
    public Animator NodeAnimator { get { return nodeAnimator; } }
    public InfoPosition InfoSide { get { return infoSide; } }
    public int LevelNumber
    {
        get
        {
            return levelNumber;
        }
        set
        {
            if (levelNumber != value)
            {
                levelNumber = value;
            }
        }
    }

    public int ZoneNumber { get; set; }

    /// <summary>
    /// Caches the transform on first read; all spawned children are parented to it.
    /// </summary>
    public Transform CachedTransform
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

    public MapRoadController RoadController
    {
        get
        {
            if (roadController == null)
            {
                roadController = GetComponent<MapRoadController>();
            }
            return roadController;
        }
    }

    public bool IsRoadOpened { get; set; }
    public bool IsUnlockedRoadOpened { get; set; }

    public NodeTypes NodeType
    {
        get { return nodeType; }
        set { nodeType = value; }
    }

    public MapNodeKeyController KeysControl { get { return keysControl; } }

    // one NodeReward per node
    public bool[] RewardAvailability { get; } = new bool[1];
    public bool[] IsRewardCollected { get; } = new bool[1];
    public int RewardsCount { get { return RewardAvailability.Length; } }
    /// <summary>
    /// For example, with AvailableNode 5, levels 1 to 5 are available.
    /// </summary>
    public bool IsAvailable { get { return LevelNumber <= Profile.Instance.AvailableNode; } }
    public List<GUILevelEntryNew> NextLevels { get; } = new List<GUILevelEntryNew>();

    /// <summary>
    /// Local offset handed to the keys controller in CreateKeys.
    /// </summary>
    static readonly Vector3 keysPos = new Vector3(0, 0.32f, -1.62f);

    /// <summary>
    /// Yaw in degrees for animated nodes: Horizontal rotation uses 90, any other value uses 0.
    /// </summary>
    static int vertical   = 0;
    static int horizontal = 90;

    public bool IsRewardShown
    {
        get
        {
            // Reading RewardTransform may create the reward object as a side effect.
            if (RewardTransform != null)
            {
                return RewardTransform.gameObject.activeSelf;
            }
            
            return false;
        }
        set
        {
            // The setter dereferences RewardTransform directly, so it expects a reward object to
            // exist, meaning the reward for this level is not yet collected.
            if (value == true)
            {
                RewardTransform.gameObject.SetActive(true);
                PlayeRewardScaleAnimation(SCALE_REWARD_HASH);
            }
            else
            {
                RewardTransform.gameObject.SetActive(false);
            }

            isRewardShow = value;
        }
    }

    public NodeReward NodeReward
    {
        get
        {
            // Built from reward JSON looked up by this GameObject's name. If GenerateRewardForNode
            // returns null, the lookup repeats on each access.
            if (nodeReward == null)
            {
                CompleteNodeRewardData rewardData = MapNodeRewardControl.GetRewardParamsFromJson(SingletonMonoBehaviour<TextParserManager>.Instance.GetNodeRewardsData(name));

                nodeReward = GenerateRewardForNode(rewardData);
            }

            return nodeReward;
        }
    }

    public Transform RewardTransform
    {
        get
        {
            // Creates the reward only when none exists and the controller's entry for this level
            // is not collected. For example, level 3 checks CollectedRewards[2].
            if (reward == null && !SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CollectedRewards[LevelNumber-1])
            {
                reward = ObjectPoolHelper.Clone(NodeReward.RewardObject, false).transform;
                reward.parent = CachedTransform;
                reward.localPosition = Vector3.zero;
                
                // The current node starts with its reward hidden. The setter reads RewardTransform
                // again, but reward is already assigned, so no second clone is made.
                if (levelNumber == Profile.Instance.CurrentNode)
                {
                    IsRewardShown = false;
                }
            }
            return reward;
        }
    }

    public NodeState CurrentNodeState
    {
        get { return currentNodeState; }
        set
        {
            // The node is rebuilt when the state changes or when no node object exists, so
            // assigning the same state after DeleteNode still rebuilds it.
            if (currentNodeState != value || nodeObject == null)
            {
                currentNodeState = value;

                // The old node object goes before its replacement is built, so only one is ever
                // parented here.
                DeleteNode();

                if (value == NodeState.Animated)
                {
                    // The animated variant is pooled and gets type materials and yaw here.
                    // nodeAnimator stays null after DeleteNode, so BounceOpenedNode does nothing
                    // for animated nodes.
                    nodeObject = ObjectPoolHelper.Clone(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeAnimatedPrefabLinks.gameObject, false);

                    nodeObject.GetComponent<MapNodeAnimatedChange>().UpdateMats(nodeType);

                    nodeObject.transform.eulerAngles = new Vector3(0, nodeRotation == NodeRotateParams.Horizontal ? horizontal : vertical, 0);
                }
                else
                {
                    // The node counts as opened when its level is at or below AvailableNode, less
                    // one while a new node has just been opened. For example, AvailableNode 7 with
                    // IsNewNodeOpened gives levels 1 to 6, so the newest node keeps its closed
                    // look.
                    var levelNumberCondition = LevelNumber <= Profile.Instance.AvailableNode - (Profile.Instance.MapData.IsNewNodeOpened? 1 : 0);
                    // The prefab is chosen by the opened flag and by whether this is level 1.
                    nodeObject = Instantiate(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.GetNodeLinkByType(levelNumberCondition, levelNumber == 1));

                    nodeAnimator = nodeObject.GetComponent<Animator>();

                    // Opened nodes show their level number; closed nodes get materials for their
                    // node type instead.
                    if (levelNumberCondition)
                    {
                        if (textLevelNumber == null)
                        {
                            textLevelNumber = nodeObject.GetComponent<NodeNumber>().Number;
                        }                        
                        textLevelNumber.text = LevelNumber.ToString();
                        textLevelNumber.name = "nodeName_level";
                    }
                    else
                    {
                        nodeObject.GetComponent<MapNodeAnimatedChange>().UpdateMats(nodeType);
                    }

                    NodeRotate nodeRotate = nodeObject.GetComponent<NodeRotate>();

                    if (nodeRotate != null)
                    {
                        nodeRotate.Rotate(nodeRotation);
                    }
                }

                // Parents the new node to this entry and centres it on the entry's position.
                nodeObject.transform.parent = CachedTransform;
                nodeObject.transform.localPosition = Vector3.zero;
            }
        }
    }
    #endregion

    void Start()
    {
        if (levelButton == null)
        {
            // Falls back to the first child Button when no button is assigned. Clicks reach
            // LevelSelect through UIEventListener.
            levelButton = GetComponentInChildren<Button>().gameObject;
        }
        levelButton.name = "levelButton_XXXX";

        UIEventListener.Get(levelButton).onClick += LevelSelect;
    }

    void OnDisable()
    {
        if (reward != null)
        {
            // Restores the reward's scale to one and returns the neighbour info panel to the pool
            // whenever the node is disabled.
            reward.localScale = Vector3.one;
        }

        DeleteInfo();
    }

    public void LevelSelect(GameObject obj)
    {
        // Logs the click with this node's level before notifying listeners.
        DlogManager.DlogButtonOnClick("MapUI.Node-" + levelNumber);
        LevelSelected();
    }

    public void LevelSelected()
    {
        FireOnLevelSelected();
    }

    public void ChangeNodeToActiveWithAnimation()
    {
        // The order matters: building the Default node sets nodeAnimator, which BounceOpenedNode
        // needs.
        CurrentNodeState = NodeState.Default;
        BounceOpenedNode();
    }

    public void DisplayReward()
    {
        // Unlike the IsRewardShown setter, this plays the node-unlock scale trigger plus spawn FX
        // and leaves isRewardShow unchanged.
        if (RewardTransform != null)
        {
            RewardTransform.gameObject.SetActive(true);
            PlayeRewardScaleAnimation(SCALE_REWARD_ON_NODE_OPEN_HASH);
            
            ShowFXOnNode(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.RewardSpawnFx);
        }
    }

    public void BounceOpenedNode()
    {
        if (nodeAnimator != null)
        {
            // The trigger fires only when the node prefab's animator declares that parameter.
            if (nodeAnimator.ContainsParam(BOUNCE_OPENED_NODE_HASH))
            {
                nodeAnimator.SetTrigger(BOUNCE_OPENED_NODE_HASH);
            }

            //play FX on unlocked nodes
            if (LevelNumber <= Profile.Instance.CurrentNode + 4 && LevelNumber > Profile.Instance.CurrentNode - 2)
            {
                ShowFXOnNode(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.UnlockedNodeFx);
            }
        }
    }

    public void CreateNode()
    {
        CurrentNodeState = NodeState.Default;
    }

    public void CreateAnimatedNodeWithType()
    {
        // Clears the new-node flag before switching to the animated state.
        if (Profile.Instance.MapData.IsNewNodeOpened)
        {
            Profile.Instance.MapData.SetNodesRoadsUpdated();
        }
        CurrentNodeState = NodeState.Animated;
    }

    public void CreateInfo()
    {
        // A null list drops any existing panel. A panel is created only when none exists and the
        // list has entries, so an existing panel stays when the list is empty but not null.
        List<User> info = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNeighbours(LevelNumber, false);
        if (neighbourInfo != null && info == null)
        {
            DeleteInfo();
        }

        if (neighbourInfo == null && info != null && info.Count > 0)
        {
            // The panel is pooled and parented under the shared info root, not the node. It
            // follows this node's transform through the camera references set below.
            neighbourInfo = ObjectPoolHelper.Clone(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeInfo.gameObject, false).GetComponent<MapNodeInfoController>();

            neighbourInfo.transform.parent = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodesInfoRoot;
            neighbourInfo.ConnectedToTransform = CachedTransform;
            neighbourInfo.MainCamera = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.MainMapCamera;
            neighbourInfo.CameraTransform = neighbourInfo.MainCamera.transform;
            neighbourInfo.CamerasRootTransform = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.MapCameraControl.transform;
            neighbourInfo.NodeNumber = LevelNumber;
            neighbourInfo.SetOffset(infoSide);
            neighbourInfo.SetPosition();
            
            // The current node's panel is created hidden.
            if (levelNumber == Profile.Instance.CurrentNode)
            {
                neighbourInfo.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateInfoData()
    {
        List<User> info = SingletonMonoBehaviour<LeaderboardManager>.Instance.GetNeighbours(LevelNumber, false);

        if (neighbourInfo != null && info != null && info.Count > 0)
        {
            // Shows the default avatar first. The callback replaces it with the chosen user's
            // avatar once that loads.
            NeighbourInfo.FriendsFaceRenderer.sprite = Sprite.Create(User.DefaultAvatar, new Rect(0, 0, User.DefaultAvatar.width, User.DefaultAvatar.height), new Vector2(0, 0));
            // Prefers the first friend and otherwise takes the first neighbour.
            User user = info.Find(t => t.UserType == UserType.Friend);
            if (user == null)
            {
                user = info[0];
            }
            user.LoadAvatar((texture =>
{
    // neighbourInfo is checked again because the panel may have been returned to the pool before
    // the avatar arrived.
    if (texture != null && neighbourInfo != null)
    {
        NeighbourInfo.FriendsFaceRenderer.sprite = Sprite.Create((Texture2D)texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
    }
}));
        }
        else if (neighbourInfo != null)
        {
            if (info == null || info.Count == 0)
            {
                DeleteInfo();
            }
        }
    }

    public void CreateKeys()
    {
        // Deleting first keeps a single keys controller and a single subscription per node.
        DeleteKeys();
        
        var tmpGameObject = ObjectPoolHelper.Clone(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeKeys.gameObject, false);
        
        keysControl = tmpGameObject.GetComponent<MapNodeKeyController>();
        keysControl.SetStarsConfig(SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.CameraPosition, CachedTransform, keysPos);
        
        keysControl.selectionLevel += CheckInSceneByEulerAngles;
    }

    void CheckInSceneByEulerAngles(float ax, float distance)
    {
        // Visible only for an x angle strictly between 15 and 89 degrees and a distance under 60.
        // For example, 45 degrees at distance 30 is visible; 10 degrees is not.
        var angle = ax > 15 && ax < 89 && distance < 60;

        if (textLevelNumber != null)
        {
            textLevelNumber.gameObject.SetActive(angle);
        }

        if (nodeObject != null)
        {
            nodeObject.SetActive(angle);
        }
        if (reward != null)
        {
            // Equivalent to angle being false or isRewardShow being true. An out-of-view reward is
            // always hidden, and an in-view one returns only if it was not deliberately hidden.
            if ((angle && isRewardShow) || (!angle))
            {
                reward.gameObject.SetActive(angle);
            }
        }

        // This is reached only while keysControl exists, through its own event or CheckInScene.
        keysControl.tranStar.gameObject.SetActive(angle);
        levelButton.gameObject.SetActive(angle);
    }

    public void CheckInScene()
    {
        if (keysControl != null)
        {
            // Uses the keys object's local x rotation and its world distance to its Target.
            CheckInSceneByEulerAngles(keysControl.transform.localEulerAngles.x, Vector3.Distance(keysControl.transform.position, keysControl.Target.transform.position));
        }
    }

    public void UpdateKeys(int keysCount)
    {
        if(KeysControl != null)
        {
            KeysControl.CurrentKeys = keysCount;
        }
    }

    public void DeleteKeys()
    {
        if (keysControl != null)
        {
            // Unsubscribes before pooling so that a reused keys object no longer calls back into
            // this node.
            keysControl.selectionLevel -= CheckInSceneByEulerAngles;
            keysControl.transform.parent = null;
            ObjectPoolHelper.ReturnToPool(keysControl.gameObject);
            keysControl = null;
        }
    }
    
    public void AddNextLevels(Transform node)
    {
        // GetComponentsInChildren includes this node itself, so self is skipped; duplicates are
        // skipped as well.
        foreach (GUILevelEntryNew level in node.GetComponentsInChildren<GUILevelEntryNew>())
        {
            if (level != this && !NextLevels.Contains(level))
            {
                NextLevels.Add(level);
            }
        }
    }

    public void ReplaceWithNeighbour(bool isOpened)
    {
        if (isOpened)
        {
            CreateInfo();
        }
        else
        {
            DeleteInfo();
        }
    }

    public void DeleteNode()
    {
        if (nodeObject != null)
        {
            // Destroyed outright rather than pooled. Unity then compares nodeObject equal to null,
            // which lets CurrentNodeState rebuild it.
            DestroyImmediate(nodeObject);
            nodeAnimator = null;
        }
    }

    public void DeleteInfo()
    {
        if (neighbourInfo != null)
        {
            // Detached before pooling so the pooled panel no longer moves or deactivates with this
            // node.
            neighbourInfo.transform.parent = null;
            ObjectPoolHelper.ReturnToPool(neighbourInfo.gameObject);

            neighbourInfo = null;
        }
    }

    public void DeleteReward()
    {
        if (reward != null)
        {
            reward.parent = null;
            ObjectPoolHelper.ReturnToPool(reward.gameObject);

            reward = null;
        }
    }

    public void ShowFXOnNode(GameObject fx)
    {
        if (fx != null)
        {
            // The FX is parented to the shared FX root at the node's world position, so it
            // outlives this node's objects.
            Transform newFX = ObjectPoolHelper.Clone(fx, false).transform;

            newFX.parent = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.NodeFXParent;
            newFX.position = CachedTransform.position;
        }
    }

    public void CheckFirstOpenedNode()
    {
        // GUIMapHintsControl listens for this notification while the map is shown and the tutorial
        // is incomplete.
        NotificationCenter.Invoke("FIRST_NODE_OPENED");
    }

    public static NodeReward GenerateRewardForNode(CompleteNodeRewardData data)
    {
        // The four booster types share GenerateBoosterReward. An unknown type logs an error and
        // yields null.
        switch (data.type)
        {
            case NodeRewardType.BoosterAmmo:
                return GenerateBoosterReward(BoosterType.AmmoBonus, data);

            case NodeRewardType.BoosterHeadstart:
                return GenerateBoosterReward(BoosterType.Headstart, data);

            case NodeRewardType.BoosterMultiplier:
                return GenerateBoosterReward(BoosterType.BonusMultiplier, data);

            case NodeRewardType.Energy:
                return GenerateBoosterReward(BoosterType.Energy, data);

            case NodeRewardType.Coins:
                CoinsReward coinsReward = new CoinsReward();                
                coinsReward.SetConfigData(data);

                return coinsReward;

            case NodeRewardType.Gems:
                GemsReward gemsReward = new GemsReward();
                gemsReward.SetConfigData(data);
                return gemsReward;

            default:
                CustomDebug.LogError("GUILevelEntryNew -> GenerateRewardForNode : can't gerenate reward for node - ");
                return null;
        }
    }

    static NodeReward GenerateBoosterReward(BoosterType type, CompleteNodeRewardData data)
    {
        BoosterReward reward = new BoosterReward();
        reward.RewardType = type;
        reward.SetConfigData(data);

        return reward;
    }

    void PlayeRewardScaleAnimation(int hashName)
    {
        // Does nothing when there is no reward or the reward has no Animator.
        if (reward != null)
        {
            Animator rewardAnimator = reward.GetComponent<Animator>();

            if (rewardAnimator != null)
            {
                rewardAnimator.SetTrigger(hashName);
            }
        }
    }

    void FireOnLevelSelected()
    {
        if (onLevelSelected != null)
        {
            onLevelSelected(levelNumber);
        }
    }
}
