/*
 * Builds in code the three levels and the Resources assets a run needs, wiring each component's
 * fields the way a scene would. Register hands the level builders to Host.AddLevel and stores
 * every prefab and clip with Host.AddResource under the paths that missions and the menu load
 * later. It has to run before the first level loads, because BuildMenu instantiates the sound
 * library from Resources. The small helpers create, parent and wire GameObjects. ScoreServer
 * builds the server whose board names match the missions' leaderboard short names.
 */
using UnityEngine;

/// <summary>
/// The engine's part that the scenes and prefabs hold: the three levels built in code, with their
/// objects wired as the scenes would, and the assets a run loads from Resources.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Shared by each mission's leaderboardShortName and by the server's boards; GameAnywhere finds
	/// a board by this string, so both sides must keep the same value.
	/// </summary>
	public const string Classic = "DOD3_Classic";
	public const string Demolition = "DOD3_Demolition";

	/// <summary>
	/// Registers the levels (0 the loading level, 1 the main menu, 2 the game) and the assets.
	/// </summary>
	public static void Register()
	{
		// These names are the ones Program loads and waits for, so renaming a level means changing
		// both places.
		Host.AddLevel("DOD3_Loading", BuildLoading);
		Host.AddLevel("DOD3_MainMenu", BuildMenu);
		Host.AddLevel("DOD3_Game", BuildGame);

		// Both cars get the same stats in Car; only id, name and price differ. The Roadster costs
		// 500 gold, less than the 750 Program stores, and it is the only car marked for sale on
		// SwapMob.
		Car("Cars/010.Buckley", 0, "Buckley", 0, false);
		Car("Cars/020.Roadster", 1, "Roadster", 500, false).ForSaleInSwapMob = true;
		// Bronze, silver and gold thresholds are in the mission's own unit: 0.3, 0.6 and 1 mile
		// for Classic, and 3, 6 and 10 cars for Demolition, each shown with its format string.
		Mission("Missions/010.Classic", 0, "Classic", MissionDefinition.MissionScoreType.Distance, 0.3f, 0.6f, 1f, "F2", "mi", Classic);
		// Only Demolition sets carsExplodeOnContact.
		Mission("Missions/020.Demolition", 1, "Demolition", MissionDefinition.MissionScoreType.Kills, 3, 6, 10, "F0", "cars", Demolition).carsExplodeOnContact = true;
		TrafficPrefab();
		ObstaclePrefab();
		// The component is added before prefab and count are set. MakeInstances returns early
		// while prefab is unset, and Next and DisableAll call it again, so the eight chunks are
		// cloned on first use at the latest.
		EditedObjectPool chunks = Obj<EditedObjectPool>("-RoadChunks");
		chunks.prefab = Asset("Prefabs/RoadChunk", Obj("RoadChunk"));
		chunks.count = 8;
		// This is the path that every mission's roadChunksPath names, and the music below matches
		// musicPath.
		Asset("Level/Chunks", chunks.gameObject);
		Asset("Music/Highway", Clip("Highway", 180));
		QF_GlobalSound sounds = SoundLibrary();
		// BuildMenu instantiates the library from this path, so it must be registered before the
		// menu level is built.
		Asset("Others/-QF_GlobalSound2", sounds.gameObject);
	}

	/// <summary>
	/// The score server's boards: the missions' and the money earned, which AddPlayerMoney reports to.
	/// </summary>
	public static GameAnywhereServer ScoreServer(string url)
	{
		// Board ids run from 1 to 3. Classic keeps 2 decimals and Demolition 0, in line with the
		// missions' F2 and F0 score formats.
		return new GameAnywhereServer(url,
			new GameAnywhereServer.Board(Classic, 1, "Classic", "mile", "miles", "F", 2),
			new GameAnywhereServer.Board(Demolition, 2, "Demolition", "car", "cars", "F", 0),
			new GameAnywhereServer.Board("DOD3_MoneyEarned", 3, "Money Earned", "gold", "gold", "F", 0));
	}

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		// The parent is set first, so x, y and z become an offset from it. Assigning
		// transform.parent keeps the world position, so the reverse order would leave the object
		// at its creation point.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Returns the added component, not the object; callers reach the object through its gameObject
	/// or transform.
	/// </summary>
	public static T Obj<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Returns what it was given, so a builder can create, register and assign in one expression,
	/// as the explosion and mission item prefabs do.
	/// </summary>
	public static GameObject Asset(string path, GameObject go)
	{
		Host.AddResource(path, go);
		return go;
	}

	static AudioClip Asset(string path, AudioClip clip)
	{
		Host.AddResource(path, clip);
		return clip;
	}

	/// <summary>
	/// Only a name and a length are set: 180 s for the music, 10 s for the engine and 0.5 s for
	/// each effect.
	/// </summary>
	public static AudioClip Clip(string name, float length)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static SpriteText Text(string name, Transform parent)
	{
		return Obj<SpriteText>(name, parent);
	}

	public static GameObject Animated(string name, Transform parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Animation>();
		return go;
	}

	public static ParticleEmitter Emitter(string name, Transform parent)
	{
		return Obj<ParticleEmitter>(name, parent);
	}

	/// <summary>
	/// In this file the trigger flag is true for the coin, the gas station and the oncoming lane,
	/// and false for cars and cones.
	/// </summary>
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The same early return as in Register applies here: the clones are made once prefab is set,
	/// at the latest on first use.
	/// </summary>
	public static EditedObjectPool Pool(string name, Transform parent, GameObject prefab, int count)
	{
		EditedObjectPool pool = Obj(name, parent).AddComponent<EditedObjectPool>();
		pool.prefab = prefab;
		pool.count = count;
		return pool;
	}

	/// <summary>
	/// The menu and the game level each build their own GUI camera; the popups and the bonus popup
	/// pool are tied to it.
	/// </summary>
	public static Camera GuiCamera()
	{
		Camera camera = Obj<Camera>("GUICamera");
		camera.orthographic = true;
		camera.orthographicSize = 160;
		return camera;
	}

	/// <summary>
	/// A popup as the scenes hold it: message, OK (and cancel) buttons, open and dismiss clips.
	/// </summary>
	public static T Popup<T>(string name, Camera guiCamera) where T : Popup1ButtonController
	{
		GameObject go = Animated(name);
		go.AddComponent<AudioSource>();
		T popup = go.AddComponent<T>();
		popup.guiCamera = guiCamera;
		popup.messageText = Text("Message", go.transform);
		popup.okButton = Obj<UIButton>("OK", go.transform);
		// A cancel button is added only when the popup is a Popup2ButtonController, and a text box
		// only for a PopupTextEntryController; any other popup gets just the message and OK.
		Popup2ButtonController two = popup as Popup2ButtonController;
		if (two != null)
			two.cancelButton = Obj<UIButton>("Cancel", go.transform);
		PopupTextEntryController entry = popup as PopupTextEntryController;
		if (entry != null)
			entry.textBox = Obj<UITextField>("TextBox", go.transform);
		return popup;
	}

	/// <summary>
	/// The menu and the game level each build one. Program reads the menu's title and quote once a
	/// mission is picked.
	/// </summary>
	public static LoadingScreenController LoadingScreen()
	{
		LoadingScreenController screen = Obj<LoadingScreenController>("LoadingScreen");
		screen.progressBar = Obj<UIProgressBar>("Progress", screen.transform);
		screen.titleText = Text("Title", screen.transform);
		screen.quoteText = Text("Quote", screen.transform);
		return screen;
	}

	static PlayerCarStats Car(string path, int id, string name, int price, bool wrenches)
	{
		// Substring(5) drops "Cars/", so the object is named "010.Buckley".
		// CarItemController.CarChosen stores this name in DriveOrDie.playerCarResourceName.
		PlayerCarStats car = Obj<PlayerCarStats>(path.Substring(5));
		car.id = id;
		car.Name = name;
		car.Price = price;
		car.PriceIsInWrenches = wrenches;
		// Every car built here gets these same fixed values.
		car.TopSpeed = 3;
		car.Acceleration = 3;
		car.Handling = 2;
		car.MaxHealth = 2;
		car.MaxFuel = 1;
		car.PropScaleFactor = 1;
		Asset(path, car.gameObject);
		return car;
	}

	static MissionDefinition Mission(string path, int id, string title, MissionDefinition.MissionScoreType type, float bronze, float silver, float gold, string format, string unit, string board)
	{
		// Substring(9) drops "Missions/", leaving for example "010.Classic".
		MissionDefinition mission = Obj<MissionDefinition>(path.Substring(9));
		mission.id = id;
		mission.title = title;
		mission.scoreType = type;
		mission.scoreBronze = bronze;
		mission.scoreSilver = silver;
		mission.scoreGold = gold;
		mission.scoreFormat = format;
		mission.scoreUnit = unit;
		mission.leaderboardShortName = board;
		// Both missions point at the same traffic, obstacle, chunk and music assets. They differ
		// only in id, title, score rules, board and Demolition's contact flag.
		mission.trafficControllerPath = "Level/Traffic";
		mission.obstacleSpawnerPath = "Level/Obstacles";
		mission.roadChunksPath = "Level/Chunks";
		mission.musicPath = "Music/Highway";
		mission.enemyCarSpawnType = DODSpawnType.spawnByDistance;
		Asset(path, mission.gameObject);
		return mission;
	}

	/// <summary>
	/// Four lanes, two oncoming (x -6, -2) and two with the player (x 2, 6), and the pool of
	/// traffic cars, which the traffic controller finds as -CarPool.
	/// </summary>
	static void TrafficPrefab()
	{
		GameObject car = Obj("TrafficCar");
		car.AddComponent<Rigidbody>().useGravity = false;
		// The box is 2 by 1.5 by 4.5 with its center raised 0.75, so it reaches from y 0 to 1.5.
		Box(car, new Vector3(2, 1.5f, 4.5f), false).center = new Vector3(0, 0.75f, 0);
		TrafficCar traffic = car.AddComponent<TrafficCar>();
		traffic.lowLOD = Obj("LowLOD", car.transform);
		traffic.highLOD = Obj("HighLOD", car.transform);
		Asset("Prefabs/TrafficCar", car);

		TrafficController controller = Obj<TrafficController>("-TrafficController");
		float[] xs = { -6, -2, 2, 6 };
		controller.Lanes = new Lane[xs.Length];
		for (int i = 0; i < xs.Length; i++)
		{
			Lane lane = new Lane();
			lane.transform = Obj("Lane" + i, controller.transform, xs[i]).transform;
			// Negative-x lanes get 1 and the others 0; for example, x -2 gives 1 and x 2 gives 0.
			lane.direction = xs[i] < 0 ? 1 : 0;
			lane.blockedAtZ = -1000;
			controller.Lanes[i] = lane;
		}
		// Twelve clones of the traffic car sit under the controller, in the pool named -CarPool.
		Pool("-CarPool", controller.transform, car, 12);
		Asset("Level/Traffic", controller.gameObject);
	}

	/// <summary>
	/// Cones (layer 2, knocked away) and coins (a trigger that pays 5 gold).
	/// </summary>
	static void ObstaclePrefab()
	{
		GameObject cone = Obj("Cone");
		cone.layer = 2;
		cone.AddComponent<Rigidbody>().useGravity = false;
		Box(cone, new Vector3(1, 1, 1), false);
		Asset("Prefabs/Cone", cone);

		GameObject coin = Obj("Coin");
		Box(coin, new Vector3(2, 2, 2), true);
		coin.AddComponent<BonusPickUp>().bonusType = BonusPickUp.BonusType.Coins;
		Asset("Prefabs/Coin", coin);

		ObstacleSpawner spawner = Obj<ObstacleSpawner>("-Obstacles");
		spawner.spawnChance = 0.8f;
		// The pools go in this order, cones first and coins second, with six clones each.
		spawner.obstaclePools = new EditedObjectPool[] {
			Pool("ConePool", spawner.transform, cone, 6),
			Pool("CoinPool", spawner.transform, coin, 6) };
		Asset("Level/Obstacles", spawner.gameObject);
	}

	static QF_GlobalSound SoundLibrary()
	{
		GameObject go = Obj("-QF_GlobalSound");
		go.AddComponent<AudioSource>();
		QF_GlobalSound sound = go.AddComponent<QF_GlobalSound>();
		// One 0.5 s clip per name of the SoundLibrary enum, named after that name, so sounds has
		// exactly as many entries as the enum has names.
		string[] names = System.Enum.GetNames(typeof(SoundLibrary));
		sound.sounds = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			sound.sounds[i] = Clip(names[i], 0.5f);
		return sound;
	}

	/// <summary>
	/// Level 0: the progress bar that LoadScene fills.
	/// </summary>
	static void BuildLoading()
	{
		// Program calls Host.Frame until this bar's value reaches 1.
		LoadScene load = Animated("Loading").AddComponent<LoadScene>();
		load.progressBar = Obj<UIProgressBar>("Progress", load.transform);
	}

	/// <summary>
	/// Level 1: the menu with its car list, mission list, popups, loading screen, bonus gold screen,
	/// high scores and the SwapMob market.
	/// </summary>
	static void BuildMenu()
	{
		Camera guiCamera = GuiCamera();
		// This depends on the asset Register stored; the clone lives in the menu level.
		Object.Instantiate(Resources.Load("Others/-QF_GlobalSound2"));
		MenuController menu = Obj<MenuController>("Menu");
		menu.transitionManager = Animated("Transitions").AddComponent<UI_TransitionManager>();
		menu.playerGoldText = Text("Gold", null);
		menu.playerWrenchText = Text("Wrenches", null);
		// Both icons align to the right of their own text.
		menu.playerGoldIcon = Obj<AlignToSpriteText>("GoldIcon");
		menu.playerGoldIcon.targetText = menu.playerGoldText;
		menu.playerGoldIcon.alignHorizontal = AlignToSpriteText.AlignHorizontalEnum.Right;
		menu.playerWrenchIcon = Obj<AlignToSpriteText>("WrenchIcon");
		menu.playerWrenchIcon.targetText = menu.playerWrenchText;
		menu.playerWrenchIcon.alignHorizontal = AlignToSpriteText.AlignHorizontalEnum.Right;
		menu.menuBackButton = Animated("Back");
		menu.freeGoldButton = Obj("FreeGold");

		GameObject carItem = Obj("CarItem");
		carItem.AddComponent<UIListItem>();
		CarItemController carItemController = carItem.AddComponent<CarItemController>();
		carItemController.nameText = Text("Name", carItem.transform);
		carItemController.lockIcon = Obj("Lock", carItem.transform);
		Asset("Prefabs/CarItem", carItem);
		GameObject carList = Obj("CarList");
		carList.AddComponent<UIScrollList>().viewableArea = new Vector2(300, 100);
		// CarPickerController.Start looks up the UIScrollList on its own object, so both
		// components must sit on CarList. FillList and SetPurchased use the item prefab's
		// CarItemController, name text and lock icon.
		menu.carPicker = carList.AddComponent<CarPickerController>();
		menu.carPicker.listItemPrefab = carItem;

		GameObject missionList = Obj("MissionList");
		menu.missionPicker = missionList.AddComponent<UIScrollList>();
		menu.missionPicker.viewableArea = new Vector2(300, 100);
		// The mission picker's controller also shares its object with the list.
		missionList.AddComponent<MissionPickerController>().listItemPrefab = MissionItemPrefab();

		menu.unlockCarPopup = Popup<UnlockCarController>("UnlockCarPopup", guiCamera);
		menu.unlockCarPopup.menu = menu;
		menu.loadingScreen = LoadingScreen();
		menu.bonusGoldScreen = Obj<SlotMachineController>("BonusGold");
		menu.bonusGoldScreen.resultText = Text("Result", menu.bonusGoldScreen.transform);
		// There are three reels, each with the same four symbols.
		menu.bonusGoldScreen.reels = new SlotMachineController.Reel[3];
		for (int i = 0; i < 3; i++)
		{
			menu.bonusGoldScreen.reels[i] = new SlotMachineController.Reel();
			menu.bonusGoldScreen.reels[i].text = Text("Reel" + i, menu.bonusGoldScreen.transform);
			menu.bonusGoldScreen.reels[i].symbols = new string[] { "Gold", "Wrench", "Skull", "Car" };
		}
		BuildHighScores(guiCamera);
		SwapMobManager swapMob = Obj<SwapMobManager>("SwapMobManager");
		swapMob.gameID = 1;
		swapMob.currencyName = "wrenches";
	}

	static GameObject MissionItemPrefab()
	{
		GameObject item = Obj("MissionItem");
		item.AddComponent<UIListItem>();
		MissionItemController mission = item.AddComponent<MissionItemController>();
		mission.titleText = Text("Title", item.transform);
		mission.highScoreText = Text("HighScore", item.transform);
		mission.lockTextMission = Text("LockText", item.transform);
		mission.missionIconRoot = Obj("Icon", item.transform);
		mission.lockIcon = Animated("Lock", item.transform);
		mission.lockIcon.animation["Shake"].length = 0.5f;
		mission.medalGold = Obj("Gold", item.transform);
		mission.medalSilver = Obj("Silver", item.transform);
		mission.medalBronze = Obj("Bronze", item.transform);
		mission.medalNone = Obj("None", item.transform);
		return Asset("Prefabs/MissionItem", item);
	}

	/// <summary>
	/// The high score screen: a list of missions to pick and the leaderboard with its own score
	/// list, radio buttons and rename popup.
	/// </summary>
	static void BuildHighScores(Camera guiCamera)
	{
		GameObject pickItem = Obj("MissionLeaderboardItem");
		pickItem.AddComponent<UIListItem>();
		MissionLeaderboardItemController pick = pickItem.AddComponent<MissionLeaderboardItemController>();
		pick.titleText = Text("Title", pickItem.transform);
		pick.missionIconRoot = Obj("Icon", pickItem.transform);
		Obj<UIButton>("Button", pickItem.transform);
		Asset("Prefabs/MissionLeaderboardItem", pickItem);

		HighScoreScreenController screen = Obj<HighScoreScreenController>("HighScores");
		screen.instructionText = Text("Instructions", screen.transform);
		screen.instructionText.gameObject.AddComponent<Animation>();
		GameObject missions = Obj("LeaderboardMissions", screen.transform);
		screen.missionScroller = missions.AddComponent<UIScrollList>();
		missions.AddComponent<LeaderboardPickerController>().listItemPrefab = pickItem;

		LeaderboardController board = Animated("Leaderboard", screen.transform).AddComponent<LeaderboardController>();
		screen.leaderboard = board;
		board.scoreScroller = Obj<UIScrollList>("Scores", board.transform);
		board.scoreScroller.viewableArea = new Vector2(300, 200);
		GameObject buttons = Obj("Buttons", board.transform);
		board.myScoreButton = Obj<UIRadioBtn>("MyScore", buttons.transform);
		board.topTenButton = Obj<UIRadioBtn>("TopTen", buttons.transform);
		// My Score starts selected.
		board.myScoreButton.Value = true;
		board.loadingText = Text("Loading", board.transform);
		board.scorePrefab = ScoreItem("ScoreItem", false);
		board.ownScorePrefab = ScoreItem("OwnScoreItem", true);
		board.nameChangePopup = Popup<PopupTextEntryController>("NameChangePopup", guiCamera);
		// The popup gets the leaderboard's object and the handler's name as a plain string, so
		// renaming NameChanged means changing this string as well.
		board.nameChangePopup.okDelegate = board.gameObject;
		board.nameChangePopup.methodToCall = "NameChanged";
	}

	static GameObject ScoreItem(string name, bool own)
	{
		GameObject item = Obj(name);
		item.AddComponent<UIListItem>();
		// The own row uses the derived controller, cast back to set its edit button. The two
		// variants are stored under Prefabs/ScoreItem and Prefabs/OwnScoreItem.
		LeaderboardScoreItemController row = own ? item.AddComponent<LeaderboardOwnScoreItemController>() : item.AddComponent<LeaderboardScoreItemController>();
		row.nameText = Text("Name", item.transform);
		row.scoreText = Text("Score", item.transform);
		if (own)
			((LeaderboardOwnScoreItemController)row).editButton = Obj<UIButton>("Edit", item.transform);
		return Asset("Prefabs/" + name, item);
	}

	/// <summary>
	/// Level 2: the player's car, cameras, the game controller with its screens, the road chunk
	/// mover, the gas station and the oncoming lane trigger.
	/// </summary>
	static void BuildGame()
	{
		Camera guiCamera = GuiCamera();

		// The car starts 0.7 up, the same height as the oncoming trigger and the lane edge, on
		// layer 8 and tagged Player.
		GameObject player = Obj("Player", null, 0, 0.7f, 0);
		player.layer = 8;
		player.tag = "Player";
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.radius = 1;
		controller.height = 1.5f;
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<AudioSource>().clip = Clip("Engine", 10);
		PlayerCarControllerC car = player.AddComponent<PlayerCarControllerC>();
		car.carShadow = Obj("Shadow", player.transform);
		car.shadowTransform = car.carShadow.transform;
		car.smokeParticle = Emitter("Smoke", player.transform);
		car.oilParticle = Emitter("Oil", player.transform);
		car.sparkEmitter = Emitter("Sparks", player.transform);
		car.boostParticleEmitter = Emitter("BoostParticles", player.transform);
		car.transformSmokeEmitter = Emitter("TransformSmoke", player.transform);
		car.fuelEmitter = Emitter("Fuel", player.transform);
		car.boostTrail = Obj<TrailRenderer>("BoostTrail", player.transform);
		car.boostTrail.enabled = false;
		car.oilAudio = Obj<AudioSource>("OilAudio", player.transform);
		car.thunderAudio = Obj<AudioSource>("Thunder", player.transform);
		car.explosionPrefab = Asset("Prefabs/Explosion", Obj("Explosion"));
		// As a child of the player, the camera follows 4 up and 10 behind it.
		GameObject camera = Obj("Main Camera", player.transform, 0, 4, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		car.cameraShake = camera.AddComponent<CameraShake>();
		// The cursor is 350 ahead of the player on z and moves with it.
		Transform cursor = Obj("EnemySpawnCursor", player.transform, 0, 0, 350).transform;

		GameObject popup = Obj("BonusPopup");
		BonusPopupController bonus = popup.AddComponent<BonusPopupController>();
		bonus.textObject = Text("Text", popup.transform);
		bonus.textObject.gameObject.AddComponent<Animation>();
		// Five bonus popups are parented to the GUI camera.
		car.BonusPopupPool = Pool("-BonusPopupPool", guiCamera.transform, Asset("Prefabs/BonusPopup", popup), 5);
		// The explosion pool's object also carries DriveOrDieExplosionPool.
		Pool("-ExplosionPool", null, car.explosionPrefab, 5).gameObject.AddComponent<DriveOrDieExplosionPool>();

		GameObject oncoming = Obj("-OncomingLaneTrigger", null, -4, 0.7f, 50000);
		oncoming.layer = 13;
		// Centered at x -4 and z 50000 with size 8 by 100000, the trigger spans x -8 to 0,
		// covering the lanes at -6 and -2, and z 0 to 100000.
		Box(oncoming, new Vector3(8, 4, 100000), true);
		// The edge sits at x 6, the outer lane on the player's side.
		Obj("LaneEdge", null, 6, 0.7f, 0);
		GameObject gasStation = Obj("GasStation");
		Box(gasStation, new Vector3(4, 4, 4), true);
		gasStation.AddComponent<BonusPickUp>().bonusType = BonusPickUp.BonusType.Fuel;
		// The gas station pays 50 as a Fuel bonus.
		gasStation.GetComponent<BonusPickUp>().bonusValue = 50;

		GameObject gui = Animated("GameGUI");
		BoostController boost = Obj<BoostController>("Boost", gui.transform);
		boost.playerCar = car;
		boost.boostButton = Obj<UIButton>("BoostButton", boost.transform);
		boost.boostButtonProgressBar = Obj<UIProgressBar>("BoostButtonBar", boost.transform);
		boost.boostChargeProgressBar = Animated("BoostChargeBar", boost.transform).AddComponent<UIProgressBar>();
		// One flier per boost; the count is maxBoost as the newly added PlayerCarControllerC holds
		// it.
		boost.boostFliers = new GameObject[car.maxBoost];
		for (int i = 0; i < boost.boostFliers.Length; i++)
			boost.boostFliers[i] = Animated("Flier" + i, boost.transform);
		car.boostDelegates = new GameObject[] { boost.gameObject };

		GameObject gameObject = Obj("GameController");
		DODGameController game = gameObject.AddComponent<DODGameController>();
		game.playerScript = car;
		game.playerTransform = player.transform;
		game.enemyCarSpawnCursor = cursor;
		game.missionSetup = gameObject.AddComponent<MissionSetup>();
		game.loadingScreen = LoadingScreen().gameObject;
		game.gameGUIRoot = gui;
		game.guiCamera = guiCamera;
		GameOverController gameOver = Animated("GameOver").AddComponent<GameOverController>();
		gameOver.scoreText = Text("Score", gameOver.transform);
		gameOver.medalText = Text("Medal", gameOver.transform);
		gameOver.goldText = Text("Gold", gameOver.transform);
		game.gameOverController = gameOver;
		game.interstialController = Obj<InterstitialController>("Interstitial");
		game.tiltToSteer = Animated("TiltToSteer");
		game.macControls = Obj("MacControls");
		game.smashCars = Animated("SmashCars");
		game.pausePopup = Popup<Popup1ButtonController>("PausePopup", guiCamera);
		game.pausePopup.okDelegate = gameObject;
		// As with the name change popup, the handler is named by a string on the controller's
		// object. closeOnOkPressed is turned off only for this popup.
		game.pausePopup.methodToCall = "UnpauseGame";
		game.pausePopup.closeOnOkPressed = false;
		game.gameMusic = Obj<AudioSource>("Music");
		game.gasStationObject = gasStation;
		game.roadChunkMover = Obj<ChunkMover>("ChunkMover");
		game.roadChunkMover.PlayerTransform = player.transform;
		game.roadChunkMover.ChunkLength = 50;
		game.roadChunkMover.ChunkWidth = 16;
		// Six chunks of length 50 cover 300 along z, with one chunk across at width 16.
		game.roadChunkMover.ChunkCount = 6;
		game.roadChunkMover.ChunkCountWidth = 1;
	}
}
