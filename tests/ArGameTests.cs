using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArGameTests
{
	ARGameController game;
	ARGameOverUI over;
	LaunchController launcher;
	GameObject newAchievementTips, helpUI;
	Button shoot;
	Text hitRate, scoreText;

	static T Ui<T>(string name, Transform parent) where T : Component
	{
		T ui = new GameObject(name).AddComponent<T>();
		ui.transform.parent = parent;
		return ui;
	}

	static Transform Node(string name, Transform parent)
	{
		Transform node = new GameObject(name).transform;
		node.parent = parent;
		return node;
	}

	static Button ButtonOn(Component ui, string field)
	{
		Button button = Ui<Button>(field, ui.transform);
		TestScene.Set(ui, field, button);
		return button;
	}

	void Build()
	{
		TestScene.New();
		EngineHost.Build(() =>
		{
			Transform root = new GameObject("ARGame").transform;
			game = root.gameObject.AddComponent<ARGameController>();
			ArGameSoundController sound = Ui<ArGameSoundController>("Sound", root);
			TestScene.Set(sound, "audioSource", sound.gameObject.AddComponent<AudioSource>());
			TestScene.Set(sound, "clips", new AudioClip[3]);
			Ui<ARMessageManager>("Messages", root);
			TestScene.Set(Ui<CrosshairAnim>("Crosshair", root), "animator", Ui<Animator>("CrosshairAnim", root));
			game.characterAnimation = Ui<CharacterAnimation>("Character", root);
			TestScene.Set(game.characterAnimation, "animator", Ui<Animator>("CharacterAnim", root));
			Ui<PropsController>("Props", root);
			launcher = Ui<LaunchController>("Launcher", root);
			launcher.propsParent = Node("Flying", root);
			PropsBase frisbee = new GameObject("FrisbeeRed").AddComponent<PropsBase>();
			frisbee.propsTyps = PropsBase.PropsTyps.FrisbeeRed;
			TestScene.Set(frisbee, "score", 15);
				frisbee.transform.parent = root;
			TestScene.Set(launcher, "propsPrefabs", new[] { frisbee });
			TestScene.Set(launcher, "launchPoints", new[] { Node("Point", root) });
			TestScene.Set(launcher, "launchInterval", 100f);

			game.arGameRunUI = Ui<ARGameRunUI>("RunUI", root);
			TestScene.Set(game.arGameRunUI, "tweenPos", game.arGameRunUI.gameObject.AddComponent<UITweenPosition>());
			over = game.arGameOverUI = Ui<ARGameOverUI>("OverUI", root);
			foreach (string field in new[] { "playButton", "gotoBackButton", "rankingButton", "achievementButton" }) ButtonOn(over, field);
			foreach (string field in new[] { "frisbeeRedText", "frisbeeYellowText", "oilDrumText", "helicopterText", "scoreText", "orScoreText", "launchesNumText", "hitRateText" })
				TestScene.Set(over, field, Ui<Text>(field, over.transform));
			hitRate = TestScene.Get<Text>(over, "hitRateText");
			TestScene.Set(over, "orScoreObject", new GameObject("OrScore"));
			TestScene.Set(over, "maxScoreObject", new GameObject("MaxScore"));
			TestScene.Set(over, "tweenPos", over.gameObject.AddComponent<UITweenPosition>());
			newAchievementTips = new GameObject("NewAchievement");
			TestScene.Set(over, "newActTips", newAchievementTips);
			over.gameObject.SetActive(false);
			game.arGameAchievementsUI = Ui<ArGameAchievementsUI>("AchievementsUI", root);
			TestScene.Set(game.arGameAchievementsUI, "achievementsDataTextAsset", new TextAsset("ar.games.1,GameOverNum,1\nar.games.5,GameOverNum,5\nar.frisbee.3,ShootFrisbee,3\n"));
			ButtonOn(game.arGameAchievementsUI, "closeButton");
			game.arGameAchievementsUI.gameObject.SetActive(false);
			game.arGamePauseUI = Ui<ArGamePauseUI>("PauseUI", root);
			ButtonOn(game.arGamePauseUI, "continueButton");
			ButtonOn(game.arGamePauseUI, "gotoMapButton");
			game.arGamePauseUI.gameObject.SetActive(false);
			game.arGameHelpUI = Ui<ArGameHelpUI>("HelpUI", root);
			helpUI = game.arGameHelpUI.gameObject;
			ButtonOn(game.arGameHelpUI, "closeButton");
			helpUI.SetActive(false);
			game.rankingListUI = Ui<RankingListUI>("RankingUI", root);
			ButtonOn(game.rankingListUI, "closeButton");
			game.rankingListUI.gameObject.SetActive(false);

			ARShootController shooter = Ui<ARShootController>("Shooter", root);
			TestScene.Set(shooter, "uiCamera", Ui<Camera>("UICamera", root));
			TestScene.Set(shooter, "gameCamera", Ui<Camera>("ARCamera", root));
			TestScene.Set(shooter, "rayPoint", new[] { Node("Muzzle", root) });
			shoot = ButtonOn(shooter, "shootButton");

			TestScene.Set(game, "articleBlood", Ui<Image>("Blood", root));
			foreach (string field in new[] { "pauseButton", "gotoMapButton", "helpButton" }) ButtonOn(game, field);
			foreach (string field in new[] { "frisbeeRedText", "frisbeeYellowText", "oilDrumText", "helicopterText", "scoreText" })
				TestScene.Set(game, field, Ui<Text>(field, root));
			scoreText = TestScene.Get<Text>(game, "scoreText");
		});
	}

	[Fact]
	public void ArGame_RunCountsShotsAndHits_KeepsTheBest_EmptyBloodEndsItWithTheHitRate()
	{
		Build();
		EngineHost.RunFrames(1);
		Assert.True(helpUI.activeSelf);
		Ui<PropsBase>("Leftover", launcher.propsParent);

		game.OnStartGame();
		EngineHost.RunFrames(1);
		Assert.Equal(ARGameController.ARGameState.Run, game.arGameState);
		Assert.Equal(10, game.HP);
		PropsBase flying = launcher.propsParent.GetComponentInChildren<PropsBase>();
		Assert.Equal(1, launcher.propsParent.childCount);
		Assert.Equal("FrisbeeRed(Clone)", flying.name);

		UIHost.Click(shoot);
		UIHost.Click(shoot);
		UIHost.Click(shoot);
		Assert.Equal(3, game.LaunchesNum);
		Assert.Equal(3, game.EmptyGunNum);
		game.LaunchesNum++;
		flying.ShootDead();
		Assert.Equal(1, game.FrisbeeRedNum);
		Assert.Equal("15", scoreText.text);
		Assert.Equal(15, PlayerPrefs.GetInt("ArScore"));

		game.HP = 3;
		Assert.Equal(ARGameController.ARGameState.Run, game.arGameState);
		game.HP = 0;
		Assert.Equal(ARGameController.ARGameState.Over, game.arGameState);
		Assert.True(over.gameObject.activeSelf);
		Assert.EndsWith("> 25%</Color>", hitRate.text);
		Assert.Equal(1, PlayerPrefs.GetInt("ARGame-GameOverNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("ARGame-ShootFrisbee"));
		Assert.True(newAchievementTips.activeSelf);

		game.OnStartGame();
		game.HP = 0;
		Assert.Equal(2, PlayerPrefs.GetInt("ARGame-GameOverNum"));
		Assert.False(newAchievementTips.activeSelf);
		Assert.Equal(15, game.OrScore);
	}
}
