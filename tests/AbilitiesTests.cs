using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AbilitiesTests : System.IDisposable
{
	public void Dispose()
	{
		TestScene.Set(new TaskManager(), "instance", null);
	}

	static SecondWind NewSecondWind()
	{
		TestScene.New();
		SecondWind ability = null;
		EngineHost.Build(() =>
		{
			AbilityManager manager = new GameObject("AbilityManager").AddComponent<AbilityManager>();
			ability = new GameObject("SecondWind").AddComponent<SecondWind>();
			ability.transform.parent = manager.transform;
			TestScene.Set(ability, "type", AbilityType.SecondWind);
			TestScene.Set(manager, "allPowerUps", new List<Ability> { ability });
			MissionManager missions = new GameObject("MissionManager").AddComponent<MissionManager>();
			missions.achievements = new Achievement[0];
			missions.taskMission = new TaskMission[0];
		});
		TestScene.NoTaskMissions();
		ability.AdditionalDuration = 1f;
		return ability;
	}

	[Fact]
	public void Ability_RunsForItsDuration_ExtendedByASecondUse_FrozenWhileTheGameIsPaused()
	{
		SecondWind ability = NewSecondWind();
		int activated = 0, stopped = 0;
		System.Action onActivated = () => activated++;
		NotificationCenter.Add(Ability.ON_ACTIVATED_KEY + AbilityType.SecondWind, onActivated);
		ability.OnStopped += () => stopped++;
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
		EngineHost.Build(() => new GameObject("GameStateMachine").AddComponent<GameStateMachine>());
		EngineHost.RunFrames(1);
		GameStateMachine.Instance.CurrentState = GameState.IsRunning;

		ability.IsActived = true;
		ability.IsActived = true;
		NotificationCenter.Remove(Ability.ON_ACTIVATED_KEY + AbilityType.SecondWind, onActivated);
		Assert.Equal(1, activated);
		Assert.Equal(2f, ability.TimeLeft, 3);

		EngineHost.RunFrames(30);
		Assert.Equal(1f, ability.TimeLeft, 2);
		GameStateMachine.Instance.Pause();
		Assert.True(ability.IsPaused);
		EngineHost.RunFrames(60);
		Assert.Equal(1f, ability.TimeLeft, 2);

		GameStateMachine.Instance.Resume();
		EngineHost.RunFrames(32);
		Assert.False(ability.IsActived);
		Assert.Equal(0f, ability.TimeLeft);
		Assert.Equal(1, stopped);
	}

	[Fact]
	public void AbilityLevel_IsKeptInPrefs_MissionSeesItActive_StopFilterSparesTheFilteredType()
	{
		SecondWind ability = NewSecondWind();
		ability.Level++;
		ability.Level++;
		Assert.Equal(2, CustomPlayerPrefs.GetInt("level_SecondWind"));
		Assert.True(ability.CanMakeUpgrade);
		Assert.Equal(2, AbilityManager.Instance.Serialize()[0]["level_SecondWind"]);

		AbilityManager.Instance.Deserialize(new List<Dictionary<string, int>> { new Dictionary<string, int> { { "level_SecondWind", 5 } } });
		Assert.Equal(5, ability.Level);
		Assert.False(ability.CanMakeUpgrade);

		MissionConditionAbility condition = new GameObject("Condition").AddComponent<MissionConditionAbility>();
		condition.Ability = AbilityType.SecondWind;
		Assert.False(condition.IsSatisfied());
		ability.IsActived = true;
		Assert.True(condition.IsSatisfied());
		AbilityManager.Instance.StopAbilities(AbilityType.SecondWind);
		Assert.True(ability.IsActived);
		AbilityManager.Instance.StopAbilities();
		Assert.False(ability.IsActived);
	}
}
