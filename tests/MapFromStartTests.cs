using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The map world and MapUI's hub buttons, from a start after the first-game guide.
public class MapFromStartTests : IDisposable
{
	const string Decor = "GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/";
	readonly List<string> log = new List<string>();

	public MapFromStartTests() { Application.logMessageReceived += Log; }
	public void Dispose() { Application.logMessageReceived -= Log; }
	void Log(string condition, string stackTrace, LogType type) { log.Add(condition); }

	// a start on the map with what earlier sessions saved (the first game's result screen completed the first launch)
	static void StartOnMapWith(Action<MapData> saved)
	{
		TestScene.StartOnMap(() => saved(Profile.Instance.MapData));
		TestScene.Play("frames 60");
	}

	// three stars on nodes 1 and 2 (rewards taken), one on node 3, the buddy on node 3
	static void StartOnMapAfterThreeNodes()
	{
		StartOnMapWith(saved =>
		{
			saved.SetNodeCompletedStarsForNodeNumber(3, 1);
			saved.SetNodeCompletedStarsForNodeNumber(3, 2);
			saved.SetNodeCompletedStarsForNodeNumber(1, 3);
			saved.SaveRewardCollectedInfo(new List<bool> { true, true });
			saved.AvailableNode = 3;
			saved.CurrentNode = 3;
		});
	}

	// the screen opened, or UIManager asked for its prefab (one whose prefab is not under Resources)
	bool Asked(UIScreens screen)
	{
		return UIManager.GetByOpen(screen) != null && UIManager.GetByOpen(screen).IsShow || log.Contains("not find path = " + UIManager.GetEnumDes(screen));
	}

	void Tap(string path)
	{
		Record.Exception(() => TestScene.Play("tap " + path));
	}

	[Fact]
	public void Map_ShowsItsZonesAndNodesWithTheSavedProgress_TheBuddyStandsOnTheCurrentNode()
	{
		StartOnMapAfterThreeNodes();
		GUIMapLevelsControllerNew map = GUIMapLevelsControllerNew.Instance;
		Assert.True(map.IsMapActive);
		Assert.Equal(new[] { 6, 9, 11, 12, 15 }, map.NodesPerZone.ToArray());
		Assert.Equal("Node53", map.LevelEntries[52].name);
		Assert.Equal(3, Profile.Instance.AvailableNode);
		Assert.Equal(1, Profile.Instance.AvailableZone);
		Assert.Same(map.LevelEntries[2], map.CurrentSelectedEntry);
		Assert.Equal(new[] { 3, 3, 1 }, map.LevelEntries.GetRange(0, 3).ConvertAll(n => n.KeysControl.CurrentKeys).ToArray());
		Assert.Null(map.LevelEntries[3].KeysControl);
		Assert.Equal(new[] { 3, 1 }, new[] { 0, 2 }.Select(n => map.LevelEntries[n].KeysControl.GetComponentsInChildren<Image>().Count(star => star.sprite.name == "map_star")).ToArray());
		Assert.Equal("MapNode_Girl", map.LevelEntries[6].GetComponentInChildren<MapNodeAnimatedChange>().transform.Find("Mesh").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal(6, map.LevelEntries[0].RoadController.GetComponentInChildren<MapRoadSlicer>().CurrentMesh.triangles.Length);
		Assert.Empty(map.LevelEntries[2].RoadController.GetComponentInChildren<MapRoadSlicer>().CurrentMesh.triangles);
		Assert.Equal("3", map.LevelEntries[2].GetComponentInChildren<NodeNumber>().Number.text);
		Assert.Equal("7", Program.Find("UIManager/MapUI/KeysButton/Count").GetComponent<Text>().text);
		Assert.All(map.ZoneControllers, zone => Assert.False(zone.IsGateOpened));
		Assert.Equal(1, MapUI.CurrentZone);
		Assert.True(map.CanJumpToAnotherNode);

		MapBuddyRigController buddy = map.GetComponentInChildren<MapBuddyRigController>();
		Assert.Equal(map.CurrentSelectedEntry.CachedTransform.position + new Vector3(2.9f, 0f, -15f), buddy.transform.parent.position);
		Assert.True(buddy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));
		TestScene.Play("frames 180");
		Assert.True(buddy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Action"));
		Assert.True(map.LevelEntries[6].GetComponentInChildren<MapAnimatedObjectsSynchronizer>().GetComponent<Animator>().enabled);
	}

	[Fact]
	public void Nodes_ALockedNodePushesBack_TheCurrentNodesPlayTakesTheBuddyToTheLobby()
	{
		StartOnMapAfterThreeNodes();
		GUIMapLevelsControllerNew map = GUIMapLevelsControllerNew.Instance;
		TestScene.Play("tap " + Decor + "Zone1/Node5/levelButton_XXXX");
		Assert.True(map.LevelEntries[4].NodeAnimator.ContainsParam(Animator.StringToHash("NodePush")));
		Assert.Equal(3, Profile.Instance.CurrentNode);

		TestScene.Play("tap " + Decor + "Zone1/Node3/levelButton_XXXX");
		Assert.Null(map.GetComponentInChildren<MapBuddyRigController>());
		Assert.True(Asked(UIScreens.GameStarUI));
	}

	[Fact]
	public void Nodes_AnOpenNodeBecomesTheCurrentOne_TheBuddyMovesThereAndOnToTheLobby()
	{
		StartOnMapAfterThreeNodes();
		GUIMapLevelsControllerNew map = GUIMapLevelsControllerNew.Instance;
		TestScene.Play("tap " + Decor + "Zone1/Node2/levelButton_XXXX");
		Assert.Equal(2, Profile.Instance.CurrentNode);
		Assert.Same(map.LevelEntries[1], map.CurrentSelectedEntry);
		Transform buddy = map.GetComponentInChildren<BuddyOnMap>().transform;
		Assert.Equal(map.LevelEntries[1].CachedTransform.position + new Vector3(2.9f, 0f, -15f), buddy.position);
		TestScene.Play("frames 10");
		Assert.True(Asked(UIScreens.GameStarUI));
	}

	[Fact]
	public void Node2_ATapShowsItsBoosterRewardInThePopup_GetGivesIt_ThenItsLobbyOpens()
	{
		StartOnMapWith(saved =>
		{
			saved.SetNodeCompletedStarsForNodeNumber(3, 1);
			saved.SetNodeCompletedStarsForNodeNumber(3, 2);
			saved.SaveRewardCollectedInfo(new List<bool> { true });
			saved.AvailableNode = 3;
		});
		int boosters = BoosterManager.Instance.GetBoosterByType(BoosterType.AmmoBonus).AvailableCount;
		TestScene.Play("tap " + Decor + "Zone1/Node2/levelButton_XXXX");
		Assert.Equal(UIScreens.NodeRewardPopup, UIManager.Instance.CurrentScreen.ID);
		TestScene.Play("tap UIManager/NodeRewardPopup/GetButton");
		Assert.Equal(boosters + 1, BoosterManager.Instance.GetBoosterByType(BoosterType.AmmoBonus).AvailableCount);
		Assert.Equal(UIScreens.GameStarUI, UIManager.Instance.CurrentScreen.ID);
	}

	// the first launch played as the README gives it: the tutorial run wins node 1, the map gives its reward, the photo
	// wall's guide ends it
	[Fact]
	public void FirstLaunch_Node1sRewardRevealsTheRoadToNode2InThatStart_Node2OpensItsLobbyThenAndAfterARestart()
	{
		TestScene.StartNewInstall();
		foreach (string command in new[] { "tap GUIFirstLaunchControl/PlayButton", "frames 121", "swipe left", "frames 7", "swipe right", "frames 26",
			"swipe up", "frames 7", "swipe down", "frames 62", "tap UIManager/TouchButton", "frames 400", "tap UIManager/GameOverUI/Offers/Home",
			"tap UIManager/NodeRewardPopup/GetButton", "tap UIManager/MapUI/PhotoWallButton", "tap UIManager/PhotoWallUpgradeUI/GuideUpgrade", "frames 300",
			"tap UIManager/NavigationBar/BackButton" })
			TestScene.Play(command);
		Assert.True(GUIMapLevelsControllerNew.Instance.LevelEntries[0].IsRoadOpened);
		Assert.Equal(2, Profile.Instance.CurrentNode);
		TestScene.Play("tap " + Decor + "Zone1/Node2/levelButton_XXXX");
		Assert.Equal(UIScreens.GameStarUI, UIManager.Instance.CurrentScreen.ID);

		TestScene.Restart();
		TestScene.Play("frames 60");
		TestScene.Play("tap " + Decor + "Zone1/Node2/levelButton_XXXX");
		Assert.Equal(UIScreens.GameStarUI, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void KeysButtonAndAClosedGate_OpenTheUnlockPopupOfTheCurrentZone()
	{
		StartOnMapAfterThreeNodes();
		TestScene.Play("tap UIManager/MapUI/KeysButton");
		UnlockAreaPopup popup = (UnlockAreaPopup)UIManager.Instance.CurrentScreen;
		Assert.Equal(UIScreens.UnlockAreaPopup, popup.ID);
		Assert.Contains("Area 1", TestScene.Get<Text>(popup, "titleText").text);
		Assert.Contains("7", TestScene.Get<Text>(popup, "keyCount").text);
		Assert.Contains("18", TestScene.Get<Text>(popup, "keyCount").text);
		Assert.Equal("20", TestScene.Get<Text>(popup, "unlockForGems").text);
		TestScene.Play("tap UIManager/UnlockAreaPopup/NotReady/OkButton");
		Assert.False(popup.gameObject.activeSelf);

		TestScene.Play("tap " + Decor + "Zone1/Gate/Button");
		Assert.Equal(UIScreens.UnlockAreaPopup, UIManager.Instance.CurrentScreen.ID);
	}

	[Fact]
	public void HubButtons_StoreAndPhotoWallAskForTheirScreens_ChallengeStartsAnEndlessRun_TheArrowFoldsTheColumn()
	{
		TestScene.StartOnMap();
		TestScene.Play("frames 30");
		Tap("UIManager/MapUI/StoreButton");
		Assert.Equal(0, UIManager.Instance.navigationBar.FunctionIndex);
		Assert.True(Asked(UIScreens.StoreUI));
		Tap("UIManager/NavigationBar/BackButton");
		Tap("UIManager/MapUI/PhotoWallButton");
		Assert.True(Asked(UIScreens.PhotoWallUpgradeUI));
		Tap("UIManager/NavigationBar/BackButton");

		TestScene.Play("tap UIManager/MapUI/MapButtons/ArrowButton");
		Assert.Null(Program.Find("UIManager/MapUI/MapButtons/SettingsButton"));
		TestScene.Play("tap UIManager/MapUI/MapButtons/ArrowButton");
		Assert.NotNull(Program.Find("UIManager/MapUI/MapButtons/SettingsButton"));

		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		Assert.Equal(GameModeManager.GameMode.endless, GameModeManager.Instance.gameMode);
	}

	[Fact]
	public void PayTypes_ShowOverTheStore_TheChosenOneIsHighlighted_VivoHiddenOutsideItsVersion()
	{
		TestScene.StartOnMap();
		TestScene.Play("tap UIManager/MapUI/StoreButton");
		Image message = Program.Find("UIManager/NavigationBar/PayTypeButtonPanel/Message").GetComponent<Image>();
		Image wechat = Program.Find("UIManager/NavigationBar/PayTypeButtonPanel/Wechat").GetComponent<Image>();
		Assert.Null(Program.Find("UIManager/NavigationBar/PayTypeButtonPanel/Vivo"));
		TestScene.Play("tap UIManager/NavigationBar/PayTypeButtonPanel/Wechat");
		Assert.Equal(EPayType.OtherPay, ShopManager.Instance.SettingsPayType);
		Assert.Equal(1f, message.color.a);
		Assert.True(wechat.color.r > message.color.r);
	}

	[Fact]
	public void EnergyBar_APlaySpendsEnergy_TheBarAndTheRefillTimerShowIt()
	{
		TestScene.StartOnMap();
		// the first gun, which GunViewController.Initialize gives while it is not bought
		GunViewController.Instance.GetGunByID(GunID.BuddyGun).GunPurchased(null);
		TestScene.Play("frames 30");
		MapUI map = (MapUI)UIManager.Instance.CurrentScreen;
		Assert.False(TestScene.Get<GameObject>(map, "waitEnergyObject").activeSelf);
		Tap("UIManager/MapUI/ChallengeButton");
		Assert.Equal(29f, EnergyManager.Instance.EnergyAmount);
		Assert.Equal("29", TestScene.Get<Text>(map, "currentValeLabel").text);
		Assert.Equal(29f / 30f, TestScene.Get<Image>(map, "activeBarSprite").fillAmount, 3);
		Assert.True(TestScene.Get<GameObject>(map, "waitEnergyObject").activeSelf);
		Assert.Matches("^(10:00|09:5[0-9])$", TestScene.Get<Text>(map, "timerText").text);
	}

	// one star on each node of zone 1, the buddy on its last node, gems for its gate
	static void StartOnMapAtTheGate()
	{
		StartOnMapWith(saved =>
		{
			for (int node = 1; node <= 6; node++)
				saved.SetNodeCompletedStarsForNodeNumber(1, node);
			saved.AvailableNode = 6;
			saved.CurrentNode = 6;
			Profile.Instance.Gems = 50;
		});
	}

	[Fact]
	public void Gate_TheLastNodeOfTheZonePlayed_GemsOpenTheGateAndTheNextZone_ItStaysOpenAfterARestart()
	{
		StartOnMapAtTheGate();
		TestScene.Play("tap UIManager/MapUI/KeysButton");
		Assert.Null(Program.Find("UIManager/UnlockAreaPopup/NotReady"));
		Assert.Equal("Collect 12 keys to unlock Area 1", System.Text.RegularExpressions.Regex.Replace(TestScene.Get<Text>(UIManager.Instance.CurrentScreen, "hintText").text, "<[^>]*>", ""));
		TestScene.Play("tap UIManager/UnlockAreaPopup/Ready/PayButton");
		TestScene.Play("frames 150");
		GUIMapLevelsControllerNew map = GUIMapLevelsControllerNew.Instance;
		Assert.True(map.ZoneControllers[0].IsGateOpened);
		Assert.Equal(30, Profile.Instance.Gems);
		Assert.Equal(2, Profile.Instance.AvailableZone);
		Assert.Equal(7, Profile.Instance.AvailableNode);

		TestScene.Restart();
		TestScene.Play("frames 150");
		Assert.True(GUIMapLevelsControllerNew.Instance.ZoneControllers[0].IsGateOpened);
		Assert.False(GUIMapLevelsControllerNew.Instance.ZoneControllers[1].IsGateOpened);
		Assert.Equal(7, Profile.Instance.AvailableNode);
	}

	[Fact]
	public void Drag_ScrollsTheMapsCamerasAlongTheMap_TheNodesStarsTurnToThem()
	{
		StartOnMapAfterThreeNodes();
		GUIMapLevelsControllerNew map = GUIMapLevelsControllerNew.Instance;
		Transform cameras = map.MapCameraControl.transform;
		Transform stars = map.LevelEntries[0].KeysControl.transform;
		float z = cameras.localPosition.z;
		float tilt = stars.eulerAngles.x;
		TestScene.Play("drag GUIMapLevelsControllerNew/WorldMap/MapScroll down");
		Assert.Equal(z + 10f, cameras.localPosition.z, 3);
		Assert.True(stars.eulerAngles.x > tilt + 5f);
		TestScene.Play("drag GUIMapLevelsControllerNew/WorldMap/MapScroll up");
		Assert.Equal(z, cameras.localPosition.z, 3);
		Assert.Equal(tilt, stars.eulerAngles.x, 1);
	}

	[Fact]
	public void Zone2_TheGatePaidInPlay_AfterARestartWithNode7Current_ItsButtonShowsAndOpensTheLobby_SoDoesNode14sLater()
	{
		StartOnMapAtTheGate();
		TestScene.Play("tap UIManager/MapUI/KeysButton");
		TestScene.Play("tap UIManager/UnlockAreaPopup/Ready/PayButton");
		TestScene.Play("frames 400");
		Assert.Equal(7, Profile.Instance.CurrentNode);

		TestScene.Restart();
		TestScene.Play("frames 300");
		TestScene.Play("tap " + Decor + "Zone2/Node7/levelButton_XXXX");
		Assert.True(Asked(UIScreens.GameStarUI));

		// nodes 7 to 13 won with three stars and their rewards taken, the buddy on node 14
		MapData saved = Profile.Instance.MapData;
		for (int node = 7; node <= 13; node++)
			saved.SetNodeCompletedStarsForNodeNumber(3, node);
		saved.SaveRewardCollectedInfo(Enumerable.Repeat(true, 13).ToList());
		saved.AvailableNode = 14;
		saved.CurrentNode = 14;
		TestScene.Restart();
		TestScene.Play("frames 300");
		TestScene.Play("tap " + Decor + "Zone2/Node14/levelButton_XXXX");
		Assert.True(Asked(UIScreens.GameStarUI));
	}

	// the rewards of nodes 4 to 6 left untaken while zone 2 is open and node 7's taken: each node reads its own reward
	[Fact]
	public void Rewards_NodesFourToSixUntaken_Node7sTakenRewardStaysTaken_AndOpensNode8()
	{
		StartOnMapWith(saved =>
		{
			for (int node = 1; node <= 5; node++)
				saved.SetNodeCompletedStarsForNodeNumber(3, node);
			saved.SaveRewardCollectedInfo(new List<bool> { true, true, true, false, false, false, true });
			saved.AvailableZone = 2;
		});
		Assert.True(GUIMapLevelsControllerNew.Instance.LevelEntries[6].IsRewardCollected[0]);
		Assert.Equal(8, Profile.Instance.AvailableNode);
	}

	[Fact]
	public void Drag_FromNode1ReachesTheMapsEnd_NotBelowNode1_TheReviewSignShowsThere()
	{
		TestScene.StartOnMap();
		GUIMapLevelsControllerNew map = GUIMapLevelsControllerNew.Instance;
		Transform cameras = map.MapCameraControl.transform;
		Transform review = TestScene.Get<ComingSoonReview>(map, "comingSoon").transform;
		// a node's camera position is its z less 11 (MapCameraRootController's node offset)
		TestScene.Play("drag GUIMapLevelsControllerNew/WorldMap/MapScroll up");
		Assert.Equal(map.LevelEntries[0].CachedTransform.localPosition.z - 11f, cameras.localPosition.z, 3);
		Assert.Equal(new Vector3(-10000f, 0f, 0f), review.localPosition);
		for (int i = 0; i < 45; i++)
			TestScene.Play("drag GUIMapLevelsControllerNew/WorldMap/MapScroll down");
		Assert.True(cameras.localPosition.z > map.LevelEntries[52].CachedTransform.localPosition.z - 11f);
		Assert.Equal(new Vector3(0f, 630f, 0f), review.localPosition);
	}
}
