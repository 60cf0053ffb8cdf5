/*
 * Drives the scripted chunk sequence for a player's first run. Start decides whether the flow is
 * needed, subscribes to actor, floor-spawner and UI events, and builds chunkInfoToSpawn from the
 * configured names. During the run, chunk changes advance nextChunkIndexToSpawn, a full hit
 * rewinds it and a reset returns it to zero, while GetChunksToSpawn hands out the remaining
 * entries from that index. FirstLaunchDone ends the flow: it unsubscribes, stores completion and
 * raises OnFirstLaunchDone, and the static flags expose the state to other code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FirstLaunchSpawner : ChunkBlockSpawner
{
    public static event Action OnFirstLaunchStart;

    public static event Action OnFirstLaunchDone;

    private const string FIRST_LAUNCH_FLOW_KEY = "FirstLaunchFlowKey";

    public static bool IsChunksShouldBeSpawned = false;

    [SerializeField]
    private int unwindChunksAmount;

    [SerializeField]
    private string[] chunkNames;

    private int nextChunkIndexToSpawn;

    private List<ChunkSpawnInfo> chunkInfoToSpawn = new List<ChunkSpawnInfo>();

    private List<ChunkSpawnInfo> currentChunksInfoToSpawn = new List<ChunkSpawnInfo>();
    
    private bool isSubscribedForEvents;

    public static bool IsFirstLaunchFlowCompleted
    {
        // Read and written through CustomPlayerPrefs, with the write requested immediately.
        get { return CustomPlayerPrefs.GetBool(FIRST_LAUNCH_FLOW_KEY); }
        set { CustomPlayerPrefs.SetBool(FIRST_LAUNCH_FLOW_KEY, value, immediately: true); }
    }

    private bool IsSubscribedForEvents
    {
        get { return isSubscribedForEvents; }
        set
        {
            // Acts only when the value changes, so repeated FirstLaunchDone calls, or OnDisable
            // after one, never subscribe or unsubscribe twice.
            if (this.isSubscribedForEvents != value)
            {
                isSubscribedForEvents = value;
                
                if(value == true)
                {
                    Actor.FullHitEvent += Actor_FullHitEvent;
                    Actor.ResetToStartEvent += Actor_ResetToStartEvent;
                    
                    GameLayerController.Instance.floorChunkSpawner.OnCurrentChunkChanged += FloorChunkSpanwer_OnCurrentChunkChanged;

                    GameOverUI.OnGameOverEvent += FirstLaunchDone;
                    GUIMergeProgressPopup.OnFacebookMergeComplete += FirstLaunchDone;
                    ExitToMapPopup.OnLeavingTutorialAfterComplete += FirstLaunchDone;
                }
                else
                {
                    Actor.FullHitEvent -= Actor_FullHitEvent;
                    Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
                    
                    GameLayerController.Instance.floorChunkSpawner.OnCurrentChunkChanged -= FloorChunkSpanwer_OnCurrentChunkChanged;

                    GameOverUI.OnGameOverEvent -= FirstLaunchDone;
                    GUIMergeProgressPopup.OnFacebookMergeComplete -= FirstLaunchDone;
                    ExitToMapPopup.OnLeavingTutorialAfterComplete -= FirstLaunchDone;
                }
            }
        }
    }

    public override bool CanSpawnChunks
    {
        get
        {
            // Needs both the static flag and a remaining entry; an empty chunkInfoToSpawn means
            // nothing is ever offered.
            return IsChunksShouldBeSpawned && nextChunkIndexToSpawn < chunkInfoToSpawn.Count;
        }
    }

    void Start ()
    {
        // A finished tutorial marks the flow complete and skips setup. Otherwise, names from the
        // inspector or from SwrveCustomResourceManager are required before anything starts.
        if (GameSettings.IsTutorialCompleted)
        {
            IsFirstLaunchFlowCompleted = true;
        }
        else if (chunkNames.Length > 0 || SwrveCustomResourceManager.TryToGetFirstFlowChunkNames(out chunkNames))
        {                
            IsChunksShouldBeSpawned = !IsFirstLaunchFlowCompleted;

            if (IsChunksShouldBeSpawned)
            {
                IsSubscribedForEvents = true;

                this.InitializeParameters();

                if (OnFirstLaunchStart != null)
                {
                    OnFirstLaunchStart();
                }
            }
        }
    }

    void OnDisable()
    {
        IsSubscribedForEvents = false;
    }

    public override List<ChunkSpawnInfo> GetChunksToSpawn()
    {
        // A batch is issued only when none is outstanding. The internal list itself is returned,
        // so later calls get an empty list until a full hit or a reset clears it.
        if (currentChunksInfoToSpawn.Count == 0)
        {
            currentChunksInfoToSpawn.Clear();

            if(nextChunkIndexToSpawn < chunkInfoToSpawn.Count)
            {
                for(int i = nextChunkIndexToSpawn; i < chunkInfoToSpawn.Count; i++)
                {
                    currentChunksInfoToSpawn.Add(chunkInfoToSpawn[i]);
                }
            }
            
            return currentChunksInfoToSpawn;
        }
        else
        {
            return new List<ChunkSpawnInfo>();
        }
        
    }

    public override void ForseResetProgress()
    {}
    
    private void Actor_ResetToStartEvent()
    {
        nextChunkIndexToSpawn = 0;

        currentChunksInfoToSpawn.Clear();
    }
    
    private void FloorChunkSpanwer_OnCurrentChunkChanged()
    {
        if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
        {
            bool foundSpawningChunkName = false;
            string currentChunkName = GameLayerController.Instance.floorChunkSpawner.GetCurrentChunkName();

            for (int i = 0; i < chunkNames.Length; i++)
            {
                if (chunkNames[i].Equals(currentChunkName))
                {
                    foundSpawningChunkName = true;
                    break;
                }
            }
            
            // After the last named chunk, any chunk change also counts. With 3 names, the index
            // reaches 3 on the third named chunk and 4 on the next change, which ends the flow.
            // The end test uses chunkNames.Length, not the count of found links.
            if (foundSpawningChunkName || nextChunkIndexToSpawn == chunkNames.Length)
            {
                nextChunkIndexToSpawn++;
            }

            if (nextChunkIndexToSpawn >= chunkNames.Length + 1)
            {
                FirstLaunchDone();
            }
        }
    }

    private void FirstLaunchDone()
    {
        IsSubscribedForEvents = false;

        IsChunksShouldBeSpawned = false;
        IsFirstLaunchFlowCompleted = true;

        MissionManager.Instance.LogEvent(MissionEventType.Run, 1.0f, MissionEventKey.Tutorial);

        if (OnFirstLaunchDone != null)
        {
            OnFirstLaunchDone();
        }
    }

    private void Actor_FullHitEvent()
    {
        // Rewinds past the hit chunk plus unwindChunksAmount more: with unwind 2, index 5 becomes
        // 2 and index 1 becomes 0. Clearing the batch lets GetChunksToSpawn reissue entries from
        // that point.
        this.nextChunkIndexToSpawn = Mathf.Clamp(this.nextChunkIndexToSpawn - this.unwindChunksAmount - 1, 0, this.chunkInfoToSpawn.Count - 1);
        this.currentChunksInfoToSpawn.Clear();
    }

    private void InitializeParameters()
    {
        string[] chunkToSpawnNames;

        // Names from SwrveCustomResourceManager take precedence over those set in the inspector.
        if (SwrveCustomResourceManager.TryToGetFirstFlowChunkNames(out chunkToSpawnNames))
        {
            this.chunkNames = chunkToSpawnNames;
        }

        this.chunkInfoToSpawn.Clear();

        foreach (var chunkToSpawnName in this.chunkNames)
        {
            var foundChunk = this.blocksData.GetChunkLinkByName(chunkToSpawnName);

            if (foundChunk != null)
            {
                this.chunkInfoToSpawn.Add(new ChunkSpawnInfo(foundChunk, ChunkCustomMask.FirstLaunch, "FL:" + chunkToSpawnName));
            }
            else
            {
                // Unknown names are skipped, so chunkInfoToSpawn can be shorter than chunkNames.
                Debug.LogWarning("First launch spawner : cann't find chunk link with name " + chunkToSpawnName);
            }
        }
        
        nextChunkIndexToSpawn = 0;
    }
}
