using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Class which is used for storing map info.
/// </summary>
public class MapData 
{
	/// <summary>
	/// Max count of zones.
	/// </summary>
	private const int MAX_ZONE = 5;

	/// <summary>
	/// Used as AvailableNode when every node is forced open.
	/// </summary>
	public static int MAX_NODE = 53;

	private const string CURRENT_NODE_KEY = "NodeKey";
	private const string CURRENT_ZONE_KEY = "ZoneKey";
	private const string AVAILABLE_NODE_KEY = "AvailableNodeKey";
	private const string AVAILABLE_ZONE_KEY = "AvailableZoneKey";

	private const string COLLECTED_REWARDS = "RewardsCollected";
	private const string NODE_STARS = "NodeKeys";
	private const string INVITED_FRIENDS = "InvitedFriends";

	private const string NODES_SCORES = "NodesScores";

	/// <summary>
	/// Zone of map.
	/// </summary>
	private int currentZone = 0;
	/// <summary>
	/// Node of map.
	/// </summary>
	private int currentNode = 0;

	/// <summary>
	/// Shows the node at which road need to start openning.
	/// </summary>
	private int availableNode = 0;
	private int availableZone = 0;

	/// <summary>
	/// Holds the AvailableNode value from before the latest set. IsNewNodeOpened compares against
	/// it.
	/// </summary>
	private int previousAvailibleNode = 0;

	/// <summary>
	/// Gets or sets current zone.
	/// </summary>
	/// <value>The current zone.</value>
	public int CurrentZone
	{
		get
		{
			return this.currentZone;
		}

		set 
		{
			if(this.currentZone != value)
			{
				this.currentZone = value;
				CustomPlayerPrefs.SetInt(CURRENT_ZONE_KEY, this.currentZone, true);
			}
		}
	}

	/// <summary>
	/// Gets or sets current node.
	/// </summary>
	/// <value>The current node.</value>
	public int CurrentNode
	{
		get
		{
			return this.currentNode;
		}
		
		set 
		{
			if(this.currentNode != value)
			{
				this.currentNode = value;
				CustomPlayerPrefs.SetInt(CURRENT_NODE_KEY, this.currentNode, true);
			}
		}
	}

	/// <summary>
	/// Gets or sets available node.
	/// </summary>
	/// <value>The available node.</value>
	public int AvailableNode
	{
		get
		{
			return this.availableNode;
		}
		
		set 
		{
			// Every set records the prior value, even when the new value is the same. A repeated
			// assignment therefore makes IsNewNodeOpened false.
			previousAvailibleNode = availableNode;

			this.availableNode = value;
			if(this.availableNode != previousAvailibleNode)
			{
				CustomPlayerPrefs.SetInt(AVAILABLE_NODE_KEY, this.availableNode, true);
			}
		}
	}

	/// <summary>
	/// Gets or sets available zone.
	/// </summary>
	/// <value>The available zone.</value>
	public int AvailableZone 
	{
		get 
		{
			return this.availableZone;
		}
		set
		{
			if(availableZone != value)
			{
				this.availableZone = value;
				CustomPlayerPrefs.SetInt(AVAILABLE_ZONE_KEY, this.availableZone, true);
			}
		}
	}

	/// <summary>
	/// Stays true after AvailableNode changes until SetNodesRoadsUpdated syncs the previous value.
	/// It is always false when all nodes are forced open.
	/// </summary>
	public bool IsNewNodeOpened { get { return (previousAvailibleNode != AvailableNode && false == GameSettings.IsAllNodesOnMapOpened); } }
	public int UnlockedRoadShowedOnNode { get; set; }

	public string CollectedRewards
	{
		get
		{
			return CustomPlayerPrefs.GetString(COLLECTED_REWARDS);
		}
		set
		{
			CustomPlayerPrefs.SetString(COLLECTED_REWARDS, value, true);
		}
	}
	
	public Dictionary<int, int> NodesScores
	{
		get
		{
			// Deserializes on every read and returns a fresh dictionary, so edits must be saved
			// back through SavaNodesScores.
			string serializedStars = CustomPlayerPrefs.GetString(NODES_SCORES);

			if(!serializedStars.Equals(string.Empty))
			{
				return Json.Deserialize<Dictionary<int, int>>(serializedStars);
			}
			else
			{
				// On first read, seeds keys 1..Nodes.Length with score 0 and saves them, so later
				// lookups find every node.
				Dictionary<int, int> tempNodeStars = new Dictionary<int, int>();

				for(int index = 0; index < SingletonMonoBehaviour<MissionManager>.Instance.Nodes.Length; index++)
				{
					tempNodeStars.Add(index + 1, 0);
				}

				SavaNodesScores(Json.Serialize(tempNodeStars));

				return tempNodeStars;
			}
		}
	}

	public int GlobalScore
	{
		get
		{
			int sum = 0;
			foreach (var item in NodesScores)
			{
				sum += item.Value;
			}
			return sum;
		}
	}

	public int TotalNodeStarsCount
	{
		get
		{
            int sum = 0;
			foreach (int each in NodeStars.Values)
			{
				sum += each;
			}
			return sum;			
		}
	}

	public Dictionary<int, int> NodeStars
	{
		get
		{
			string serializedStars = CustomPlayerPrefs.GetString(NODE_STARS);

			if(!serializedStars.Equals(string.Empty))
			{
				// Unlike NodesScores, an empty value yields an empty dictionary and nothing is
				// saved.
				return Json.Deserialize<Dictionary<int, int>>(serializedStars);
			}
			else
			{
				return new Dictionary<int, int>();
			}
		}
	}

	private GUIMapLevelsControllerNew cachedMapController;
	private GUIMapLevelsControllerNew CachedMapController
	{
		get
		{
			if(cachedMapController == null)
			{
				cachedMapController = SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance;
			}
			return cachedMapController;
		}
	}

	public void SavaNodesScores(string serialized)
	{
		CustomPlayerPrefs.SetString(NODES_SCORES, serialized, true);
	}

	public int GetScoreForNode(int node)
	{
		if(NodesScores.ContainsKey(node))
		{
			return NodesScores[node];
		}
		CustomDebug.LogError("Wrong node number - " + node);
		return 0;
	}

	public void SetScoreForNode(int node,int score)
	{
		Dictionary<int, int> tempNodeScores = NodesScores;
		// Unknown node numbers are ignored without saving or logging.
		if(tempNodeScores.ContainsKey(node))
		{
			tempNodeScores[node] = score;
			SavaNodesScores(MiniJSON.Json.Serialize(tempNodeScores));
		}
	}
	public void SetScoreForNode(Dictionary<int,int> scores)
	{
		string serializedStars = MiniJSON.Json.Serialize(scores);
		
		SavaNodesScores(serializedStars);
	}

	/// <summary>
	/// Initializes all stuff.
	/// </summary>
	public void LoadMapData()
	{
		Reset();
		
		// Load node.
		this.CurrentNode = CustomPlayerPrefs.GetInt(CURRENT_NODE_KEY, 1);
		// Both default to 1 when nothing is stored.
		this.CurrentZone = CustomPlayerPrefs.GetInt(CURRENT_ZONE_KEY, 1);
		

		if (GameSettings.IsAllNodesOnMapOpened)
		{
			AvailableNode = MAX_NODE;
			AvailableZone = MAX_ZONE;
		}
		else
		{
			this.AvailableNode = CustomPlayerPrefs.GetInt(AVAILABLE_NODE_KEY, 1);
			this.AvailableZone = CustomPlayerPrefs.GetInt(AVAILABLE_ZONE_KEY, 1);
			// Syncing here keeps a freshly loaded game from reporting a newly opened node.
			previousAvailibleNode = AvailableNode;
		}
	}

	/// <summary>
	/// Sets node completed stars.
	/// </summary>
	/// <returns>The node completed stars for current node.</returns>
	/// <param name="nodeStar">Node star.</param>
	/// <param name="node">Node number.</param>
	public void SetNodeCompletedStarsForNodeNumber(int nodeStar, int nodeNumber)
	{
		Dictionary<int, int> tempNodeStars = NodeStars;

		// An existing entry is overwritten even with 0, but a new node is added only when it has
		// at least one star.
		if (tempNodeStars.ContainsKey(nodeNumber))
		{
			tempNodeStars[nodeNumber] = nodeStar;
		}
		else if(nodeStar > 0)
		{
			tempNodeStars.Add(nodeNumber, nodeStar);
		}
		
		string serializedNodeStars = MiniJSON.Json.Serialize(tempNodeStars);

		SaveNodeStars(serializedNodeStars);
	}
	public void SetNetNodeCompletedStarsForNodeNumber(Dictionary<int, int> tempNodeStars)
	{
		string serializedNodeStars = MiniJSON.Json.Serialize(tempNodeStars);
		
		SaveNodeStars(serializedNodeStars);
	}
	public void SaveNodeStars(string serializedNodeStars)
	{
		CustomPlayerPrefs.SetString(NODE_STARS,serializedNodeStars, true);
	}
	/// <summary>
	/// Gets node completed stars for node.
	/// </summary>
	/// <returns>The node completed stars for node.</returns>
	/// <param name="node">Node number.</param>
	public int GetNodeCompletedStarsForNode(int nodeNumber, Dictionary<int, int> nodesStars = null)
	{
		Dictionary<int, int> temp = nodesStars == null ? NodeStars : nodesStars;
		if(temp.ContainsKey(nodeNumber))
		{
			return temp[nodeNumber];
		}

		return 0;
	}

	/// <summary>
	/// Saves the collected reward info.
	/// </summary>
	/// <param name="rewardsCollected">Rewards collected.</param>
	public void SaveRewardCollectedInfo(List<bool> rewardsCollected)
	{
		string serializedData = MiniJSON.Json.Serialize(rewardsCollected);
		
		CustomPlayerPrefs.SetString(COLLECTED_REWARDS, serializedData, true);
	}

	/// <summary>
	/// Loads the reward collected info.
	/// </summary>
	/// <returns>The reward collected info.</returns>
	/// <param name="rewardsCount">Rewards count.</param>
	public List<bool> LoadRewardCollectedInfo(int rewardsCount)
	{
		string serializedData = CustomPlayerPrefs.GetString(COLLECTED_REWARDS);
		
		if(serializedData != string.Empty)
		{
			List<bool> result = MiniJSON.Json.Deserialize<List<bool>>(serializedData);
			
			// Pads the stored list with false up to rewardsCount, but never shortens it. For
			// example, 3 stored flags and rewardsCount 5 give 2 added false entries.
			if (rewardsCount > result.Count)
			{
				int counter = rewardsCount - result.Count;

				while (counter-- > 0)
				{
					result.Add(false);
				}
			}

			return result;
		}
		else
		{
			// With nothing stored, returns rewardsCount false flags. Nothing is saved here.
			List<bool> result = new List<bool>(rewardsCount);
			
			while (rewardsCount-- > 0)
			{
				result.Add(false);
			}
			
			return result;
		}
	}

	public void SetNodesRoadsUpdated()
	{
		previousAvailibleNode = AvailableNode;
	}

    /// <summary>
    /// Update current map progress.
    /// </summary>
    public void UpdateMapProgress()
	{
		Dictionary<Transform, Mission> nodes = SingletonMonoBehaviour<MissionManager>.Instance.MissionsForNodes;
		
		// Zone unlocked before this pass, used to open the first node of any zone up to it.
		int unlockedZone = this.AvailableZone;

		// Reset availible node.
		this.AvailableNode = 0;
		// Running index into the flat collected-rewards list across all zones. It advances by each
		// entry's RewardsCount, so entries stay aligned with their stored flags.
		int rewardIndex = 0;

		// For each zone on the map.
		foreach (GUIMapZoneController gUIMapZoneController in this.CachedMapController.ZoneControllers)
		{
			// For each node node on the current zone.
			for (int currentNode = 0; currentNode < gUIMapZoneController.ZoneEntries.Count; currentNode++)
			{
				GUILevelEntryNew entry = gUIMapZoneController.ZoneEntries[currentNode];
				
				// Requested length covers this entry's rewards, so the padded list can be indexed
				// up to rewardIndex + RewardsCount - 1.
				List<bool> collectedRewards = this.LoadRewardCollectedInfo(rewardIndex + entry.RewardsCount);

				int previousNodeNumber = currentNode - 1;
				bool displayNodeMap = CheckNeedDisplayNode(gUIMapZoneController, previousNodeNumber);

				if (1 == gUIMapZoneController.CurrentZone && 0 == currentNode)
				{
					displayNodeMap = true;
				}
				else if (0 == currentNode)
				{
					// Zones are numbered from 1 in list order, so CurrentZone - 2 is the previous
					// zone's controller.
					List<GUILevelEntryNew> previousZoneEntries = this.CachedMapController.ZoneControllers[gUIMapZoneController.CurrentZone - 2].ZoneEntries;
					displayNodeMap = previousZoneEntries[previousZoneEntries.Count - 1].IsRewardCollected[0] || gUIMapZoneController.CurrentZone <= unlockedZone;
				}

                // If previous node key is collected.
                if (displayNodeMap)
				{
					// Zone is available.
					AvailableZone = gUIMapZoneController.CurrentZone;

                    // Update current node availability.
                    if (!entry.IsAvailable)
                    {
						// AvailableNode ends at the last entry reached in the pass, so its final
						// value is the furthest open node.
						AvailableNode = (GameSettings.IsAllNodesOnMapOpened) ? MAX_NODE :  entry.LevelNumber;

						foreach (var item in nodes)
						{
							if (item.Value.NodeId == entry.LevelNumber)
							{
								entry.AddNextLevels(item.Key);
								break;
							}
						}
                    }

                    // Set rewards availability.
                    for (int i = 0; i < entry.RewardsCount; i++)
                    {
                        entry.RewardAvailability[i] = true;

                        bool isRewardCollected = collectedRewards[rewardIndex];
                        entry.IsRewardCollected[i] = isRewardCollected;

						if (!isRewardCollected)
						{
							AvailableNode = (GameSettings.IsAllNodesOnMapOpened) ? MAX_NODE : entry.LevelNumber;
							// Skips the rest of this entry's rewards so the next entry starts at
							// its own flags. For example, with 3 rewards and a stop at i = 1, the
							// index moves 1 + 2 = 3 in total.
							rewardIndex += entry.RewardsCount - i;
							break;
						}

                        rewardIndex++;
                    }
				}
                else // level is not available
                {
                    // Set rewards unavailable.
					for (int i = 0; i < entry.RewardsCount; i++)
                    {
                        entry.RewardAvailability[i] = false;
                        entry.IsRewardCollected[i] = false;

                        // Hidden entries still consume their slots in the index.
                        rewardIndex++;
					}
                }
			}
		}

		List<GUILevelEntryNew> entries;
		foreach (GUIMapZoneController gUIMapZoneController in this.CachedMapController.ZoneControllers)
		{
			for (int currentNode = 0; currentNode < gUIMapZoneController.ZoneEntries.Count; currentNode++)
			{
				GUILevelEntryNew entry = gUIMapZoneController.ZoneEntries[currentNode];
				entries = entry.NextLevels;
				if (entries != null && entries.Count > 0)
				{
					foreach (GUILevelEntryNew e in entries)
					{
						// Runs after the first pass so every next-level entry is judged against
						// the final AvailableNode.
						e.ReplaceWithNeighbour(e.LevelNumber <= AvailableNode);
					}
				}
			}
		}
		
		// Update available node for all zones except the last one (if player in the last zone).
		if (currentZone == this.CachedMapController.ZoneControllers.Count)
		{
			// Writes the field directly, bypassing the setter, so nothing is saved and
			// previousAvailibleNode is unchanged.
			this.availableNode = this.CachedMapController.ZoneControllers.Count * this.CachedMapController.ZoneControllers[0].ZoneEntries.Count;
		}
		
		// Update current node and zone (if player in the last zone and last node).
		if (this.CurrentNode == this.CachedMapController.ZoneControllers[0].ZoneEntries.Count && this.AvailableNode == this.CachedMapController.ZoneControllers[this.CachedMapController.ZoneControllers.Count - 1].ZoneEntries[this.CachedMapController.ZoneControllers[this.currentZone - 1].ZoneEntries.Count - 1].LevelNumber)
		{
			this.currentZone = this.CachedMapController.ZoneControllers.Count;
			this.currentNode = this.CachedMapController.ZoneControllers[0].ZoneEntries.Count;
			this.AvailableZone = this.currentZone;
		}
	}

	/// <summary>
	/// Determines whether is need display node on map.
	/// </summary>
	/// <returns><c>true</c> if is need display node on map; otherwise, <c>false</c>.</returns>
	/// <param name="nodeController">Node controller.</param>
	/// <param name="nodeNumber">Node number.</param>
	private bool CheckNeedDisplayNode(GUIMapZoneController nodeController, int nodeNumber)
	{
		if (GameSettings.IsAllNodesOnMapOpened)
		{
			return true;
		}

		bool result = false;
		
		//.. if first node - is unlocked by default
		if (nodeNumber < 0 || nodeNumber >= nodeController.ZoneEntries.Count)
		{
			result = true;
		}
        //.. is prev level was unlocked ?
		else
		{		
			GUILevelEntryNew previousNode = nodeController.ZoneEntries[nodeNumber];
			List<bool> collectedRewards = this.LoadRewardCollectedInfo(previousNode.RewardsCount);

			if (collectedRewards.Count > 0)
			{
				// A node opens only when the previous node's last reward is collected.
				// UpdateMapProgress fills IsRewardCollected for that entry earlier in the same
				// pass.
				result = previousNode.IsRewardCollected[previousNode.RewardsCount - 1];
			}
			else
			{
				result = false;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Resets this instance.
	/// </summary>
	public void Reset()
	{
	}
}
