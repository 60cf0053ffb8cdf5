using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapHubPopupsTests : IDisposable
{
	public void Dispose()
	{
		RunObstaclesTests.EndGame();
	}

	[Fact]
	public void GunNameHeader_UnboughtShowsTheNameInDefaultColours_BoughtShowsOwnedHeaderWithTheTickAfterIt()
	{
		RunObstaclesTests.Game();
		GUIOutfitNameWithHeader header = null;
		tk2dTextMesh name = null, label = null;
		tk2dSprite background = null, headerBackground = null;
		GameObject tick = null, nameRoot = null, comingSoon = null;
		EngineHost.Build(() =>
		{
			header = new GameObject("Header").AddComponent<GUIOutfitNameWithHeader>();
			TestScene.Set(header, "background", background = new GameObject("Background").AddComponent<tk2dSprite>());
			TestScene.Set(header, "outfitName", name = new GameObject("Name").AddComponent<tk2dTextMesh>());
			TestScene.Set(header, "headerBackground", headerBackground = new GameObject("HeaderBackground").AddComponent<tk2dSprite>());
			TestScene.Set(header, "headerLabel", label = new GameObject("HeaderLabel").AddComponent<tk2dTextMesh>());
			TestScene.Set(header, "headerTickIcon", tick = new GameObject("Tick"));
			TestScene.Set(header, "outfitNameRoot", nameRoot = new GameObject("NameRoot"));
			TestScene.Set(header, "comingSoonRoot", comingSoon = new GameObject("ComingSoon"));
			TestScene.Set(header, "defaultColor", Color.gray);
			TestScene.Set(header, "ownedColor", Color.green);
			TestScene.Set(header, "defaultLabelColor", Color.white);
			TestScene.Set(header, "ownedLabelColor", Color.yellow);
			TestScene.Set(header, "headerOwnedColor", Color.blue);
		});
		label.transform.localPosition = new Vector3(1f, 2f, 0f);
		ShootingGun gun = GunViewController.Instance.CurrentWeapon;
		gun.InitData();

		header.UpdateState();
		Assert.False(comingSoon.activeSelf);
		Assert.True(nameRoot.activeSelf);
		Assert.Equal(gun.GunName, name.text);
		Assert.Equal(Color.gray, background.color);
		Assert.Equal(Color.white, name.color);
		Assert.False(headerBackground.gameObject.activeSelf);
		Assert.False(label.gameObject.activeSelf);
		Assert.False(tick.activeSelf);

		gun.GunPurchased();
		header.UpdateState();
		Assert.Equal(Color.green, background.color);
		Assert.Equal(Color.blue, headerBackground.color);
		Assert.Equal(Color.yellow, name.color);
		Assert.True(label.gameObject.activeSelf);
		Assert.Equal("gui.guns.owned", label.text);
		Assert.True(tick.activeSelf);
		Assert.Equal(new Vector3(1f + 14f * 1.15f, 2f, -3f), tick.transform.localPosition);
	}

	[Fact]
	public void DailyAward_OpenFlagsTheMapToCollect_GetItAsksTheServerAndClosesClearingTheFlag()
	{
		RunObstaclesTests.Game();
		EveryAwardPopup popup = null;
		GameObject getIt = null;
		EngineHost.Build(() =>
		{
			popup = new GameObject("EveryAwardPopup").AddComponent<EveryAwardPopup>();
			TestScene.Set(popup, "GetItButton", getIt = new GameObject("GetIt"));
			popup.gameObject.SetActive(false);
		});
		GameObject lockPanel = new GameObject("LockPanel");
		TestScene.Set(UIManager.Instance, "lockPlanel", lockPanel);
		popup.Open();
		EngineHost.RunFrames(1);
		Assert.True(popup.IsShow);
		Assert.True(GUIMapLevelsControllerNew.Instance.IsTimeToCollectReward);
		Assert.False(lockPanel.activeSelf);

		UIHost.Click(getIt);
		EngineHost.RunFrames(1);
		Assert.False(popup.IsShow);
		Assert.False(GUIMapLevelsControllerNew.Instance.IsTimeToCollectReward);
	}

	[Fact]
	public void LoadingPopup_SpinsAndWaitsWhileNotSignedIn_ALoginFailureHidesIt()
	{
		TestScene.NewUIManager();
		GUILoadingPopup popup = null;
		TweenRotation spinner = null;
		EngineHost.Build(() =>
		{
			TestScene.Set(new GameObject("SRPopupTouchBlocker").AddComponent<SRPopupTouchBlocker>(), "blocker", new GameObject("Blocker"));
			popup = new GameObject("LoadingPopup").AddComponent<GUILoadingPopup>();
			TestScene.Set(popup, "message", new GameObject("Message").AddComponent<tk2dTextMesh>());
			spinner = new GameObject("Spinner").AddComponent<TweenRotation>();
			spinner.style = Style.Loop;
			spinner.enabled = false;
			TestScene.Set(popup, "progressbarTween", spinner);
			popup.gameObject.SetActive(false);
		});
		popup.IsFacebookLoading = true;
		popup.Show();
		popup.SetMessageText("gui.loading");
		EngineHost.RunFrames(30);
		Assert.True(popup.gameObject.activeSelf);
		Assert.True(spinner.enabled);
		Assert.Equal("gui.loading", popup.Message.text);

		((System.Action)typeof(LLParseManager).GetField("OnLoginFailedEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))();
		EngineHost.RunFrames(15);
		Assert.False(spinner.enabled);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void Logo_FirstLaunchPose_ShowInMapUIMovesItAndFadesItIn_HideFadesItOut()
	{
		RunObstaclesTests.Game();
		SuperRunLogo logo = SuperRunLogo.Instance;
		Material shown = logo.GetComponent<MeshRenderer>().material;
		Assert.Same(LocalisationManager.Instance.pictureIco.texture, shown.mainTexture);
		Assert.Equal(new Vector3(-5.823f, 1.69f, -0.89f), logo.transform.localPosition);

		logo.ShowInMapUI();
		Assert.Equal(new Vector3(-6.96f, 3.16f, -0.94f), logo.transform.localPosition);
		Assert.Equal(new Vector3(0f, 0.46f, -0.27f), logo.transform.parent.localPosition);
		EngineHost.RunFrames(6);
		Assert.InRange(shown.GetFloat("_Transparency"), 0.1f, 0.9f);
		EngineHost.RunFrames(20);
		Assert.Equal(1f, shown.GetFloat("_Transparency"), 3);
		Assert.True(logo.GetComponent<MeshRenderer>().enabled);

		logo.Hide();
		EngineHost.RunFrames(20);
		Assert.Equal(0f, shown.GetFloat("_Transparency"), 3);
		logo.HideInMapUI();
		Assert.False(logo.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void MissionDescription_ShowPutsTheNextTargetIntoTheUpperCasedText_HighScoreNamesTheUser_GoalReachedSwapsTheNodes()
	{
		RunObstaclesTests.Game();
		string logic = "\"{\"\"eventType\"\":\"\"Collect\"\",\"\"icon\"\":\"\"MTRP\"\",\"\"tv\"\":[10,20,30],\"\"ct\"\":[],\"\"dct\"\":[],\"\"de\"\":[],\"\"c\"\":{}}\"\n";
		TestScene.Set(TextParserManager.Instance, "missionLogicData", new TextAsset("gui.unlockzone.message_unlock," + logic));
		TestScene.Set(TextParserManager.Instance, "missionsLogic", null);
		Mission mission = null;
		GUIMissionDescriptionControl control = null;
		tk2dTextMesh description = null;
		GameObject pointer = null, reached = null;
		EngineHost.Build(() =>
		{
			GameObject node = new GameObject("Node");
			node.AddComponent<MissionDataContainer>();
			mission = node.AddComponent<Mission>();
			TestScene.Set(mission, "description", "gui.unlockzone.message_unlock");
			control = new GameObject("MissionDescription").AddComponent<GUIMissionDescriptionControl>();
			TestScene.Set(control, "description", description = new GameObject("Description").AddComponent<tk2dTextMesh>());
			TestScene.Set(control, "missionPointerNode", pointer = new GameObject("Pointer"));
			TestScene.Set(control, "goalReachedNode", reached = new GameObject("Reached"));
		});
		Profile.Instance.FirstLaunchState = FirstLaunchStates.FullyComplete;
		MissionManager.Instance.CurrentMission = mission;

		control.Show(null, true, 0f, true);
		Assert.Equal("<COLOR=\"#666666FF\"> TO UNLOCK <COLOR=\"#439A04AA\">10", description.text);
		Assert.True(pointer.activeSelf);
		Assert.False(reached.activeSelf);

		control.SetGoalReachedDescription();
		Assert.False(pointer.activeSelf);
		Assert.True(reached.activeSelf);
		Assert.False(description.gameObject.activeSelf);

		control.SetDescriptionForHighScoreGoal("Bob");
		Assert.True(description.gameObject.activeSelf);
		Assert.True(pointer.activeSelf);
		Assert.Equal("<COLOR=\"#666666FF\">BEAT YOUR HIGH SCORE!", description.text);
	}
}
