/*
 * Decides which power-up appears when a power-up link or treasure chest raises its spawn event,
 * and clones it beside that link. Selection runs as a priority chain: a forced type, then a
 * power-up the current mission depends on, then the daily letter, then the activity's item bonus,
 * then a weighted random pick, with the default power-up as the fallback. Three timers measured
 * against the actor's running time gate the mission, daily letter and random branches, and they
 * are reset when a run starts. Weights and timings come from remote values keyed by name, with the
 * serialized fields as defaults. Recent random picks are kept out of later draws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PowerUpLinkManager : MonoBehaviour
{
    [Serializable]
    private class PowerUpLinkInfo
    {
        public BonusBase PowerUp;
        public float weight;
        /// <summary>
        /// Auto-properties, so Unity doesn't serialize them; they are reset and filled on each
        /// weighted pick from the link's custom weights.
        /// </summary>
        public bool UseCustomWeight { get; set; }
        public float CustomWeight { get; set; }
        public float Weight 
        { 
            get
            { 
                if (UseCustomWeight)
                {
                    return CustomWeight;
                }
                // Remote value keyed by the power-up's mission key, falling back to the serialized
                // weight.
                return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.POWERUP_WEIGHT, PowerUp.MissionKey.ToString(), weight); 
            }
        }
    }
	
	[SerializeField] private PowerUpLinkInfo[] powerUpsInfo;
	[SerializeField] private BonusBase defaultPowerUpToSpawn;
	[SerializeField] private BonusBase dailyLetter;
    [SerializeField] private float minTimeToSpawnPowerUp;
    [SerializeField] private float maxTimeToSpawnPowerUp;
    [SerializeField] private float minTimeToSpawnDailyLetter;
    [SerializeField] private float maxTimeToSpawnDailyLetter;
    /// <summary>
    /// Read through RoundStep, which lets a remote value replace it.
    /// </summary>
    [SerializeField] private int roundStep;
    /// <summary>
    /// While any ability of these types is active, the weighted random branch is skipped and the
    /// default power-up spawns instead.
    /// </summary>
    [SerializeField] private AbilityType[] abilityTypesDisallowPowerUpSpawning;

    private int RoundStep
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.POWERUP_WEIGHT, PowerUpSwrveParams.RoundStep.ToString(), roundStep);
        }
    }
    /// <summary>
    /// Absolute times on the actor's running-time clock; a branch opens once running time reaches
    /// its value.
    /// </summary>
    private float nextTimeToSpawnPowerUp;
    private float nextTimeToSpawnPowerUpForMission;
    private float nextTimeToSpawnDailyLetter;
    private bool isPowerUpCanBeSpawnedByTime;
    private bool isDailyLetterCanBeSpawnedByTime;
    /// <summary>
    /// Oldest-first history of weighted picks, excluded from later draws and cleared on run start.
    /// </summary>
    private List<PowerUpLinkInfo> spawnedPowerUpsInfo = new List<PowerUpLinkInfo>();

    private bool IsPowerUpCanBeSpawnedByTime { get { return SingletonMonoBehaviour<Actor>.Instance.RunningTime >= nextTimeToSpawnPowerUp; } }
    private bool IsPowerUpForMissionCanBeSpawnedByTime { get { return SingletonMonoBehaviour<Actor>.Instance.RunningTime >= nextTimeToSpawnPowerUpForMission; } }
    /// <summary>
    /// The daily letter also stays off once the daily bonus is complete.
    /// </summary>
    private bool IsDailyLetterCanBeSpawnedByTime { get { return SingletonMonoBehaviour<Actor>.Instance.RunningTime >= nextTimeToSpawnDailyLetter && !SingletonMonoBehaviour<DailyBonusManager>.Instance.IsDailyBonusComplete; } }
    public float MinTimeToSpawnPowerUp { get { return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.POWERUP_WEIGHT, PowerUpSwrveParams.MinTimeToSpawnPowerUp.ToString(), minTimeToSpawnPowerUp); } }
    public float MaxTimeToSpawnDailyLetter { get { return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.POWERUP_WEIGHT, PowerUpSwrveParams.MaxTimeToSpawnDailyLetter.ToString(), maxTimeToSpawnDailyLetter); } }
    public float MinTimeToSpawnDailyLetter { get { return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.POWERUP_WEIGHT, PowerUpSwrveParams.MinTimeToSpawnDailyLetter.ToString(), minTimeToSpawnDailyLetter); } }
    public float MaxTimeToSpawnPowerUp { get { return SwrveCustomResourceManager.GetValue<float>(SwrveCustomResourceManager.POWERUP_WEIGHT, PowerUpSwrveParams.MaxTimeToSpawnPowerUp.ToString(), maxTimeToSpawnPowerUp); } }

    private void OnEnable()
	{
		// Handlers on static events; OnDisable removes the same ones so a disabled manager isn't
		// called.
		PowerUpLink.OnPowerUpCanBeSpawned += PowerUpLink_OnPowerUpCanBeSpawned;
        TreasureChest.OnPowerUpCanBeSpawned += TreasureChest_OnPowerUpCanBeSpawned;
        Actor.RunStartedEvent += Actor_RunStartedEvent;
	}

	private void OnDisable()
	{
        PowerUpLink.OnPowerUpCanBeSpawned -= PowerUpLink_OnPowerUpCanBeSpawned;
        TreasureChest.OnPowerUpCanBeSpawned -= TreasureChest_OnPowerUpCanBeSpawned;
        Actor.RunStartedEvent -= Actor_RunStartedEvent;
	}

    private void SetNextTimeToSpawnPowerUp()
	{
        // Example: running time 40 with min 10 and max 20 opens the random branch somewhere
        // between 50 and 60.
        nextTimeToSpawnPowerUp = SingletonMonoBehaviour<Actor>.Instance.RunningTime + UnityEngine.Random.Range(MinTimeToSpawnPowerUp, MaxTimeToSpawnPowerUp);
	}

    private void SetNextTimeToSpawnPowerUpForMission(bool forseReset = false)
	{
		// With forseReset the mission branch opens at once; otherwise it waits the current
		// mission's ChunksInterval from now.
		nextTimeToSpawnPowerUpForMission = SingletonMonoBehaviour<Actor>.Instance.RunningTime;
        if (!forseReset)
        {
            nextTimeToSpawnPowerUpForMission += SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.ChunksInterval;
        }
    }

    private void SetNextTimeToSpawnDailyBonus()
    {
        nextTimeToSpawnDailyLetter = SingletonMonoBehaviour<Actor>.Instance.RunningTime + UnityEngine.Random.Range(MinTimeToSpawnDailyLetter, MaxTimeToSpawnDailyLetter);
    }

	private void SpawnPowerUp(BonusBase powerUpToSpawn, Transform parentTransform, bool fromChest = false)
	{
        // Air strikes are withheld while the disable count is positive; nothing is spawned in that
        // case.
        if (powerUpToSpawn.ComponentType == LevelComponentType.AirStrike && AirStrikeAbility.AirstrikeDisabledRetainCount > 0)
        {
            return;
        }
		var powerUpTransform = ObjectPoolHelper.Clone(powerUpToSpawn.gameObject).GetComponent<BonusBase>();
		powerUpTransform.IsSpawnedFromChest = fromChest;
		// Placed as a sibling of the link transform, at its world position.
		powerUpTransform.CachedTransform.parent = parentTransform.parent;
		powerUpTransform.CachedTransform.position = parentTransform.position;
		powerUpTransform.CachedTransform.localRotation = Quaternion.identity;
	}
	
	private void SpawnDefaultPowerUp(Transform parentTransform, bool fromChest)
	{
		SpawnPowerUp(defaultPowerUpToSpawn, parentTransform, fromChest);
	}
	
	private void HandlePowerUpSpawning(IPowerUpLink powerUpLink, bool fromChest, bool spawnDailyLetter = true)
	{
		// A forced type wins over everything and is cleared once served, so the link doesn't force
		// it again. If neither a listed power-up nor the default matches, the type stays set and
		// normal selection runs.
		if (powerUpLink.ForcedType != LevelComponentType.None)
		{
			foreach (var powerUpInfo in powerUpsInfo)
			{
				if (powerUpInfo.PowerUp.ComponentType == powerUpLink.ForcedType)
				{
					SpawnPowerUp(powerUpInfo.PowerUp, powerUpLink.TransformToSpawn, fromChest);
					powerUpLink.ForcedType = LevelComponentType.None;
					return;
				}
			}
			
			if (defaultPowerUpToSpawn.ComponentType == powerUpLink.ForcedType)
			{
				SpawnDefaultPowerUp(powerUpLink.TransformToSpawn, fromChest);
				powerUpLink.ForcedType = LevelComponentType.None;
				return;
			}
		}
		
		bool needDefaultPowerUp = true;

		PowerUpLinkInfo missionPowerUpInfo; 
		// The mission power-up is the first entry in powerUpsInfo whose mission key the current
		// mission depends on.
		bool tryToFindRes = TryToFindPowerUpForMission(out missionPowerUpInfo);
		if (tryToFindRes && IsPowerUpForMissionCanBeSpawnedByTime)
		{
			SpawnPowerUp(missionPowerUpInfo.PowerUp, powerUpLink.TransformToSpawn, fromChest);
			SetNextTimeToSpawnPowerUpForMission();
			needDefaultPowerUp = false;
		}
		else if (spawnDailyLetter && IsDailyLetterCanBeSpawnedByTime)
		{
			// Chests pass spawnDailyLetter false, so the letter only comes from power-up links.
			SpawnPowerUp(dailyLetter, powerUpLink.TransformToSpawn, fromChest);
			SetNextTimeToSpawnDailyBonus();
			needDefaultPowerUp = false;
		}
		else if (!ActivityManager.Instance.IsFinishActivity &&
			ActivityManager.Instance.GetCurrentItemInfo().itemBonus != null &&
				UnityEngine.Random.Range(0, 100) < 80)
		{
			// Random.Range(0, 100) with ints yields 0 to 99, so this branch takes 80 of 100 draws
			// when the activity is unfinished and has an item bonus.
			SpawnPowerUp(ActivityManager.Instance.GetCurrentItemInfo().itemBonus, powerUpLink.TransformToSpawn, fromChest);
			needDefaultPowerUp = false;
		}
		else if (IsPowerUpCanBeSpawnedByTime)
		{
            bool isAllowedSpawning = true;
            for (int i = 0; i < abilityTypesDisallowPowerUpSpawning.Length; i++)
            {
                if (SingletonMonoBehaviour<AbilityManager>.Instance.GetAbilityOfType(abilityTypesDisallowPowerUpSpawning[i]).IsActived)
                {
                    isAllowedSpawning = false;
                    break;
                }
            }
            if (isAllowedSpawning)
            {
                PowerUpLinkInfo targetPowerUpInfo = GetPowerUpInfoByWeightAndRandomRoundStep(powerUpLink);
                // PowerUp is null only when the draw had no candidates, which falls through to the
                // default.
                if (targetPowerUpInfo.PowerUp != null)
                {
                    SpawnPowerUp(targetPowerUpInfo.PowerUp, powerUpLink.TransformToSpawn, fromChest);
                    spawnedPowerUpsInfo.Add(targetPowerUpInfo);
                    // History is capped at one less than the number of power-ups, so history alone
                    // never excludes all of them; with 5 power-ups and RoundStep 3 the last 3
                    // picks are excluded, with RoundStep 10 the last 4.
                    if (spawnedPowerUpsInfo.Count > Mathf.Min(RoundStep, powerUpsInfo.Length - 1))
                    {
                        spawnedPowerUpsInfo.RemoveAt(0);
                    }
                    SetNextTimeToSpawnPowerUp();
                    needDefaultPowerUp = false;
                }
            }
		}
		
		// Reached when no branch above cleared the flag, so the default covers every other case.
		if (needDefaultPowerUp)
		{
			SpawnDefaultPowerUp(powerUpLink.TransformToSpawn, fromChest);
		}
	}
	
	private PowerUpLinkInfo GetPowerUpInfoByWeightAndRandomRoundStep(IPowerUpLink powerUpLink)
	{
		// Works on a copy so removals leave the serialized array intact; entries are the same
		// instances, so history entries are removed by reference.
		List<PowerUpLinkInfo> powerUpsInfo = new List<PowerUpLinkInfo>(this.powerUpsInfo);
		for (int i = 0; i < spawnedPowerUpsInfo.Count; i++)
		{
            powerUpsInfo.Remove(spawnedPowerUpsInfo[i]);
		}

        foreach(PowerUpLinkInfo info in powerUpsInfo.ToArray())
        {
            // Candidates the locked-content manager refuses or the current mission denies are
            // dropped.
            if (!SingletonMonoBehaviour<LockedLevelContentManager>.Instance.IsLevelComponentCanBeSpawned(info.PowerUp.ComponentType) || 
				SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.IsComponentDenied(info.PowerUp.MissionKey))
            {
                powerUpsInfo.Remove(info);
            }
        }

        for (int i = 0; i < powerUpsInfo.Count; i++)
		{
            // Clears flags left from earlier picks before this link's weights are applied.
            powerUpsInfo[i].UseCustomWeight = false;
		}

        if (powerUpLink.IsContainsCustomWeights)
        {
            for (int i = 0; i < powerUpsInfo.Count; i++)
            {
                var powerUpInfo = powerUpsInfo[i];
                for (int j = 0; j < powerUpLink.Weights.Count; j++)
                {
                    var powerUpWeight = powerUpLink.Weights[j];
                    // Matched by component type; when several weights share a type, the last one
                    // wins.
                    if (powerUpInfo.PowerUp.ComponentType == powerUpWeight.PowerUpType)
                    {
                        powerUpInfo.CustomWeight = powerUpWeight.Weight;
                        powerUpInfo.UseCustomWeight = true;
                    }
                }
            }
        }
		
		float totalWeight = 0;
		for (int i = 0; i < powerUpsInfo.Count; i++)
		{
            totalWeight += powerUpsInfo[i].Weight;
		}
        
		// Example: weights 2, 1 and 1 give a total of 4; a draw of 2 is reached at the first
		// entry's cumulative 2 and picks it, while a draw of 3.5 passes 2 and 3 and picks the
		// third.
		float weight = UnityEngine.Random.Range(0, totalWeight);
		
		float weight2 = 0;
		for (int i = 0; i < powerUpsInfo.Count; i++)
		{
			weight2 += powerUpsInfo[i].Weight;
			if (weight2 >= weight)
			{
				return powerUpsInfo[i];
			}
		}
		
		// An empty info with a null PowerUp signals that there was no candidate; the caller checks
		// for it.
		return new PowerUpLinkInfo();
	}

	private bool TryToFindPowerUpForMission(out PowerUpLinkInfo targetPowerUp)
	{
		bool res = false;
		// Set to an empty info so the out value is never null, even when nothing matches.
		targetPowerUp = new PowerUpLinkInfo();
		foreach (var powerUpInfo in powerUpsInfo)
		{
            if (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.DependsOnComponent(powerUpInfo.PowerUp.MissionKey))
            {
				res = true;
				targetPowerUp = powerUpInfo;
				break;
			}
		}
		return res;
	}

    private void Actor_RunStartedEvent()
    {
        SetNextTimeToSpawnPowerUp();
		// The mission timer opens immediately at run start; the other two get fresh random delays.
		SetNextTimeToSpawnPowerUpForMission(true);
        SetNextTimeToSpawnDailyBonus();
        spawnedPowerUpsInfo.Clear();
    }
	
	private void PowerUpLink_OnPowerUpCanBeSpawned(IPowerUpLink powerUpLink)
	{
		HandlePowerUpSpawning(powerUpLink, false);
	}

    private void TreasureChest_OnPowerUpCanBeSpawned(IPowerUpLink powerUpLink)
    {
        // Chest spawns are flagged fromChest and never yield the daily letter.
        HandlePowerUpSpawning(powerUpLink, true, false);
    }
}
