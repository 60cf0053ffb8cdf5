using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServicesDataTests
{
	[Fact]
	public void MissionData_PropertiesSaveAsJsonUnderTheMissionId_AndLoadBack_RewardFlagApart()
	{
		TestScene.New();
		MissionManager.Instance.achievements = new Achievement[0];
		MissionData data = new MissionData("1207");
		data.HighScore = 340;
		data.Complete = true;
		data.CompleteAttempts = 3;
		Assert.False(data.HasReward);
		data.IsReward = true;

		Assert.Contains("\"HighScore\":340", PlayerPrefs.GetString("1207"));
		MissionData loaded = new MissionData("1207");
		Assert.Equal(340, loaded.HighScore);
		Assert.True(loaded.Complete);
		Assert.Equal(3, loaded.CompleteAttempts);
		Assert.True(loaded.HasReward && loaded.IsReward);
		Assert.Equal(0, new MissionData("1208").HighScore);
	}

	[Fact]
	public void MissionImplementation_ReadsTheMissionLogic_ExpandingContractions_UnknownKeyKeepsDefaults()
	{
		TestScene.New();
		TextParserManager parser = new GameObject("TextParserManager").AddComponent<TextParserManager>();
		string logic = "{\"eventType\":\"dstr\",\"icon\":\"MTRP\",\"tv\":[10,25,40],\"ct\":[\"BS\",\"CWC\"],\"dct\":[\"BSG\"],\"de\":[\"sht\"],\"c\":{\"gun\":\"OSTK\",\"mode\":\"other\"}}";
		TestScene.Set(parser, "missionLogicData", new TextAsset("mission_bars,\"" + logic.Replace("\"", "\"\"") + "\"\n"));

		MissionImplementation mission = new MissionImplementation("mission_bars");
		Assert.Equal(MissionEventType.Destroy, mission.eventType);
		Assert.Equal("mission_trap", mission.icon);
		Assert.Equal(new List<float> { 10, 25, 40 }, mission.tv);
		Assert.Equal(new List<MissionEventKey> { MissionEventKey.BarSmall, MissionEventKey.ChestWithCoins }, mission.ct);
		Assert.Equal(new List<MissionEventKey> { MissionEventKey.BarSmall_Girl }, mission.dct);
		Assert.Equal(new List<MissionEventType> { MissionEventType.Shoot }, mission.de);
		Assert.Equal(new Dictionary<string, string> { { "gun", "Stick" }, { "mode", "other" } }, mission.conditions);

		MissionImplementation unknown = new MissionImplementation("mission_none");
		Assert.Equal(MissionEventType.None, unknown.eventType);
		Assert.Equal(new List<MissionEventKey> { MissionEventKey.Any }, unknown.ct);
		Assert.Empty(unknown.tv);
	}

	[Fact]
	public void Dlog_EnteringAPageLeavesThePreviousOne_ReasonHashIncludesThePage()
	{
		Dlog.CE_CurPage = "";
		Dlog.MF_R_AnotherMsg = "no coins";
		Dlog.EnterPage(Dlog.P_MainMenu);
		int menuHash = Dlog.GetHashInt();
		Dlog.EnterPage(Dlog.P_ShopPage);
		Assert.Equal(Dlog.P_MainMenu, Dlog.CE_PrevPage);
		Assert.Equal(Dlog.P_ShopPage, Dlog.CE_CurPage);
		Assert.NotEqual(menuHash, Dlog.GetHashInt());

		Dlog.ExitPage("");
		Assert.Equal(Dlog.P_ShopPage, Dlog.CE_CurPage);
		Dlog.ExitPage(Dlog.P_ShopPage);
		Assert.Equal("", Dlog.CE_CurPage);
		Assert.Equal(Dlog.P_ShopPage, Dlog.CE_PrevPage);
		Dlog.MF_R_AddPageMsg = false;
		Dlog.CE_CurPage = Dlog.P_MainMenu;
		int messageOnly = Dlog.GetHashInt();
		Dlog.CE_CurPage = Dlog.P_ShopPage;
		Assert.Equal(messageOnly, Dlog.GetHashInt());
		Dlog.MF_R_AddPageMsg = true;
		Dlog.MF_R_AnotherMsg = "";
		Assert.True(Dlog.IsKnownReason(Dlog.MF_R_InitReason1) && Dlog.IsInitReason(Dlog.MF_R_InitReason2));
		Assert.False(Dlog.IsKnownReason(menuHash));
	}
}
