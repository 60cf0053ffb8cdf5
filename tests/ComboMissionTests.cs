using UnityEngine;
using Xunit;

public class ComboMissionTests : System.IDisposable
{
	public void Dispose()
	{
		TestScene.Set(new TaskManager(), "instance", null);
	}

	[Fact]
	public void ComboCondition_SatisfiedAtTheTargetCombo_TheCurrentMapMissionKeepsItsBestCombo()
	{
		TestScene.New();
		TestScene.NoTaskMissions();
		string logic = "\"{\"\"eventType\"\":\"\"Use\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[4,6,8],\"\"ct\"\":[\"\"Any\"\"],\"\"dct\"\":[],\"\"de\"\":[],\"\"c\"\":{\"\"Multiplier\"\":\"\"\"\"}}\"\n";
		TestScene.Set(TextParserManager.Instance, "missionLogicData", new TextAsset("mission_combo," + logic));
		GameObject node = new GameObject("Node");
		node.SetActive(false);
		node.AddComponent<MissionDataContainer>();
		Mission mission = node.AddComponent<Mission>();
		TestScene.Set(mission, "description", "mission_combo");
		GameObject missions = new GameObject("MissionManager");
		missions.SetActive(false);
		TestScene.Set(missions.AddComponent<MissionManager>(), "instance", missions.GetComponent<MissionManager>());
		TestScene.Set(MissionManager.Instance, "currentMission", mission);
		GameModeManager.Instance.gameMode = GameModeManager.GameMode.mark;
		MultiplierManager multiplier = null;
		EngineHost.Build(() =>
		{
			multiplier = new GameObject("MultiplierManager").AddComponent<MultiplierManager>();
			TestScene.Set(multiplier, "maxMultiplier", 20);
			TestScene.Set(multiplier, "sessionMultiplier", 1);
		});
		node.SetActive(true);
		EngineHost.RunFrames(1);
		MissionConditionMultiplayer combo = Assert.IsType<MissionConditionMultiplayer>(Assert.Single(mission.Conditions));

		multiplier.CurrentMultiplier = 4;
		Assert.False(combo.IsSatisfied());
		Assert.Equal(3f, mission.CurrentValue);
		multiplier.CurrentMultiplier = 7;
		Assert.True(combo.IsSatisfied());
		Assert.Equal(6f, mission.CurrentValue);
		multiplier.CurrentMultiplier = 2;
		Assert.False(combo.IsSatisfied());
		Assert.Equal(6f, mission.CurrentValue);
	}
}
