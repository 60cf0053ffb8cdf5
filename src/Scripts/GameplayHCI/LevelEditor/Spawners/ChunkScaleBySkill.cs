/*
 * Counts consecutive runs that last longer than timeForSuccess, and on each run's first full hit
 * picks a scale-table row from that count. During a run, once running time passes that row's
 * enableRunTime, Update turns its percentage into skillChunkScaleReduction. ChunkSpawner subtracts
 * that reduction from its chunk scale multiplier, and starting a run resets it to zero.
 */
using System;


using UnityEngine;
using Random = System.Random;

[RequireComponent(typeof(ChunkSpawner))]
public class ChunkScaleBySkill : MonoBehaviour
{
    [Serializable]
    public class ScaleTable
    {
        public int successRuns;
        public float scaleReductionPercent;
        public float enableRunTime;
    }
    
    [SerializeField]
    private float timeForSuccess;
    [SerializeField]
    private ScaleTable[] scaleTable;

    [NonSerialized]
    public float skillChunkScaleReduction = 0;

    private ScaleTable currentTable;
    private bool isNewSession;
    private int successRunsCount;

    private float nextTime;

    private void Start()
    {
        Actor.FullHitEvent += BuddyDeath;
        Actor.RunStartedEvent += StartRun;
    }

    private ScaleTable CurrentTable()
    {
        ScaleTable result = null;
        foreach (ScaleTable table in scaleTable)
        {
            // Keeps the last row whose successRuns is below the count; with ascending rows 0 and
            // 2, a count of 3 gives the second row, 1 gives the first, and 0 gives none.
            if(successRunsCount > table.successRuns)
            {
                result = table;
            }
        }
        return result;
    }

    private void StartRun()
    {
        isNewSession = true;
        skillChunkScaleReduction = 0;
    }

    private void BuddyDeath()
    {
        // Only the first full hit after a run start is counted.
        if(isNewSession)
        {
            if (Actor.Instance.RunningTime > timeForSuccess)
            {
                successRunsCount++;
                currentTable = CurrentTable();
            }
            else
            {
                successRunsCount = 0;
                currentTable = CurrentTable();
            }

            isNewSession = false;
        }
    }
    
    private void Update()
    {
        if(currentTable != null && Actor.Instance.RunningTime > currentTable.enableRunTime)
        {
            // Converts percent to a fraction: 10 gives 0.1.
            skillChunkScaleReduction = currentTable.scaleReductionPercent * 0.01f;
        }
    }
}
