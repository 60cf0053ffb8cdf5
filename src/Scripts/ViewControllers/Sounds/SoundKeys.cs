/// <summary>
/// Gathers the string keys the game passes to its sound and voiceover players, grouped by area in
/// nested classes. Most keys are public constants used directly; others are private and only
/// reachable through static lookups that map a game value (UI screen, result scene type, gun,
/// obstacle hit type or level component) to a key. The lookups share no state. Most return
/// string.Empty for values they do not list, while GetDestroySoundKey falls back to the generic
/// Explosion key and can hand back a second sound through an out parameter.
/// </summary>
public class SoundKeys
{
    public class Shots
    {
        public const string CHICKEN_FIRST_SHOT = "ChickenShotFirst";
        public const string CHICKEN_SHOT = "ChickenShot";
        public const string RAMBO_SHOT = "RamboShot";
        public const string BUDDY_GUN_SHOT = "BuddyGunShot";
        public const string RIFLE_SHOT = "RifleShot";
        public const string M16_SHOT = "M16Shot";
        public const string PIRATE_CANNON_SHOT = "PirateCannonShot";
        public const string WIZARD_SHOT = "WizardShot";
        public const string RAILGUN_SHOT = "RailgunShot";
        /// <summary>
        /// Holds the same value as WIZARD_SHOT, so SPRITE_SHOT and WIZARD_SHOT name the same sound.
        /// </summary>
        public const string SPRITE_SHOT = "WizardShot";
    }

    /// <summary>
    /// Movement sound keys; ROLL's value is 'SlideRoll', not 'Roll'.
    /// </summary>
    public class Locomotion
    {
        public const string JUMP = "Jump";
        public const string LAND_ON = "LandOn";
        public const string RUN = "Run";
        public const string SLIDE = "Slide";
        public const string ROLL = "SlideRoll";
        public const string STRAFE = "Strafe";
        public const string MAYHEM_RUN = "MayhemRun";
        public const string BOT_RUN = "BotRun";
        public const string HALF_HIT = "HalfHit";
    }

    /// <summary>
    /// Voiceover keys used as plain constants, apart from the speech event ids in HeroSpeechEvent.
    /// </summary>
    public class Voiceovers
    {
        public const string HIGHSCORE = "Highscore";
        public const string FALL_END = "FallEnd";
		public const string VENTILATOR_START = "VentilatorStart";
    }

    /// <summary>
    /// UI sound keys; UISoundsHandler plays several of the button click keys when a tk2dUIItem is
    /// clicked.
    /// </summary>
    public class UI
    {
        public const string SKIP_SAVE_ME_BUTTON_CLICK = "SkipSaveMeButtonClick";
        public const string BUTTON_CLICK = "ButtonClick";
        public const string CANCEL_BUTTON_CLICK = "CancelButtonClick";
        public const string OK_BUTTON_CLICK = "OkButtonClick";
        public const string BACK_BUTTON_CLICK = "BackButtonClick";
        public const string MENU_BUTTON_CLICK = "MenuButtonClick";
        public const string MISSION_BUTTON_CLICK = "MissionButtonClick";
        public const string PURCHASE = "Purchase";
        /// <summary>
        /// Map screen sound keys.
        /// </summary>
        public const string CHANGE_CHARACTER = "ChangeCharacter";
        public const string LEVEL_UP = "LevelUp";
        public const string ACHIEVEMENT_UNLOCKED = "AchievementUnlocked";
        public const string MISSION_ACCOMPLISHED = "MissionAccomplished";
        public const string MISSION_FAILED = "MissionFailed";
        public const string SEND_CHALLENGE = "SendChallenge";
        public const string SHOW_POP_UP = "ShowPopUp";
        public const string CHALLENGE_NOTIFICATION = "ChallengeNotification";
        public const string DAILY_BONUS_LETTER = "DailyBonusLetter";
        public const string DAILY_BONUS_COMPLETE = "DailyBonusComplete";
        public const string SHOP_SCREEN_OPEN = "ShopScreenOpen";
        public const string BUY_BOOSTER_AMMO = "BuyAmmoBooster";
        public const string NAVIGATION_BACK = "NavigationBack";
        public const string BUY_COINS = "BuyCoins";
        public const string BUY_GEMS = "BuyGems";
        public const string BUY_POWERUP = "BuyPowerUp";
        public const string BUY_PERKRUP = "BuyPerkUp";
        public const string NODE_REWARD = "NodeReward";
        public const string FIREWORKS = "Fireworks";
        public const string PRIZE_APPEAR = "PrizeAppear";
        public const string PRIZE_EXPLOSION = "PrizeExplosion";
        public const string PRIZE_EXPLOSION_ADD = "PrizeExplosionAdd";
        public const string HUD_STAR = "HudStar";
        public const string HUD_GOBLET = "HudGoblet";
        public const string RESULT_SCREEN_FIRST_STAR = "ResultScreenFirstStar";
        public const string RESULT_SCREEN_SECOND_STAR = "ResultScreenSecondStar";
        public const string RESULT_SCREEN_THIRD_STAR = "ResultScreenThirdStar";
        public const string RESULT_SCREEN_COIN_TAKE = "ResultScreenCoinTake";
        public const string RESULT_SCREEN_COINS_APPEAR = "ResultScreenCoinsAppear";
        public const string RESULT_SCREEN_GIFT_APPEAR = "ResultScreenGiftAppear";
    }

    public class Map
    {
        public const string TELEPORT_ON_NODE = "TeleportOnNode";
        public const string UNLOCK_NODE = "UnlockNode";
        public const string NODE_WAY = "NodeWay";
        public const string NODE_CLICK = "NodeClick";
        public const string LOCKED_NODE_CLICK = "LockedNodeClick";
        public const string UNLOCK_ZONE = "UnlockZone";
        public const string FIRST_SCROLL = "FirstScroll";
    }

	/// <summary>
	/// Speech event ids in lowercase hyphenated form, unlike the PascalCase sound keys elsewhere in
	/// this class; two lookups at the end pick the store open and idle ids for a UI screen.
	/// </summary>
	public class HeroSpeechEvent
	{
		/// <summary>
		/// Uses underscores where the other ids use hyphens, so any lookup must spell it exactly
		/// this way.
		/// </summary>
		public const string FALL_FROM_STEEP							= "fall_from_steep";
		public const string CHOOSE_DOUBLE_COINS						= "choose-double-coins";
		public const string BOT_HALF_HIT							= "bot-half-hit";
		public const string BOT_INTRO								= "bot-intro";
		public const string MAYHEM_MODE								= "mayhem-mode";
		public const string SMASH_EVERYTHING						= "smash-everything";
		public const string COLLECT_COINS							= "collect-coins";
		public const string ENCOURAGEMENT_TO_UPGRADE				= "encouragement-to-upgrade";
		public const string MISSION_COMPLETED						= "mission-completed";
		public const string BUY_UPGRADE								= "buy-upgrade";
		public const string HEADSTART_BOOSTER						= "headstart-booster";
		public const string BOUGHT_AMMO								= "bought-ammo";
		
		public const string POPUP_PAUSE_OPEN						= "pause-open";
		public const string POPUP_REVIVE_OPEN						= "revive-open";
		public const string POPUP_RATEME_OPEN						= "rate-me-screen-open";
		public const string POPUP_MINIBANK_OPEN						= "mini-bank-screen-open";
		public const string POPUP_FBLOGIN_OPEN						= "fb-login-open";
		
		public const string MAP_IDLE_BUDDYMAN						= "map-idle-buddyman";
		public const string MAP_IDLE_PIRATE							= "map-idle-pirate";
		public const string MAP_IDLE_MUSICIAN						= "map-idle-musician";
		public const string MAP_IDLE_WIZZARD						= "map-idle-wizzard";
		public const string MAP_IDLE_COMMANDO						= "map-idle-commando";
		public const string MAP_IDLE_CHIEF							= "map-idle-chief";
		public const string MAP_IDLE_ASTRONAUT						= "map-idle-astronaut";
		public const string MAP_IDLE												= "map-idle";
		public const string MAP_IDLE_LONG							= "map-too-long";
		
		public const string GAME_BOOSTER_OFFER						= "booster-screen-open";
		public const string GAME_BONUS_PICKUP						= "catch-bonus-item";
		public const string GAME_DESTRUCTION_FEEDBACK				= "ingame-destruction-feedback";
		public const string START_SESSION_BUDDYMAN					= "start-session-buddyman";
		public const string START_SESSION_PIRATE					= "start-session-pirate";
		public const string START_SESSION_MUSICIAN					= "start-session-musician";
		public const string START_SESSION_WIZZARD					= "start-session-wizzard";
		public const string START_SESSION_COMMANDO					= "start-session-commando";
		public const string START_SESSION_CHIEF						= "start-session-chief";
		public const string START_SESSION_ASTRONAUT					= "start-session-astronaut";
		
		public const string TUTORIAL_JUMP							= "tutorial-jump";
		public const string TUTORIAL_SLIDE							= "tutorial-slide";
		public const string TUTORIAL_RIGHT							= "tutorial-right";
		public const string TUTORIAL_LEFT							= "tutorial-left";
		public const string TUTORIAL_SHOT							= "tutorial-shoot";
		public const string TUTORIAL_COMPLETE						= "tutorial-complete";
		
		public const string STORE_MAIN_OPEN							= "store-screen-open";
		public const string STORE_GEMS_OPEN							= "gems-screen-open";
		public const string STORE_COINS_OPEN						= "coins-screen-open";
		public const string STORE_ITEMS_WDC_OPEN					= "items-screen-open-dc";
		public const string STORE_ITEMS_WODC_OPEN					= "items-screen-open-no-dc";
		public const string STORE_PURCHASE_SUCCESSFUL				= "purchase-accepted";
		public const string STORE_LIMITED_OFFER						= "limited-offer";
		public const string STORE_MAIN_IDLE							= "store-screen-idle";
		public const string STORE_GEMS_IDLE							= "gems-screen-idle";
		public const string STORE_COINS_IDLE						= "coins-screen-idle";
		public const string STORE_ITEMS_WDC_IDLE					= "items-screen-idle-dc";
		public const string STORE_ITEMS_WODC_IDLE					= "items-screen-idle-no-dc";
		
		public const string NEAR_BOTTOM_OBSTACLE					= "near-bottom-obstacle";
		public const string NEAR_UPPER_OBSTACLE						= "near-upper-obstacle";
		public const string NEAR_LEFT_OBSTACLE						= "near-left-obstacle";
		public const string NEAR_RIGHT_OBSTACLE						= "near-right-obstacle";
		public const string NEAR_DESTROYABLE_OBSTACLE				= "near-destroyable-obstacle";
		
		public const string WEAPON_SHOT								= "shoot";
		public const string HALF_HIT								= "halfhit";

		/// <summary>
		/// Maps a store screen to its idle speech id; Bonuses picks the '-dc' id once
		/// DoubleCoinsShopItem.IsBought is true and the '-no-dc' id otherwise, e.g. Bonuses with
		/// IsBought false gives 'items-screen-idle-no-dc'.
		/// </summary>
		public static string GetStoreIdleEvent( UIScreenIDEnum screenID )
		{
			switch (screenID)
			{
			case UIScreenIDEnum.Store: 	return STORE_MAIN_IDLE;
			case UIScreenIDEnum.Gems: 	return STORE_GEMS_IDLE;
			case UIScreenIDEnum.Coins: 	return STORE_COINS_IDLE;
			case UIScreenIDEnum.Bonuses: return DoubleCoinsShopItem.IsBought ? STORE_ITEMS_WDC_IDLE : STORE_ITEMS_WODC_IDLE;
			// Any screen not listed gives string.Empty.
			default:			 		return string.Empty;
			}
		}

		/// <summary>
		/// Same mapping as GetStoreIdleEvent but for the open ids; IsBought is read on each call,
		/// so buying double coins changes the result of later calls.
		/// </summary>
		public static string GetStoreOpenEvent( UIScreenIDEnum screenID )
		{
			switch (screenID)
			{
			case UIScreenIDEnum.Store: 	return STORE_MAIN_OPEN;
			case UIScreenIDEnum.Gems: 	return STORE_GEMS_OPEN;
			case UIScreenIDEnum.Coins: 	return STORE_COINS_OPEN;
			case UIScreenIDEnum.Bonuses: return DoubleCoinsShopItem.IsBought ? STORE_ITEMS_WDC_OPEN : STORE_ITEMS_WODC_OPEN;
			default:			 		return string.Empty;
			}
		}
	}

    /// <summary>
    /// Result scene keys are private and only handed out through GetResultSceneSoundKey.
    /// </summary>
    public class ResultScene
    {
        private const string CUBES_RESULT_SCENE = "CubesResultScene";
        private const string SAW_RESULT_SCENE = "SawResultScene";
        private const string CHEST_RESULT_SCENE = "ChestResultScene";
        private const string COINS_LOW_RESULT_SCENE = "CoinsLowResultScene";
        private const string COINS_HIGH_RESULT_SCENE = "CoinsHighResultScene";
        private const string BOSSFIGHT_SUPER_BUDDY_RESULT_SCENE = "BossfightSuperBuddyResultScene";
        private const string BOSSFIGHT_GIRL_RESULT_SCENE = "BossfightGirlResultScene";
        private const string BOSSFIGHT_SENSEI_RESULT_SCENE = "BossfightSenseiResultScene";
        private const string BOSSFIGHT_BOT_RESULT_SCENE = "BossfightBotResultScene";
        private const string BOSSFIGHT_BEAR_RESULT_SCENE = "BossfightBearResultScene";
        private const string NEW_HIGHSCORE_RESULT_SCENE = "NewHighscoreResultScene";
        private const string DEFAULT_IDLE_RESULT_SCENE = "DefailtIdleResultScene";
        private const string DISTANCE_RESULT_SCENE = "DistanceResultScene";
        private const string BEAR_RESULT_SCENE = "BearResultScene";
        private const string MONSTER_TRUCK_RESULT_SCENE = "MonsterTruckResultScene";
        private const string HELICOPTER_RESULT_SCENE = "HelicopterResultScene";

        /// <summary>
        /// Maps each result scene type to its key; types not listed give string.Empty.
        /// </summary>
        public static string GetResultSceneSoundKey(ResultSceneType resultSceneType)
        {
            switch (resultSceneType)
            {
                case ResultSceneType.CubesDeath:
                    return CUBES_RESULT_SCENE;

                case ResultSceneType.SawDeath:
                    return SAW_RESULT_SCENE;

                case ResultSceneType.ChestDeath:
                    return CHEST_RESULT_SCENE;

                case ResultSceneType.BossfightSuperBuddy:
                    return BOSSFIGHT_SUPER_BUDDY_RESULT_SCENE;

                case ResultSceneType.BossfightBuddyGirl:
                    return BOSSFIGHT_GIRL_RESULT_SCENE;

                case ResultSceneType.BossfightSensei:
                    return BOSSFIGHT_SENSEI_RESULT_SCENE;

                case ResultSceneType.BossfightBot:
                    return BOSSFIGHT_BOT_RESULT_SCENE;

                case ResultSceneType.CollectCoinsLow:
                    return COINS_LOW_RESULT_SCENE;

                case ResultSceneType.CollectCoinsHigh:
                    return COINS_HIGH_RESULT_SCENE;

                // Default maps to the idle result key.
                case ResultSceneType.Default:
                    return DEFAULT_IDLE_RESULT_SCENE;

                case ResultSceneType.DistanceMission:
                    return DISTANCE_RESULT_SCENE;

                case ResultSceneType.DestructionMission:
                    // DestructionMission shares the distance key with DistanceMission.
                    return DISTANCE_RESULT_SCENE;

                case ResultSceneType.NewHighscore:
                    return NEW_HIGHSCORE_RESULT_SCENE;

                case ResultSceneType.BossfightBear:
                    return BOSSFIGHT_BEAR_RESULT_SCENE;

                case ResultSceneType.BearDeath:
                    return BEAR_RESULT_SCENE;

                case ResultSceneType.MonsterTruckDeath:
                    return MONSTER_TRUCK_RESULT_SCENE;

                case ResultSceneType.HelicopterDeath:
                    return HELICOPTER_RESULT_SCENE;

                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Hero voiceover keys for lobby animations and fatal hits, all private and read through the
    /// two lookups below.
    /// </summary>
    public class Buddy
    {
        private const string BANNER_FATALITY = "BannerFatality";
        private const string BEAR_FATALITY = "BearFatality";
        private const string HELICOPTER_FATALITY = "HelicopterFatality";
        private const string MONSTER_TRUCK_FATALITY = "MonsterTruckFatality";
        private const string SAW_DOWN_FATALITY = "SawDownFatality";
        private const string SAW_UP_FATALITY = "SawUpFatality";
        private const string TRAIN_FATALITY = "TrainFatality";
        private const string TRAP_FATALITY = "TrapFatality";
        private const string TREASURE_CHEST_FATALITY = "TreasureChestFatality";
        private const string WALL_FATALITY = "WallFatality";
        private const string FUEL_TANK_FATALITY = "FuelTankFatality";
        private const string UNICORN_FATALITY = "UnicornFatality";
        private const string UPPER_OBSTACLE_FATALITY = "UpperObstacleFatality";
        private const string LOWER_OBSTACLE_FATALITY = "LowerObstacleFatality";

        /// <summary>
        /// These prefixes get the animation id appended, except TEACH_LOBBY_PREFIX and
        /// SPRITE_LOBBY_PREFIX, which are returned as full keys.
        /// </summary>
        private const string CHICKEN_LOBBY_PREFIX = "Chicken_";
        private const string BUDDY_LOBBY_PREFIX = "BuddyGun_";
        private const string SHOTGUN_LOBBY_PREFIX = "Shotgun_";
        private const string TEACH_LOBBY_PREFIX = "Teach_1";
        private const string RIFLE_LOBBY_PREFIX = "Rifle_";
        private const string M16_LOBBY_PREFIX = "M16_";
        private const string PIRATE_CANNON_LOBBY_PREFIX = "PirateCannon_";
        private const string WIZARD_LOBBY_PREFIX = "Wizard_";
        private const string RAILGUN_LOBBY_PREFIX = "Railgun_";
        private const string SPRITE_LOBBY_PREFIX = "Sprite_1";

        /// <summary>
        /// Builds the lobby voiceover key from the gun's prefix and the animation id, e.g. Chicken
        /// with 2 gives 'Chicken_2'; guns not listed give string.Empty.
        /// </summary>
        public static string GetLobbyAnimationVoiceoverKey(GunID currentGunId, int animationId)
        {
            switch (currentGunId)
            {
            		case GunID.BuddyGun:
					// The int is appended as its decimal text, so animation id 10 gives
					// 'BuddyGun_10'.
					return BUDDY_LOBBY_PREFIX + animationId;
            		case GunID.Chicken:
					return CHICKEN_LOBBY_PREFIX + animationId;
            		case GunID.M16:
					return M16_LOBBY_PREFIX + animationId;
            		case GunID.PirateCannon:
					return PIRATE_CANNON_LOBBY_PREFIX + animationId;
            		case GunID.Railgun:
					return RAILGUN_LOBBY_PREFIX + animationId;
            		case GunID.Rifle:
					return RIFLE_LOBBY_PREFIX + animationId;
            		case GunID.Stick:
					// Stick uses the wizard prefix, e.g. Stick with 3 gives 'Wizard_3'.
					return WIZARD_LOBBY_PREFIX + animationId;
            		case GunID.Shotgun:
					return SHOTGUN_LOBBY_PREFIX + animationId;
            		case GunID.Teach:
					// Teach and Sprite ignore animationId and always return their fixed key, so
					// every lobby animation of these guns maps to one voiceover.
					return TEACH_LOBBY_PREFIX;
            		case GunID.Sprite:
					return SPRITE_LOBBY_PREFIX;
                default:
                        return string.Empty;
            }
        }

        /// <summary>
        /// Maps an obstacle hit type to its fatality key; several hit types share a key and types
        /// not listed give string.Empty.
        /// </summary>
        public static string GetFatalitySoundKey(ObstacleHitType hitType)
        {
            switch (hitType)
            {
                // Wall and Bar share the wall key, as FuelTank and ExplosiveFuelTank share the
                // fuel tank key below.
                case ObstacleHitType.Wall:
                case ObstacleHitType.Bar:
                    return WALL_FATALITY;

                    case ObstacleHitType.FuelTank:
                    case ObstacleHitType.ExplosiveFuelTank:
					return FUEL_TANK_FATALITY;

                // A GlassWall hit plays the banner key.
                case ObstacleHitType.GlassWall:
                    return BANNER_FATALITY;

                case ObstacleHitType.Helicopter:
                    return HELICOPTER_FATALITY;

                case ObstacleHitType.PinkBear:
                    return BEAR_FATALITY;

                case ObstacleHitType.SawHigh:
                    return SAW_UP_FATALITY;

                case ObstacleHitType.SawLow:
                    return SAW_DOWN_FATALITY;

                case ObstacleHitType.Trap:
                    return TRAP_FATALITY;

                case ObstacleHitType.TreasureChest:
                    return TREASURE_CHEST_FATALITY;

                case ObstacleHitType.Truck:
                    return MONSTER_TRUCK_FATALITY;

                case ObstacleHitType.Unicorn:
                    return UNICORN_FATALITY;

                case ObstacleHitType.UpperObstacle:
                    return UPPER_OBSTACLE_FATALITY;

                case ObstacleHitType.LowerObstacle:
                    return LOWER_OBSTACLE_FATALITY;
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Pickup sound keys.
    /// </summary>
    public class PickUpFx
    {
        public const string POWER_UP_TAKE = "PowerUpTake";
        public const string AMMO_TAKE = "AmmoTake";
        public const string DOUBLE_COINS_TAKE = "DoubleCoinsTake";
        public const string MULTIPLE_COINS_TAKE = "MultipleCoinsTake";
        public const string MAGNETIZABLE_COINS_TAKE = "MagnetizableCoinsTake";
        public const string COIN_TAKE = "CoinTake";
    }

    /// <summary>
    /// General effect keys as public constants, plus private lobby and bullet keys returned by the
    /// two lookups below.
    /// </summary>
    public class FX
    {
        // FX
        public const string MAYHEM_IN = "MayhemIn";
        public const string MAYHEM_OUT = "MayhemOut";
        public const string NO_AMMO = "NoAmmo";
        public const string RELOAD_END = "ReloadEnd";
        public const string TUTORIAL_TIME_REVERTING = "TutorialTimeReverting";
        public const string AIRSTRIKE_AIRPLANES = "AirstrikeAirplanes";
        public const string AIRSTRIKE_EXPLOSIONS = "AirstrikeExplosions";
        public const string RUN_START = "RunStart";
        public const string CONFETTI_1 = "Confetti_1";
        public const string CONFETTI_2 = "Confetti_2";

        // FX Lobby
        private const string PIRATE_CANNON_EXPLOSION = "PirateCannonExplosion";
        private const string LOBBY_ASTRONAUT = "LobbyAstronaut";
        private const string LOBBY_CHICKEN = "LobbyChicken";
        private const string LOBBY_WIZARD = "LobbyWizard";
        private const string LOBBY_MUSICIAN = "LobbyMusician";
        private const string LOBBY_PIRATE = "LobbyPirate";

        /// <summary>
        /// Only five guns have a lobby effect key, e.g. Stick gives LobbyWizard and Rifle gives
        /// LobbyMusician; any other gun gives string.Empty.
        /// </summary>
        public static string GetLobbySoundKey(GunID gunId)
        {
            switch (gunId)
            {
                // Railgun maps to the astronaut lobby key.
                case GunID.Railgun:
                    return LOBBY_ASTRONAUT;

                case GunID.Chicken:
                    return LOBBY_CHICKEN;

                case GunID.Stick:
                    return LOBBY_WIZARD;

                case GunID.Rifle:
                    return LOBBY_MUSICIAN;

                case GunID.PirateCannon:
                    return LOBBY_PIRATE;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only PirateCannon has a bullet explosion key; every other gun gives string.Empty.
        /// </summary>
        public static string GetBulletExplosionSoundKey(GunID currentGunId)
        {
            switch (currentGunId)
            {
                case GunID.PirateCannon:
                    return PIRATE_CANNON_EXPLOSION;

                default:
                    return string.Empty;
            }
        }
    }

    public class Intro
    {
        public const string BACKGROUND_THEME = "BackgroundTheme";
    }

    /// <summary>
    /// Background ambience keys for the menu and the game.
    /// </summary>
    public class Ambient
    {
        public const string MENU = "Menu";
        public const string GAME = "Game";
    }

    public class Ability
    {
        public const string TRUCK = "Truck";
    }

    /// <summary>
    /// Explosion keys for destroyed level components; only EXPLOSION is public, the rest come from
    /// GetDestroySoundKey.
    /// </summary>
    public class LevelComponentsExplosions
    {
        public const string EXPLOSION = "Explosion";
        private const string TREASURE_CHEST_WITH_COINS_EXPLOSION = "TreasureChestWithCoinsExplosion";
        private const string TREASURE_CHEST_WITH_BONUS_EXPLOSION = "TreasureChestWithBonusExplosion";
        private const string BANNER_EXPLOSION = "BannerExplosion";
        private const string BAR_EXPLOSION = "BarExplosion";
        private const string BEAR_EXPLOSION = "BearExplosion";
        private const string COLUMN_EXPLOSION = "ColumnExplosion";
        private const string CUBES_EXPLOSION = "CubesExplosion";
        private const string HELICOPTER_EXPLOSION = "HelicopterExplosion";
        private const string MONSTER_TRUCK_EXPLOSION = "MonsterTruckExplosion";
        private const string SAW_EXPLOSION = "SawExplosion";
        private const string TRAIN_EXPLOSION = "TrainExplosion";
        private const string CLOWN_EXPLOSION = "ClownExplosion";
        private const string DRUM_EXPLOSION = "DrumExplosion";
        private const string BUBBLES_EXPLOSION = "BubblesExplosion";

        /// <summary>
        /// Picks the destroy sound from the obstacle's component type and, for banners and saws,
        /// from its location type; additionalSound carries a second key only for a saw in Racks and
        /// is empty in every other case.
        /// </summary>
        public static string GetDestroySoundKey(LevelComponentObstacle obstacle, out string additionalSound)
        {
            // Set first so every return path leaves the out value assigned, as C# requires.
            additionalSound = string.Empty;

            switch (obstacle.ComponentType)
            {
                case LevelComponentType.Chest:
                    return TREASURE_CHEST_WITH_COINS_EXPLOSION;

                case LevelComponentType.ChestMagic:
                    return TREASURE_CHEST_WITH_BONUS_EXPLOSION;

                case LevelComponentType.Banner:
                {
                    // A banner in Girl plays bubbles and in Racks plays cubes, instead of the
                    // plain banner key.
                    if (obstacle.CurrentLocationType == DecorLocationType.Girl)
                    {
                        return BUBBLES_EXPLOSION;
                    }
                    else if (obstacle.CurrentLocationType == DecorLocationType.Racks)
                    {
                        return CUBES_EXPLOSION;
                    }
					else
					{
						return BANNER_EXPLOSION;
					}
                }

                // All bar variants and Slope share the bar key.
                case LevelComponentType.Bar:
                case LevelComponentType.BarDoublee:
                case LevelComponentType.BarSmall:
				case LevelComponentType.Slope:
                    return BAR_EXPLOSION;

                case LevelComponentType.PinkBear:
                    return BEAR_EXPLOSION;

                case LevelComponentType.Column:
                    return COLUMN_EXPLOSION;

                case LevelComponentType.Cubes:
                    return CUBES_EXPLOSION;

                case LevelComponentType.Helicopter:
                    return HELICOPTER_EXPLOSION;

                case LevelComponentType.MonsterTruck:
                    return MONSTER_TRUCK_EXPLOSION;

                // A low saw's sound depends on location, e.g. Racks returns DrumExplosion with
                // BarExplosion in additionalSound, and locations not listed fall back to
                // SawExplosion.
                case LevelComponentType.BuzzSawLow:
                    {
                        if (obstacle.CurrentLocationType == DecorLocationType.Ditch)
                        {
                            return BAR_EXPLOSION;
                        }
                        else if (obstacle.CurrentLocationType == DecorLocationType.Girl)
                        {
                            return BEAR_EXPLOSION;
                        }
                        else if (obstacle.CurrentLocationType == DecorLocationType.Racks)
                        {
                            additionalSound = BAR_EXPLOSION;
                            return DRUM_EXPLOSION;
                        }
                        else if (obstacle.CurrentLocationType == DecorLocationType.Lobby)
                        {
                            return COLUMN_EXPLOSION;
                        }
                        else
                        {
                            return SAW_EXPLOSION;
                        }
                    }

                case LevelComponentType.BuzzSawUp:
                    {
                        if (obstacle.CurrentLocationType == DecorLocationType.Racks)
                        {
                            // For an upper saw in Racks the caller gets ClownExplosion plus
                            // ColumnExplosion as the second sound.
                            additionalSound = COLUMN_EXPLOSION;
                            return CLOWN_EXPLOSION;
                        }
                        else if (obstacle.CurrentLocationType == DecorLocationType.Girl)
                        {
                            return COLUMN_EXPLOSION;
                        }
                        else
                        {
                            return SAW_EXPLOSION;
                        }
                    }

                case LevelComponentType.Train:
                    return TRAIN_EXPLOSION;

                // Types not listed get the generic EXPLOSION key rather than string.Empty, so this
                // method never returns an empty key.
                default:
                    return EXPLOSION;
            }
        }
    }

    /// <summary>
    /// Loop and horn keys for moving level components and the headstart sequence, used as public
    /// constants.
    /// </summary>
    public class LevelComponents
    {
        // Headstart
        public const string HEADSTART_FWORKS_ENDING = "HeadstartFworksEnding";
        public const string HEADSTART_CART_FALL = "HeadstartCartFall";
        public const string HEADSTART_CART_LOOP = "HeadstartCartLoop";

        // Bear
        public const string BEAR_LOOP = "BearLoop";
        public const string BEAR_HORN = "BearHorn";

        // Helicopter
        public const string HELICOPTER_LOOP = "HelicopterLoop";

        // Monster Truck
        public const string MONSTER_TRUCK_LOOP = "MonsterTruckLoop";

        // Saw
        public const string SAW_LOOP = "SawLoop";

        // Train
        public const string TRAIN_RIDE = "TrainRide";

        // Horns
        public const string MONSTER_TRUCK_HORN = "MonsterTruckHorn";
        public const string TRAIN_HORN = "TrainHorn";
		
		public const string VENTILATOR_LOOP = "VentilatorLoop";
		
		public const string ESCALATOR_LOOP = "EscalatorLoop";
    }
}
