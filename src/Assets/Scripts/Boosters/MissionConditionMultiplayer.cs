/*
 * Tracks the multiplier manager's combo against a target read in Start from the attached Mission's
 * first target value, so Awake must cache the Mission and Achievement first. Each change event,
 * subscribed only while enabled, refreshes the combo and may write it into the mission.
 */
using UnityEngine;

public class MissionConditionMultiplayer : MissionCondition
{
	private int multiplayerShouldBe;

	private int currentMultiplayer;

	private Mission attachedMission;

	private Achievement attachedAchievement;

	private void Awake()
	{
		attachedMission = GetComponent<Mission>();
		attachedAchievement = GetComponent<Achievement>();
	}

	private void Start()
	{
		multiplayerShouldBe = (int)attachedMission.TargetValues[0];
	}

	private void OnEnable()
	{
		MultiplierManager.OnCurrentMultiplierChanged += MultiplayerChanged;
	}

	private void OnDisable()
	{
		MultiplierManager.OnCurrentMultiplierChanged -= MultiplayerChanged;
	}

	public override bool IsSatisfied()
	{
		return currentMultiplayer >= multiplayerShouldBe;
	}

	private void MultiplayerChanged()
	{
		currentMultiplayer = SingletonMonoBehaviour<MultiplierManager>.Instance.Combo;
		// At or above target, an Achievement makes the write depend on all mission conditions
		// passing; without one, only the current mission in mark mode is updated.
		if (currentMultiplayer >= multiplayerShouldBe)
		{
			if (attachedAchievement != null)
			{
				if (attachedMission.IsConditionsSatisfied())
				{
					attachedMission.CurrentValue = currentMultiplayer;
				}
			}
			else if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark && attachedMission == SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission)
			{
				attachedMission.CurrentValue = currentMultiplayer;
			}
		}
		else if (GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark && attachedMission == SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission)
		{
			// Below target the stored value only rises: combo 3 after a stored 5 keeps 5.
			attachedMission.CurrentValue = Mathf.Max(currentMultiplayer, attachedMission.CurrentValue);
		}
	}
}
