using System;
using UnityEngine;
using Xunit;

// The run's parts, from the start: the headstart booster's cart, the ammo pickup, the slide, a saw's broken
// parts.
public class RunPartsFromStartTests : IDisposable
{
	public void Dispose()
	{
		AbilityManager.Instance.StopAbilities();
		EngineHost.Quit();
	}

	// a start of a player past the first launch, with the coins earlier sessions left
	static void StartOnMap(int coins)
	{
		TestScene.StartOnMap(() => Profile.Instance.Coins = coins);
		TestScene.Play("frames 60");
	}

	// a Challenge run from the map
	static void Challenge()
	{
		StartOnMap(0);
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		TestScene.Play("frames 130");
	}

	// a Challenge run from the map, with a level component of the track's placed in the chunk ahead
	static T ChallengeWith<T>(string component, Vector3 position) where T : LevelComponentBase
	{
		Challenge();
		Chunk chunk = GameLayerController.Instance.floorChunkSpawner.SpawnedChunks.Find(c => c.CachedTransform.position.z > 0f);
		T placed = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Level/Components/" + component), chunk.CachedTransform).GetComponent<T>();
		placed.transform.position = position;
		placed.OnCreateFromPool();
		return placed;
	}

	[Fact]
	public void HeadstartBoughtInTheLobby_RidesTheCartForItsBoostersSeconds_ThenTheGunIsBackAndAnObstacleEndsTheRun()
	{
		StartOnMap(1000);
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		BoosterShopItem headstart = BoosterManager.Instance.GetBoosterByType(BoosterType.Headstart);
		TestScene.Play("tap UIManager/GameStarUI/Boosters/Headstart/Button");
		Assert.Equal(1000 - headstart.Price, Profile.Instance.Coins);
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		for (int i = 0; i < 300 && !MarketCarttPowerUp.Instance.IsActivated; i++) TestScene.Play("frames 1");
		Assert.Equal(UIScreens.GameUI, UIManager.Instance.CurrentScreen.ID);
		Assert.True(Program.Find("Actor/MarketCart/View").activeSelf);
		Assert.False(GunViewController.Instance.IsActive);
		// the cart's first rocket is fired at once: its end shows, the rocket is gone from the cart
		Assert.NotNull(Program.Find("Actor/MarketCart/View/EndArrow3"));
		Assert.Null(Program.Find("Actor/MarketCart/View/Arrow3"));

		// level 0: its first value in seconds of running
		int frames = 0;
		for (; frames < 600 && MarketCarttPowerUp.Instance.IsActivated; frames++)
		{
			Assert.True(Actor.Instance.SpeedController.CurrentSpeed > Actor.Instance.SpeedController.StartSpeed);
			TestScene.Play("frames 1");
		}
		Assert.InRange(frames * EngineHost.FrameStep, headstart.BoostValues[0] - 0.1f, headstart.BoostValues[0] + 0.1f);
		Assert.False(Actor.Instance.isFullCollided);
		TestScene.Play("frames 30");
		Assert.True(GunViewController.Instance.IsActive);
		for (int i = 0; i < 3000 && !Actor.Instance.isFullCollided; i++) TestScene.Play("frames 1");
		Assert.True(Actor.Instance.isFullCollided);
	}

	[Fact]
	public void AmmoBoosterBoughtInTheLobby_TheRunStartsWithTheAmmoItsStoreRowSays()
	{
		StartOnMap(1000);
		TestScene.Play("tap UIManager/MapUI/StoreButton");
		TestScene.Play("tap UIManager/StoreUI/BoostersButton");
		string text = Program.Find("UIManager/BonusesUI/Items/Item2/Description").GetComponent<UnityEngine.UI.Text>().text;
		TestScene.Play("tap UIManager/NavigationBar/BackButton");
		TestScene.Play("tap UIManager/NavigationBar/BackButton");
		TestScene.Play("tap GUIMapLevelsControllerNew/WorldMap/DecorRoot/MapRoot/Zone1/Node1/levelButton_XXXX");
		ShootingGun gun = GunViewController.Instance.CurrentWeapon;
		int shots = gun.TotalShots;
		TestScene.Play("tap UIManager/GameStarUI/Boosters/AmmoBonus/Button");
		TestScene.Play("tap UIManager/GameStarUI/PlayButton");
		TestScene.Play("frames 240");
		Assert.True(BoosterManager.Instance.IsBoosterActive(BoosterType.AmmoBonus));
		Assert.Equal(gun.TotalShots, gun.ShotsLeft);
		int added = (gun.TotalShots - shots) * gun.Implementation.ammoPerShot;
		Assert.Equal("+" + added + " ammo at the start", text);
	}

	[Fact]
	public void AmmoPickup_GivesTheGunItsPickUpAmmo()
	{
		Challenge();
		ShootingGun gun = GunViewController.Instance.CurrentWeapon;
		int shots = gun.ShotsLeft;
		GameObject ammo = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Level/Components/Ammo"));
		ammo.GetComponent<BonusBase>().OnTriggerEntered(ammo.GetComponent<Collider>(), Actor.Instance.rootColliders.GetComponentInChildren<Collider>());
		Assert.Equal(shots + TextParserManager.Instance.GetAmmoParams("BuddyGun", GunsParamsEnum.AmmoPickUpCount) / gun.Implementation.ammoPerShot, gun.ShotsLeft);
	}

	[Fact]
	public void Slide_PassesUnderAHighSawOnTheTrack()
	{
		HighObstacle obstacle = ChallengeWith<HighObstacle>("BuzzSawUp", new Vector3(0f, 0f, 20f));
		obstacle.UpdateView();
		for (int i = 0; i < 60 && obstacle.ActualPosition.z > 5f; i++) TestScene.Play("frames 1");
		TestScene.Play("swipe down");
		Assert.True(obstacle.ActualPosition.z < 0f);
		Assert.False(Actor.Instance.isFullCollided);
	}

	// in the left lane the easy chunks leave the way free up to Medium2, whose helicopter flies in ahead
	static Chunk RunToTheHelicopterChunk()
	{
		TestScene.Play("swipe left");
		Chunk chunk = null;
		for (int i = 0; i < 900 && chunk == null; i++)
		{
			TestScene.Play("frames 1");
			chunk = GameLayerController.Instance.floorChunkSpawner.SpawnedChunks.Find(c => c.GetComponentInChildren<Helicopter>() != null);
		}
		return chunk;
	}

	[Fact]
	public void HelicopterShotDownWhereItSettles_ItsBlastBreaksTheSawAndTrapPassingIt_PushesTheSawsPartsAway_TheScoreBounces()
	{
		Challenge();
		Chunk chunk = RunToTheHelicopterChunk();
		Helicopter helicopter = chunk.GetComponentInChildren<Helicopter>();
		// it flies in on the runner's lane: eight shots from when the target lock is on it, the last as it hovers
		Transform targetLock = TestScene.Get<Transform>(GunViewController.Instance, "targetLock");
		for (int i = 0; i < 600 && targetLock.parent != helicopter.BulletTarget; i++) TestScene.Play("frames 1");
		HighObstacle saw = chunk.transform.Find("SawLow").GetComponentInChildren<HighObstacle>();
		Trap trap = chunk.GetComponentInChildren<Trap>();
		TweenScale bounce = Program.Find("UIManager/GameUI/Score/Counter").GetComponent<TweenScale>();
		bool bounced = false, pushedAway = false;
		// as it blows up: the score bounces, the saw's parts set off away from the blast
		Action multikill = () =>
		{
			bounced = bounce.IsRun;
			pushedAway = Array.TrueForAll(UnityEngine.Object.FindObjectsOfType<CustomPhysicsObject>(),
				part => Vector3.Dot(TestScene.Get<Vector3>(part, "mainVelocity"), part.CachedTransform.position - helicopter.ActualPosition) > 0f);
		};
		ExplosiveLevelComponent.OnMultikillEvent += multikill;
		TestScene.Play("tap UIManager/TouchButton 8");
		ExplosiveLevelComponent.OnMultikillEvent -= multikill;
		Assert.True(helicopter.IsDestroyed);
		Assert.True(saw.IsDestroyed);
		Assert.True(trap.IsDestroyed);
		Assert.True(bounced);
		Assert.True(pushedAway);
		CustomPhysicsObject[] parts = UnityEngine.Object.FindObjectsOfType<CustomPhysicsObject>();
		Assert.NotEmpty(parts);
		Assert.All(parts, part => Assert.True(part.IsPartMoving));
	}

	[Fact]
	public void AirStrikeOffer_OnTheHelicopterChunk_BoughtWithGems_StartsTheAirStrike()
	{
		TestScene.StartOnMap(() => Profile.Instance.Gems = 10);
		TestScene.Play("frames 60");
		TestScene.Play("tap UIManager/MapUI/ChallengeButton");
		TestScene.Play("frames 130");
		Helicopter helicopter = RunToTheHelicopterChunk().GetComponentInChildren<Helicopter>();
		for (int i = 0; i < 600 && Program.Find("UIManager/GameUI/BuyButton/Offset/Buy") == null; i++) TestScene.Play("frames 1");
		Assert.Equal(InGamePurchaseType.Airstrike, TestScene.Get<InGamePurchaseType>(Program.Find("UIManager/GameUI/BuyButton").GetComponent<GamePurchaseButton>(), "currentPurchaseType"));
		TestScene.Play("tap UIManager/GameUI/BuyButton/Offset/Buy");
		Assert.True(AbilityManager.Instance.AirStrikeAbility.IsActived);
		Assert.Equal(10 - TextParserManager.Instance.GetPriceTierByKey("price.buyairstrike").CurrencyAmoount, Profile.Instance.Gems);
		// its jets bring down the helicopter flying in
		Assert.True(helicopter.IsDestroyed);
	}

	[Fact]
	public void HalfHitOnATrucksEdge_LeavesTheRunnerRunningWithTheBotOut_ASlideTurnsItSeeThroughAndBack()
	{
		// the truck's edge reaches into the middle lane: the runner's Bottom and Body enter it together, one half hit
		LevelComponentObstacle truck = ChallengeWith<LevelComponentObstacle>("MonsterTruck", new Vector3(-1.2f, 0f, 20f));
		for (int i = 0; i < 60 && truck.transform.position.z > -3f; i++) TestScene.Play("frames 1");
		BuddyBotActor bot = SingletonMonoBehaviour<BuddyBotActor>.Instance;
		Assert.False(Actor.Instance.isFullCollided);
		Assert.True(bot.IsVisible);
		Renderer mesh = bot.GetComponentInChildren<SkinnedMeshRenderer>(true);
		Assert.Equal("BuddyBot_ZWRITE", mesh.material.shader.name);
		string onSlide = null;
		Action seen = () => onSlide = mesh.material.shader.name;
		Actor.SlideEvent += seen;
		TestScene.Play("swipe down");
		Actor.SlideEvent -= seen;
		Assert.Equal("BuddyBot_TRANSPARENT", onSlide);
		Assert.Equal("BuddyBot_ZWRITE", mesh.material.shader.name);
	}

	[Fact]
	public void InRunOffer_WhenItEnds_ItsButtonSlidesOffScreen_ATapThereFindsNothing()
	{
		ChallengeWith<BonusBase>("GoldenRainBonus", new Vector3(0f, 0f, 5f));
		for (int i = 0; i < 60 && Program.Find("UIManager/GameUI/BuyButton/Offset/Buy") == null; i++) TestScene.Play("frames 1");
		TestScene.Play("swipe left");
		Transform button = Program.Find("UIManager/GameUI/BuyButton").transform;
		Assert.Equal(InGamePurchaseType.Magnet, TestScene.Get<InGamePurchaseType>(button.GetComponent<GamePurchaseButton>(), "currentPurchaseType"));
		Assert.Equal(button.GetComponent<UITweenPosition>().to, button.localPosition);

		for (int i = 0; i < 600 && Program.Find("UIManager/GameUI/BuyButton/Offset/Buy") != null; i++) TestScene.Play("frames 1");
		Assert.Equal(button.GetComponent<UITweenPosition>().from, button.localPosition);
		Assert.Contains("matched nothing", Program.Command("tap UIManager/GameUI/BuyButton/Offset/Buy"));
		Assert.False(AbilityManager.Instance.MagnetAbility.IsActived);
	}

	[Fact]
	public void SwipeIntoATrucksSide_BumpsTheRunnerBackToItsLane()
	{
		LevelComponentObstacle truck = ChallengeWith<LevelComponentObstacle>("MonsterTruck", new Vector3(-2f, 0f, 20f));
		for (int i = 0; i < 60 && truck.transform.position.z > 0.5f; i++) TestScene.Play("frames 1");
		TestScene.Play("swipe left");
		Assert.Equal(0, Actor.Instance.CurrentTrack);
		Assert.False(Actor.Instance.isFullCollided);
	}

	[Fact]
	public void Hard2_TheAcceleratorsFlightShowsTrails_TheCameraRisesWithIt_AfterTheLandingThePurchaseTriggerOffersAmmo_TheFinishFloorCountsTheLanding()
	{
		Challenge();
		ChunkSpawner floor = GameLayerController.Instance.floorChunkSpawner;
		floor.RemoveAllChunks();
		floor.PlaceChunk(new Vector3(0f, 0f, -5f), Resources.Load<GameObject>("Prefabs/Level/Chunks/Hard2").GetComponent<Chunk>(), true);
		GamePurchaseButton button = Program.Find("UIManager/GameUI/BuyButton").GetComponent<GamePurchaseButton>();
		for (int i = 0; i < 60 && Actor.Instance.Position.y < 3f; i++) TestScene.Play("frames 1");
		Assert.True(UnityEngine.Object.FindObjectOfType<ThirdPersonCameraControl>().transform.position.y > 1f);
		Assert.Equal("Hips", UnityEngine.Object.FindObjectOfType<Trail>().transform.parent.name);
		Assert.Equal(InGamePurchaseType.None, TestScene.Get<InGamePurchaseType>(button, "currentPurchaseType"));

		TestScene.Play("frames 60");
		Assert.Null(UnityEngine.Object.FindObjectOfType<Trail>());
		Assert.Equal(InGamePurchaseType.Ammo, TestScene.Get<InGamePurchaseType>(button, "currentPurchaseType"));
		Assert.True(TestScene.Get<bool>(UnityEngine.Object.FindObjectOfType<Floor>(), "anyCollision"));
	}
}
