/*
 * Integration tests that build small scenes from components and then step simulated frames to
 * check scenery and presentation behaviour. They cover pedestrians, the turret and the gun,
 * billboards, the sky cycle, music, the menu and game-over screens, and small effects. Every test
 * creates its objects through Scenes and then advances time with Host.Frame or Host.Run. The
 * assertions read transforms, animation state, the shared score counters, player prefs and the
 * texts Host has recorded. Several tests change static state such as Time.timeScale, GlobalScore
 * and LightmapSettings, so the test's own steps reset any value that later code depends on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : World
{
	/// <summary>
	/// Builds a bare player car at (x, 0, z) on layer 8 with the Player tag and the given starting
	/// speed. The CharacterController is added before PlayerCarControllerC, so the controller
	/// already has one to use when it is added. The car is not moved by itself; callers call
	/// Move(Vector3.zero) to produce a controller collision.
	/// </summary>
	static PlayerCarControllerC Car(float x, float z, float speed)
	{
		GameObject car = Scenes.Obj("Car", null, x, 0, z);
		car.layer = 8;
		car.tag = "Player";
		car.AddComponent<CharacterController>();
		PlayerCarControllerC controller = car.AddComponent<PlayerCarControllerC>();
		controller.currentSpeed = speed;
		return controller;
	}

	[Fact]
	public void PedestriansPatrolAnimateAndFallToCars()
	{
		// Two waypoints ten units apart at z=10, linked both ways, so the walker shuttles between
		// x=0 and x=10.
		AutoWayPoint a = Scenes.Obj("A", null, 0, 0, 10).AddComponent<AutoWayPoint>();
		AutoWayPoint b = Scenes.Obj("B", null, 10, 0, 10).AddComponent<AutoWayPoint>();
		a.connected.Add(b);
		b.connected.Add(a);
		// The ragdoll asset's Spine starts without gravity, so the later check on useGravity shows
		// that the knock-down turned gravity on.
		GameObject ragdoll = Scenes.Asset("Ragdoll", Scenes.Obj("Ragdoll"));
		Scenes.Obj("Spine", ragdoll.transform).AddComponent<Rigidbody>().useGravity = false;
		GameObject walker = Scenes.Animated("Walker");
		Scenes.Obj("Spine", walker.transform, 0, 1, 0);
		walker.AddComponent<CharacterController>();
		// The trigger box is 3×2×3, large enough that the car placed 1.3 units behind the walker
		// overlaps it.
		Scenes.Box(walker, new Vector3(3, 2, 3), true);
		walker.AddComponent<AIAnimation>();
		AIPassiveC ai = walker.AddComponent<AIPassiveC>();
		ai.ragdoll = walker.AddComponent<RagdollInstantiator>();
		ai.ragdoll.deadReplacement = ragdoll;
		GameObject stepper = Scenes.Obj("Stepper", null, 0, 0, -20);
		stepper.AddComponent<AIPassiveNoC>();
		// The lone waypoint has no connections, and all three idlers stand on it, so none of them
		// has anywhere to walk and each should stay in the idle animation.
		Scenes.Obj("Lone", null, 100, 0, 0).AddComponent<AutoWayPoint>();
		GameObject[] idlers = { Scenes.Animated("IdlerC"), Scenes.Animated("IdlerNoC"), Scenes.Animated("IdlerAggressive") };
		foreach (GameObject idler in idlers)
		{
			idler.transform.position = new Vector3(100, 0, 0);
			idler.AddComponent<AIAnimation>();
		}
		idlers[0].AddComponent<CharacterController>();
		idlers[0].AddComponent<AIPassiveC>();
		idlers[1].AddComponent<AIPassiveNoC>();
		idlers[2].AddComponent<CharacterController>();
		// The aggressive idler targets its own transform, so it never has to chase anything.
		idlers[2].AddComponent<AIAggressive>().target = idlers[2].transform;
		Host.Run(6, 1 / 30f);
		// After six seconds at 30 fps the walker should have gone most of the way from A (x=0) to
		// B (x=10). Two seconds later it should be heading back below x=4 and running.
		Assert.True(walker.transform.position.x > 7);
		Assert.Equal(-2, stepper.transform.position.z, 1);
		Assert.All(idlers, idler => Assert.True(idler.animation.IsPlaying("idle")));
		Host.Run(2, 1 / 30f);
		Assert.True(walker.transform.position.x < 4);
		Assert.True(walker.animation.IsPlaying("run"));

		Vector3 at = walker.transform.position;
		// The car is spawned 1.3 units behind the walker in z at speed 30, and the ragdoll's spine
		// velocity is expected to match that: 30 in z.
		PlayerCarControllerC car = Car(at.x, at.z - 1.3f, 30);
		Host.Frame(1 / 30f);
		// A zero Move makes the CharacterController report the overlap, which knocks the walker
		// down. The walker is deactivated and replaced by the ragdoll clone at the walker's spine
		// position.
		car.GetComponent<CharacterController>().Move(Vector3.zero);
		Assert.False(walker.activeSelf);
		Transform spine = GameObject.Find("Ragdoll(Clone)").transform.Find("Spine");
		Assert.Equal(walker.transform.Find("Spine").position, spine.position);
		Assert.Equal(30, spine.rigidbody.velocity.z, 3);
		Assert.True(spine.rigidbody.useGravity);
		// Reactivating the walker and running half a second shows it resumes moving after being
		// knocked down.
		walker.SetActive(true);
		at = walker.transform.position;
		Host.Run(0.5f, 1 / 30f);
		Assert.NotEqual(at, walker.transform.position);
	}

	[Fact]
	public void TurretFiresAtCarAndGunKillsIt()
	{
		Camera camera = Scenes.Obj<Camera>("Main Camera");
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 30, 20);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		EditedObjectPool trails = Scenes.Pool("RPistolTrailPool", null, Scenes.Asset("Trail", Scenes.Obj("Trail")), 4);
		BonusPopup popup = Scenes.Asset("Popup", Scenes.Obj("Popup")).AddComponent<BonusPopup>();
		popup.guiStyle = new GUIStyle();
		popup.guiTextureDependents = new GUITexture[0];
		GameObject turretObject = Scenes.Obj("Turret", null, 0, 0, 20);
		turretObject.AddComponent<AudioSource>();
		// The 10×2×10 turret trigger covers the car parked at z=16, four units from the turret at
		// z=20.
		Scenes.Box(turretObject, new Vector3(10, 2, 10), true);
		AISimpleTurret turret = turretObject.AddComponent<AISimpleTurret>();
		turret.BonusPopupPrefab = popup.gameObject;
		turret.bulletTransform = Scenes.Obj("Muzzle", turretObject.transform, 0, 1, 0).transform;
		turret.ragdoll = turretObject.AddComponent<RagdollInstantiator>();
		GameObject hitbox = Scenes.Obj("Hitbox", null, 0, 2, 20);
		Scenes.Box(hitbox, new Vector3(1, 2, 1), false);
		hitbox.AddComponent<HostileCollisionScript>().hostileNPC = turret;
		GameObject reticle = Scenes.Animated("Reticle");
		reticle.animation["Pulse"].length = 1;
		reticle.AddComponent<Renderer>().enabled = false;
		reticle.AddComponent<ReticleScript>().waitTime = 0.5f;
		// The car sits still at (0, 0, 16), and each of the 30 frames pokes its controller so that
		// the turret sees it in range.
		PlayerCarControllerC car = Car(0, 16, 0);
		for (int i = 0; i < 30; i++)
		{
			car.GetComponent<CharacterController>().Move(Vector3.zero);
			Host.Frame(1 / 30f);
		}
		// The turret has to face +z toward the car, have damaged it, and shown the reticle
		// pulsing.
		Assert.True(turretObject.transform.forward.z > 0.99f);
		Assert.True(car.health < 100);
		Assert.True(reticle.GetComponent<Renderer>().enabled && reticle.animation.IsPlaying("Pulse"));
		GameObject trail = trails.instances.Find(g => g.activeSelf);
		// The trail is centred between the muzzle (0,1,20) and the car (0,0,16), at (0, 0.5, 18).
		// Its y scale is half the distance between them: √(1² + 4²)/2 = √17/2.
		Assert.Equal(new Vector3(0, 0.5f, 18), trail.transform.position);
		Assert.Equal(Mathf.Sqrt(17) / 2, trail.transform.localScale.y, 3);

		GameObject stroller = Scenes.Animated("Stroller");
		stroller.transform.position = new Vector3(3, 0, 22);
		stroller.layer = 10;
		stroller.AddComponent<CharacterController>();
		stroller.AddComponent<AIPassiveNoWaypoint>().ragdoll = stroller.AddComponent<RagdollInstantiator>();
		// The stroller (layer 10) and the loose body (layer 12) sit near the turret so that the
		// exploding bullet's blast catches both.
		GameObject body = Scenes.Obj("Body", null, -4, 0, 20);
		body.layer = 12;
		Scenes.Box(body, Vector3.one, false);
		body.AddComponent<Rigidbody>().freezeRotation = true;
		GameObject gunObject = Scenes.Obj("Gun", null, 0, 1, 16);
		PlayerGunHandler gun = gunObject.AddComponent<PlayerGunHandler>();
		gun.playerCamera = camera;
		gun.bulletTransform = gunObject.transform;
		gun.bulletTrailPool = trails;
		gun.gunshotAudio = gunObject.AddComponent<AudioSource>();
		gun.delegates = new GameObject[] { gunObject };
		// Mask -1 lets the gun's raycast hit every layer.
		gun.mask = -1;
		gun.explodingBullet = true;
		gunObject.SendMessage("TurnOnGun");
		// The click at (240,160) is expected to cast straight down from the overhead camera at
		// (0,30,20) onto the turret at z=20.
		Host.SetMouse(new Vector3(240, 160, 0), true);
		Host.Frame(1 / 30f);
		Assert.False(turretObject.activeSelf);
		// Killing the turret adds 500 to the global score and one kill, and spawns a popup reading
		// "+$500".
		Assert.Equal(500, GlobalScore.Score);
		Assert.Equal(1, GlobalScore.Kills);
		Assert.Equal("+$500", GameObject.Find("Popup(Clone)").GetComponent<BonusPopup>().text);
		Assert.False(stroller.activeSelf);
		// The blast moves the body to layer 1, unfreezes its rotation and throws it upward.
		Assert.Equal(1, body.layer);
		Assert.False(body.GetComponent<Rigidbody>().freezeRotation);
		Assert.True(body.GetComponent<Rigidbody>().velocity.y > 0);
	}

	[Fact]
	public void BillboardsShowBackupAdsScaledToTexture()
	{
		Camera camera = Scenes.Obj<Camera>("Main Camera");
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		BillboardManager manager = Scenes.Obj<BillboardManager>("BillboardManager");
		// The backup ad is 512×256, a 2:1 texture, so a board 4 wide is rescaled to 4×2 with depth
		// 0.1.
		Texture2D backup = new Texture2D(512, 256);
		manager.backupAds = new Texture2D[] { backup };
		GameObject board = Scenes.Obj("Billboard", null, 5, 0, 0);
		board.transform.localScale = new Vector3(4, 1, 1);
		board.AddComponent<Renderer>();
		board.AddComponent<BillboardController>();
		board.AddComponent<BillboardSimple>();
		// The backup ad has to be loaded before RandomAd can return it.
		FramesUntil(() => manager.LoadedAdCount() == 1);
		Assert.Same(backup, manager.RandomAd().texture);
		Host.Run(10, 1 / 30f);
		Assert.Same(backup, board.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(new Vector3(4, 2, 0.1f), board.transform.localScale);
		Assert.Equal(2.64f, board.transform.localPosition.y, 3);
		// The board should turn to face the camera at (0,0,-10): its forward is the unit vector
		// from the board to the camera.
		Assert.Equal((camera.transform.position - board.transform.position).normalized, board.transform.forward);
	}

	/// <summary>
	/// Builds a one-row texture with one pixel per colour, used as a tiny gradient or sky texture.
	/// </summary>
	static Texture2D Pixels(params Color[] colors)
	{
		Texture2D texture = new Texture2D(colors.Length, 1);
		for (int i = 0; i < colors.Length; i++)
			texture.SetPixel(i, 0, colors[i]);
		return texture;
	}

	[Fact]
	public void SkyBlendsByTimeOfDayAndDemoPanelHidesIt()
	{
		GameObject sky = Scenes.Obj("Sky");
		sky.AddComponent<SkyDemoGUI>();
		MobileSkySystem system = sky.AddComponent<MobileSkySystem>();
		system.clearSkyMesh = Scenes.Obj<Renderer>("ClearSky", sky.transform).transform;
		system.cloudsMesh = Scenes.Obj<Renderer>("Clouds", sky.transform).transform;
		system.sunDirectLight = Scenes.Obj<Light>("Sun", sky.transform).transform;
		system.moonDirectLight = Scenes.Obj<Light>("Moon", sky.transform).transform;
		system.sunBillboard = Scenes.Obj("SunBillboard").transform;
		system.moonBillboard = Scenes.Obj("MoonBillboard").transform;
		system.morningSky = Pixels(new Color(1, 0, 0));
		system.afternoonSky = Pixels(new Color(0, 1, 0));
		system.eveningSky = Pixels(new Color(0, 0, 1));
		system.nightSky = Pixels(new Color(0, 0, 0));
		system.sunColorGradient = Pixels(Color.clear, new Color(1, 1, 0));
		system.clouds = new Texture2D[] { Pixels(Color.white) };
		system.useSkyForEffects = true;
		// At time 0.6 of a 86400-second day the clock reads 0.6 × 86400 = 51840 s = 14:24:00. The
		// sky is expected to blend afternoon into evening by 0.4.
		system.time = 0.6f;
		system.dayInterval = 86400;
		Host.Frame(1 / 30f);
		Material skyMaterial = system.clearSkyMesh.renderer.material;
		Assert.Equal(0.4f, skyMaterial.GetFloat("_Blend"), 3);
		Assert.Same(system.afternoonSky, skyMaterial.GetTexture("_MainTex"));
		Assert.Same(system.eveningSky, skyMaterial.GetTexture("_Texture2"));
		// Fog is the same 0.4 blend of afternoon green (0,1,0) and evening blue (0,0,1): g = 1 −
		// 0.4 = 0.6, b = 0.4.
		Assert.Equal(0.6f, RenderSettings.fogColor.g, 3);
		Assert.Equal(0.4f, RenderSettings.fogColor.b, 3);
		Assert.Equal(RenderSettings.fogColor, RenderSettings.ambientLight);
		Assert.True(system.sunDirectLight.light.enabled);
		Assert.False(system.moonDirectLight.light.enabled);
		// At 0.6 no cloud texture is set yet; at time 1 the first cloud texture appears.
		Assert.Null(system.cloudsMesh.renderer.material.GetTexture("_MainTex"));
		Assert.Contains("Game Time: 14:24:00", Host.GuiTexts);

		system.time = 1;
		Host.Frame(1 / 30f);
		Assert.Same(system.clouds[0], system.cloudsMesh.renderer.material.GetTexture("_MainTex"));
		// Time 1 wraps to midnight, 00:00:00.
		Assert.Contains("Game Time: 00:00:00", Host.GuiTexts);

		// Disabling the sky hides the sky meshes and billboards but leaves the sun light object
		// active; enabling it brings them back.
		Host.ClickGui("Disable Sky");
		Host.Frame(1 / 30f);
		Assert.False(system.clearSkyMesh.gameObject.activeSelf || system.cloudsMesh.gameObject.activeSelf || system.sunBillboard.gameObject.activeSelf);
		Assert.True(system.sunDirectLight.gameObject.activeSelf);
		Host.ClickGui("Enable Sky");
		Host.Frame(1 / 30f);
		Assert.True(system.clearSkyMesh.gameObject.activeSelf && system.moonBillboard.gameObject.activeSelf);
	}

	[Fact]
	public void MusicPlaysPlaylistInTurnOnRealTime()
	{
		GameObject music = Scenes.Animated("Music");
		MusicPlayer player = music.AddComponent<MusicPlayer>();
		player.player = music.AddComponent<AudioSource>();
		player.nowPlayingRoot = Scenes.Animated("NowPlaying");
		player.nowPlayingText = Scenes.Obj<TextMesh>("Title", player.nowPlayingRoot.transform);
		player.playOnAwake = true;
		player.playlist = new List<MusicInfo> {
			new MusicInfo { title = "One", clip = Scenes.Clip("One", 30), clipLength = 30, startTime = 2 },
			new MusicInfo { title = "Two", clip = Scenes.Clip("Two", 25), clipLength = 25 } };
		// A near-zero timeScale shows that the player counts real time, not scaled game time.
		Time.timeScale = 0.00001f;
		Host.Frame(1);
		Assert.Same(player.playlist[0].clip, player.player.clip);
		// Playback begins at the first track's startTime, 2 seconds in.
		Assert.Equal(2, player.player.time);
		Assert.True(player.player.isPlaying);
		Assert.False(music.animation.IsPlaying("MusicFadeIn"));
		// The "One" title shows only after about 9 to 13 seconds of real time, not straight away.
		Host.Run(8, 1);
		Assert.NotEqual("One", player.nowPlayingText.text);
		Host.Run(4, 1);
		Assert.Equal("One", player.nowPlayingText.text);
		Time.timeScale = 1;
		// Track one has 30 − 2 = 28 seconds to play, so after 34 real seconds in total the player
		// should have moved to track two and started the fade-in.
		Host.Run(21, 1);
		Assert.Same(player.playlist[1].clip, player.player.clip);
		Assert.Equal("Two", player.nowPlayingText.text);
		Assert.True(music.animation.IsPlaying("MusicFadeIn"));
		// Track two lasts 25 seconds, so 28 seconds later the playlist has wrapped back to track
		// one.
		Host.Run(28, 1);
		Assert.Same(player.playlist[0].clip, player.player.clip);
		Assert.Equal("One", player.nowPlayingText.text);
	}

	[Fact]
	public void OlderGameScreensShowScoresAndTakeClicks()
	{
		Host.AddLevel("Intro", () => { });
		Host.AddLevel("Menu", () => { });
		Camera camera = Scenes.Obj<Camera>("GUICamera");
		camera.gameObject.AddComponent<Animation>();
		GameOverGUI_Drank gui = camera.gameObject.AddComponent<GameOverGUI_Drank>();
		// Eleven child parts stand in for the GUI pieces; only the first nine get renderers.
		GameObject[] parts = new GameObject[11];
		for (int i = 0; i < parts.Length; i++)
			parts[i] = Scenes.Obj("Part" + i, camera.transform);
		for (int i = 0; i < 9; i++)
			parts[i].AddComponent<Renderer>();
		gui.pausedTexture = parts[0];
		gui.gameOverTexture = parts[1];
		gui.playAgainButton = parts[2];
		gui.continueButton = parts[3];
		gui.mainMenuButton = parts[4];
		gui.achievementButton = parts[5];
		gui.postButton = parts[6];
		gui.blankbuttonButton = parts[7];
		gui.highScoreBadge = parts[8];
		gui.finalScoreObjects = parts[9];
		gui.buyAlbumObjects = parts[10];
		gui.finalDistanceText = Scenes.Obj<TextMesh>("Distance", camera.transform);
		gui.gameController = Scenes.Obj("GameController");
		// The GUI raycast mask is layer 5 only, and only the achievements button (parts[5]) is
		// placed on that layer with a collider.
		gui.guiLayer = 1 << 5;
		parts[5].layer = 5;
		parts[5].transform.position = new Vector3(0, 0, 10);
		Scenes.Box(parts[5], new Vector3(2, 2, 1), false);
		parts[5].AddComponent<Button3D>().clickDelegate = gui.gameObject;
		parts[5].GetComponent<Button3D>().functionToCall = "Achievements_Pressed";

		MenuButtonHandler menu = Scenes.Obj<MenuButtonHandler>("Menu");
		menu.playButton = Scenes.Obj("Play", null, 5, 0, 10);
		menu.highScoreButton = Scenes.Obj("HighScore");
		menu.loadingText = Scenes.Obj("Loading");
		menu.loadingText.SetActive(false);
		Scenes.Box(menu.playButton, new Vector3(2, 2, 1), false);
		Button3D play = menu.playButton.AddComponent<Button3D>();
		play.sourceCamera = camera;
		play.clickDelegate = menu.gameObject;
		play.functionToCall = "PlayClicked";

		GUITextureButton album = Scenes.Obj<GUITexture>("Album").gameObject.AddComponent<GUITextureButton>();
		album.guiTexture.pixelInset = new Rect(0, 0, 100, 50);
		album.clickDelegate = Scenes.Obj<BuyAlbumHandler>("AlbumHandler").gameObject;
		album.functionToCall = "BuyAlbumClicked";

		LoadingScript loading = Scenes.Obj<LoadingScript>("Loading");
		loading.screenTint = new Material();
		loading.screenTintObject = Scenes.Obj("Tint");
		loading.introAnimation = Scenes.Animated("Intro").animation;
		loading.introAnimation["Intro"].length = 2;
		Host.Frame(1 / 30f);
		// The loading tint starts fully opaque.
		Assert.Equal(1, loading.screenTint.color.a);

		GlobalScore.Score = 1234;
		PlayerPrefs.SetInt("PlayerHighScore", 1000);
		// The score of 1234 beats the stored best of 1000. ShowGameOver writes it to prefs,
		// reports it, and shows the high-score badge without the continue button.
		gui.SendMessage("ShowGameOver", 42f);
		Assert.Equal("42", gui.finalDistanceText.text);
		Assert.Equal(1234, PlayerPrefs.GetInt("PlayerHighScore"));
		Assert.Equal(1234, AchievementManager.lastReportedScore);
		Assert.True(gui.highScoreBadge.activeSelf && gui.gameOverTexture.activeSelf && !gui.continueButton.activeSelf);
		Assert.True(gui.animation.IsPlaying("GameOverGUIShow"));

		// A press at (240,160) is expected to hit the achievements button at (0,0,10) and
		// authenticate Game Center.
		Host.SetMouse(new Vector3(240, 160, 0), true);
		Host.Frame(1 / 30f);
		Assert.True(GameCenterBinding.authenticated);
		// The album button covers pixels 0–100 × 0–50. Pressing inside it opens nothing; the link
		// opens only when the mouse is released.
		Host.SetMouse(new Vector3(10, 10, 0), true);
		Host.Frame(1 / 30f);
		Assert.Empty(Host.OpenedUrls);
		Host.SetMouse(new Vector3(10, 10, 0), false);
		Host.Frame(1 / 30f);
		Assert.StartsWith("http://click.linksynergy.com/", Host.OpenedUrls[0]);

		// After 3.2 seconds the loading script has destroyed its tint object, disabled itself and
		// started the intro animation.
		Host.Run(3.2f, 1 / 30f);
		Assert.True(loading.screenTintObject == null && !loading.enabled && loading.introAnimation.isPlaying);

		gui.SendMessage("ShowPaused");
		Assert.True(gui.pausedTexture.activeSelf && gui.continueButton.activeSelf && !gui.finalScoreObjects.activeSelf);
		// Pausing drops timeScale to nearly zero; Continue_Pressed restores it to 1.
		Assert.True(Time.timeScale < 0.001f);
		gui.Continue_Pressed();
		Assert.Equal(1, Time.timeScale);
		Assert.False(gui.buyAlbumObjects.activeSelf);

		// (379,160) is expected to hit the play button at x=5. It hides the menu buttons and shows
		// the loading text, and the Menu level loads on the following frame.
		Host.SetMouse(new Vector3(379, 160, 0), true);
		Host.Frame(1 / 30f);
		Assert.False(menu.playButton.activeSelf || menu.highScoreButton.activeSelf);
		Assert.True(menu.loadingText.activeSelf);
		Host.Frame(1 / 30f);
		Assert.Equal("Menu", Host.LoadedLevelName);
	}

	[Fact]
	public void PauseScreenMainMenuLoadsAtFullSpeed()
	{
		Host.AddLevel("Intro", () => { });
		GameOverGUI_Drank gui = Scenes.Obj<Camera>("GUICamera").gameObject.AddComponent<GameOverGUI_Drank>();
		gui.gameObject.AddComponent<Animation>();
		// Every GUI part field shares one renderer object, since this test checks only the level
		// load and the timeScale.
		gui.pausedTexture = gui.gameOverTexture = gui.playAgainButton = gui.postButton = gui.continueButton = gui.finalScoreObjects = gui.buyAlbumObjects = Scenes.Obj<Renderer>("Part").gameObject;
		gui.SendMessage("ShowPaused");
		// Leaving from the pause screen has to put timeScale back to 1 as well as load Intro.
		gui.MainMenu_Pressed();
		Host.Frame(1 / 30f);
		Assert.Equal("Intro", Host.LoadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SmallEffectsDoWhatTheirCommentsSay()
	{
		Host.SetScreen(1024, 768);
		Camera camera = Scenes.Obj<Camera>("Main Camera", Scenes.Obj("Rig").transform);
		camera.gameObject.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 2, 0);
		CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
		camera.gameObject.AddComponent<GUICameraResize>();
		GameObject dropper = Scenes.Obj("Dropper");
		dropper.AddComponent<Renderer>();
		dropper.AddComponent<ConstantMotion>().motionPerSecond = new Vector3(0, 0, 10);
		TextureDropInScale drop = dropper.AddComponent<TextureDropInScale>();
		drop.endZPos = 10;
		drop.endScaleMultiplier = 2;
		drop.initialScale = Vector3.one;
		dropper.AddComponent<ConstantSpin>().Spin = new Vector3(0, 90, 0);
		RestoreRotation restore = dropper.AddComponent<RestoreRotation>();
		GameObject ground = Scenes.Obj("Ground", null, 0, -5, 0);
		Scenes.Box(ground, new Vector3(10, 1, 10), false);
		ground.AddComponent<Renderer>().lightmapIndex = 0;
		// A two-pixel black-to-white lightmap is given to the ground, which the lit object samples
		// from. It is cleared at the end of the test because LightmapSettings is global.
		LightmapSettings.lightmaps = new LightmapData[] { new LightmapData { lightmapFar = Pixels(new Color(0, 0, 0), new Color(1, 1, 1)) } };
		GameObject lit = Scenes.Obj("Lit");
		lit.AddComponent<Renderer>();
		lit.AddComponent<DynamicLightmap>();
		SwitchCamera switcher = Scenes.Obj<SwitchCamera>("Switcher");
		switcher.cameras = new GameObject[] { Scenes.Obj("Cam0"), Scenes.Obj("Cam1"), Scenes.Obj("Cam2") };
		GameObject always = Scenes.Obj("Always");
		// A chance of 1 always deactivates and a chance of 0 never does.
		always.AddComponent<DeactivateWithChance>().chanceToDeactivate = 1;
		GameObject never = Scenes.Obj("Never");
		never.AddComponent<DeactivateWithChance>().chanceToDeactivate = 0;
		PlayerCarControllerC car = Car(0, 0, 0);
		car.lightningBolt = Scenes.Obj("Bolt");
		car.lightningBolt.SetActive(false);
		car.thunderAudio = car.gameObject.AddComponent<AudioSource>();
		car.thunderAudio.clip = Scenes.Clip("Thunder", 2);
		car.isInOncomingLane = true;
		Scenes.Obj<TemporaryGUIScript>("LaneLabel").playerCar = car;
		DODGameController game = Scenes.Obj<DODGameController>("Game");
		game.enabled = false;
		game.playerTransform = car.transform;
		// The far and near objects straddle 400 units from the car at the origin; only the one
		// beyond that is expected to deactivate.
		GameObject far = Scenes.Obj("Far", null, 0, 0, 401);
		far.AddComponent<DeactivateWhenFarAway>();
		Scenes.Obj("Near", null, 0, 0, 399).AddComponent<DeactivateWhenFarAway>();
		BonusPopup popup = Scenes.Obj<BonusPopup>("Popup");
		popup.text = "+10";
		popup.guiStyle = new GUIStyle();
		GUITexture coin = Scenes.Obj<GUITexture>("Coin");
		popup.guiTextureDependents = new GUITexture[] { coin };
		BonusPopupController flier = Scenes.Obj<BonusPopupController>("Flier");
		flier.guiCamera = camera;
		flier.targetObject = Scenes.Obj("Target", null, 3, 6, 5);
		flier.resetZ = true;
		flier.textObject = Scenes.Text("Text", flier.transform);
		flier.textObject.gameObject.AddComponent<Animation>()["Pop"].length = 1;
		AlignToSpriteText align = Scenes.Obj<AlignToSpriteText>("Icon");
		align.targetText = Scenes.Text("Label", null);
		align.targetText.Text = "+5 gold";
		align.alignHorizontal = AlignToSpriteText.AlignHorizontalEnum.Right;
		align.alignVertical = AlignToSpriteText.AlignVerticalEnum.Center;
		LoadScene load = Scenes.Animated("Loading").AddComponent<LoadScene>();
		load.progressBar = Scenes.Obj<UIProgressBar>("Bar", load.transform);
		load.animation["Done"].length = 1;
		// This message is logged before the QDebugGUI exists; with maxLines 2 it does not appear
		// in the later output.
		QDebug.Log("lost");
		QDebugGUI debug = Scenes.Obj<QDebugGUI>("QDebug");
		debug.maxLines = 2;

		Host.Frame(1 / 30f);
		flier.PositionOnGUI();
		shake.Shake(1, 0.3f);
		car.LightningStrike();
		// NextCamera after camera 2 wraps round to camera 0.
		switcher.SetActiveCamera(2);
		switcher.NextCamera();
		QDebug.Log("a");
		QDebug.Log("x", 1);
		QDebug.Log("c", 7);
		QDebug.Log("d");
		QDebug.Log("b", 1);
		QDebug.Log("e", 1);
		Assert.Equal(56, camera.orthographicSize, 3);
		Assert.True(switcher.cameras[0].activeSelf && !switcher.cameras[2].activeSelf);
		Assert.False(always.activeSelf);
		Assert.True(never.activeSelf);
		Assert.Equal(0.5f, lit.renderer.material.color.r, 3);
		Assert.True(new Vector3(3, -16, 0) == flier.transform.localPosition - flier.riseSpeed / 30);
		Assert.NotEqual(new Vector3(0, 2, 0), camera.transform.localPosition);
		Host.Frame(1 / 30f);
		// Only these QDebug lines are drawn, in this order, and "a" and "x" no longer appear.
		Assert.Equal(new string[] { "QDebug", "c", "d", "b", "e" }, Host.GuiTexts.Where(t => t.Length == 1 || t == "QDebug" || t == "lost"));
		Assert.Contains("IN ONCOMING LANE!", Host.GuiTexts);
		Assert.Equal(2, Host.GuiTexts.Count(t => t == "+10"));
		Assert.InRange(GUI.color.a, 0.01f, 0.1f);
		Assert.Equal(coin.color.a, GUI.color.a);
		Assert.True(new Vector3(3.5f, -0.5f, 0) == align.transform.localPosition);

		// Together with the two earlier 1/30 frames this makes 0.5 s in total. At 10 units/s the
		// dropper reaches z=5, halfway to endZPos 10. Its scale is 1 + 0.5 × (2 − 1) = 1.5, its
		// alpha 0.5, and the spin 90°/s × 0.5 = 45°.
		Host.Run(0.5f - 1 / 15f, 1 / 30f);
		Assert.Equal(5, dropper.transform.position.z, 3);
		Assert.Equal(1.5f, dropper.transform.localScale.x, 3);
		Assert.Equal(0.5f, dropper.renderer.material.color.a, 3);
		Assert.Equal(45, dropper.transform.eulerAngles.y, 2);
		restore.Restore();
		Assert.Equal(Quaternion.identity, dropper.transform.rotation);
		// By now the half-second camera shake has ended and the camera is back at its rest
		// position.
		Assert.Equal(new Vector3(0, 2, 0), camera.transform.localPosition);
		Assert.Equal(-26, flier.transform.localPosition.y, 3);
		Assert.False(car.lightningBolt.activeSelf);
		Host.Run(1.1f, 1 / 30f);
		// The lightning bolt appears about 1.6 s after the strike, with thunder, and goes out by
		// 2.1 s.
		Assert.True(car.lightningBolt.activeSelf && car.thunderAudio.isPlaying);
		Assert.Equal(1, load.progressBar.Value);
		Assert.True(load.animation.isPlaying);
		Host.Run(0.5f, 1 / 30f);
		Assert.False(car.lightningBolt.activeSelf || flier.gameObject.activeSelf);
		// The popup has destroyed itself, and its dependent coin texture is deactivated.
		Assert.True(popup == null);
		Assert.False(coin.gameObject.activeSelf);
		Host.Run(1, 1 / 30f);
		Assert.False(far.activeSelf);
		Assert.True(GameObject.Find("Near").activeSelf);
		LightmapSettings.lightmaps = new LightmapData[0];
	}
}
