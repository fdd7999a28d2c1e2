/*
 * Runs one driving session. LoadGame loads the mission's resources behind a loading screen in nine
 * counted steps. BeginGame then applies powerups, attaches the chosen car, seeds traffic and
 * starts coroutines for enemy spawning, difficulty growth and gas stations. The gameOver flag
 * starts true, is cleared by BeginGame and set again by GameOver; it gates application-pause
 * handling and the gas station loop. EscapeShouldGoBackNotPause follows the same phases, so Escape
 * leaves the scene outside a run and pauses during one.
 */
using System;
using System.Collections;
using UnityEngine;

public class DODGameController : MonoBehaviour
{
		public PlayerCarControllerC playerScript;
		public Transform playerTransform;
		public GameObject adwhirlPrefab;
		public GameObject androidAdmobPrefab;
		public float enemyCarSpawnTime;
		public float enemyCarSpawnDistance;
		public DODSpawnType enemyCarSpawnType;
		public float difficultyIncreaseTime;
		public float enemyCarSpawnReduction;
		public GameObject gasStationObject;
		public float gasStationSpawnTime;
		public GameObject lightningFlash;
		public MissionSetup missionSetup;
		public Transform enemyCarSpawnCursor;
		/// <summary>
		/// Z the spawn cursor must pass before the distance spawner places its next car; it starts
		/// at 0.
		/// </summary>
		private float nextSpawnDistance;
		public GameObject loadingScreen;
		public GameObject gameGUIRoot;
		public GameObject medalBar;
		public GameObject healthBar;
		public Camera guiCamera;
		public GameOverController gameOverController;
		public InterstitialController interstialController;
		public GameObject tiltToSteer;
		public GameObject macControls;
		public GameObject smashCars;
		public Popup1ButtonController pausePopup;
		public AudioSource gameMusic;
		public int bonusGold;
		public int goldPickedUp;
		public string audioLibraryPath;
		private bool gameOver;
		private bool spawningEnemies;
		private bool showedSmashCars;
		public bool EscapeShouldGoBackNotPause;
		private float pauseOldTimescale;
		public ChunkMover roadChunkMover;

		public DODGameController()
		{
				this.enemyCarSpawnTime = 3f;
				this.enemyCarSpawnDistance = 40f;
				this.difficultyIncreaseTime = 3f;
				this.enemyCarSpawnReduction = 0.05f;
				this.gasStationSpawnTime = 10f;
				this.EscapeShouldGoBackNotPause = true;
				this.audioLibraryPath = "Others/-QF_GlobalSound2";
				// Starting as over keeps OnApplicationPause from pausing while the scene is still
				// loading; BeginGame clears it.
				this.gameOver = true;
				return;
		}

		public void BackToMenu()
		{
				Debug.Log("BackToMenu: Destroy banner on android");
				AdMobAndroid.destroyBanner();
				// -2 is SleepTimeout.SystemSetting, which hands screen dimming back to the device
				// settings.
				Screen.sleepTimeout = -2;
				Application.LoadLevelAsync("DOD3_MainMenu");
				return;
		}

		public void BeginGame()
		{
				this.bonusGold = 200;
				this.EscapeShouldGoBackNotPause = false;
				TrackAnywhere.RegisterEvent(1004, DriveOrDie.mission.id);
				for (int i = 0; i < DriveOrDie.powerups.Count; i++)
				{
						this.EnactPowerup(DriveOrDie.powerups[i]);
				}
				this.setupPlayerCar();
				// Read after setupPlayerCar, so the spacing between distance-spawned cars starts
				// equal to the car's max speed, and DifficultyIncreaser then shrinks it.
				this.enemyCarSpawnDistance = this.playerScript.maxSpeed;
				this.playerScript.StartDriving();
				this.gameMusic.Play();
				this.macControls.SetActive(false);
				this.tiltToSteer.animation.Play();
				// The dismiss clip plays backwards from 2 s past its end, so the game GUI comes
				// back in after about 2 s; GameOver plays the same clip forwards from 0.
				AnimationState dismissState = this.gameGUIRoot.animation["DismissGameGUI"];
				dismissState.speed = -1f;
				dismissState.time = dismissState.length + 2f;
				this.gameGUIRoot.animation.Play("DismissGameGUI");
				if (DriveOrDie.trafficController != null)
				{
						int initialCarCount = 6;
						// Spreads six cars from z 50 toward the cursor: with the cursor at 350 the
						// spacing is 50 and cars go at 50, 100 … 300, one step short of the
						// cursor.
						float carSpacing = (this.enemyCarSpawnCursor.position.z - 50f) / initialCarCount;
						for (int i = 0; i < initialCarCount; i++)
						{
								DriveOrDie.trafficController.SpawnCarAtZ(50f + carSpacing * i);
						}
						if (this.enemyCarSpawnType == DODSpawnType.spawnByTime)
						{
								base.StartCoroutine(this.EnemyCarSpawnByTimeThread());
						}
						else if (this.enemyCarSpawnType == DODSpawnType.spawnByDistance)
						{
								base.StartCoroutine(this.EnemyCarSpawnByDistanceThread());
						}
				}
				// Must be cleared before GasStationSpawnThread starts, because that loop exits at
				// once while gameOver is true. The spawner coroutines above have already set
				// spawningEnemies, since StartCoroutine runs each one up to its first yield.
				this.gameOver = false;
				base.StartCoroutine(this.DifficultyIncreaser());
				if (!DriveOrDie.mission.noGasStations)
				{
						// Sets the station's x and y from LaneEdge; the spawn loop later changes
						// only z.
						this.gasStationObject.transform.position = GameObject.Find("LaneEdge").transform.position;
						base.StartCoroutine(this.GasStationSpawnThread());
				}
		}

		public void EnactPowerup(PowerupType powerup)
		{
				Debug.Log("powerup: " + powerup);
				switch (powerup)
				{
						case PowerupType.StartWithBoosts:
								this.playerScript.PowerUp_StartWithBoosts = true;
								break;
						case PowerupType.HalfDamage:
								this.playerScript.PowerUp_HalfDamage = true;
								break;
						case PowerupType.DoubleGasTank:
								this.playerScript.PowerUp_DoubleGasTank = true;
								break;
						case PowerupType.CrazyPhysics:
								this.playerScript.PowerUp_CrazyPhysicsOn = true;
								break;
						case PowerupType.Invincibility:
								this.playerScript.PowerUp_Invincible = true;
								break;
						case PowerupType.DoubleBonusGold:
								this.playerScript.PowerUp_DoubleBonusGold = true;
								break;
				}
		}

		public void GameOver()
		{
				if (DriveOrDie.CheckAdsEnabled())
				{
						// A roll below 0.7 (about 70% of game overs with ads on) flags the AdWhirl
						// path; otherwise the interstitial is refreshed.
						float roll = UnityEngine.Random.Range(0f, 1f);
						if (roll < 0.7f)
						{
								DriveOrDie.showingAdWhirl = true;
						}
						else
						{
								DriveOrDie.showingAdWhirl = false;
								this.interstialController.RefreshAd();
						}
				}
				this.EscapeShouldGoBackNotPause = true;
				this.gameOver = true;
				this.gameGUIRoot.animation["DismissGameGUI"].speed = 1f;
				this.gameGUIRoot.animation["DismissGameGUI"].time = 0f;
				this.gameGUIRoot.animation.Play("DismissGameGUI");
				this.gameOverController.OpenGameOver();
				return;
		}

		public float GetPlayerScore()
		{
				if (DriveOrDie.mission != null)
				{
						if (DriveOrDie.mission.scoreType == MissionDefinition.MissionScoreType.Distance)
						{
								// Distance score is z divided by 1609.344, so z = 3218.688 scores
								// 2.0. Integer scores come back as floats, and no mission or
								// another score type gives 0.
								return (this.playerTransform.position.z / 1609.344f);
						}
						if (DriveOrDie.mission.scoreType == MissionDefinition.MissionScoreType.Kills)
						{
								return this.playerScript.CarsDestroyed;
						}
						if (DriveOrDie.mission.scoreType == MissionDefinition.MissionScoreType.GoldPickedUp)
						{
								return this.goldPickedUp;
						}
						if (DriveOrDie.mission.scoreType == MissionDefinition.MissionScoreType.BonusGold)
						{
								return this.bonusGold;
						}
				}
				return 0f;
		}

		private void Start()
		{
				// A crash leaves time slowed to 0.2; play again must not start the new run slowed.
				Time.timeScale = 1f;
				base.StartCoroutine(this.LoadGame());
				return;
		}

		private void OnApplicationPause(bool pause)
		{
				// gameOver is true before BeginGame and after GameOver, so going to the background
				// pauses only a run in progress.
				if (pause && !this.gameOver)
				{
						this.PauseGame();
				}
		}

		public void PauseGame()
		{
				Screen.sleepTimeout = -2;
				// Only opens the popup and saves the scale when not already paused, so a second
				// pause neither opens the popup twice nor overwrites the real value with 0.01.
				if (Time.timeScale > 0.01f)
				{
						this.pausePopup.Open();
						this.pauseOldTimescale = Time.timeScale;
						Time.timeScale = 0.01f;
				}
		}

		public void PlayAgain()
		{
				AdMobAndroid.destroyBanner();
				// With ads off the game scene reloads here; with ads on only the interstitial is
				// shown, while PlayAgainForce reloads with no check.
				if (!DriveOrDie.CheckAdsEnabled())
				{
						Application.LoadLevelAsync("DOD3_Game");
				}
				else
				{
						this.interstialController.Show();
				}
		}

		public void PlayAgainForce()
		{
				Application.LoadLevelAsync("DOD3_Game");
				return;
		}

		/// <summary>
		/// On each tick while a spawner runs, the spawn time and the spacing drop by
		/// enemyCarSpawnReduction until they reach 0.4 s and 15, and maxSpeed always rises by 4.
		/// The first tick runs at once. With the defaults the spawn time goes 3, 2.95, 2.9 …,
		/// taking 52 ticks (about 156 s of game time) to reach 0.4.
		/// </summary>
		private IEnumerator DifficultyIncreaser()
		{
				while (true)
				{
						if (this.spawningEnemies)
						{
								if (this.enemyCarSpawnTime > 0.4f)
								{
										this.enemyCarSpawnTime -= this.enemyCarSpawnReduction;
								}
								if (this.enemyCarSpawnDistance > 15f)
								{
										this.enemyCarSpawnDistance -= this.enemyCarSpawnReduction;
								}
						}
						this.playerScript.maxSpeed += 4f;
						yield return new WaitForSeconds(this.difficultyIncreaseTime);
				}
		}

		private IEnumerator EnemyCarSpawnByDistanceThread()
		{
				this.spawningEnemies = true;
				while (this.spawningEnemies)
				{
						// Places at most one car per 0.2 s check. Because nextSpawnDistance starts
						// at 0, a car spawns on every check while it trails the cursor, and it
						// catches up by one spacing step each time.
						if (this.enemyCarSpawnCursor.position.z > this.nextSpawnDistance)
						{
								DriveOrDie.trafficController.SpawnCarAtZ(this.enemyCarSpawnCursor.position.z);
								this.nextSpawnDistance += this.enemyCarSpawnDistance;
						}
						yield return new WaitForSeconds(0.2f);
				}
		}

		private IEnumerator EnemyCarSpawnByTimeThread()
		{
				this.spawningEnemies = true;
				while (this.spawningEnemies)
				{
						// Spawns first and then waits the current enemyCarSpawnTime, so each
						// reduction takes effect from the next wait.
						DriveOrDie.trafficController.SpawnCarAtZ(this.enemyCarSpawnCursor.position.z);
						yield return new WaitForSeconds(this.enemyCarSpawnTime);
				}
		}

		private IEnumerator GasStationSpawnThread()
		{
				while (!this.gameOver)
				{
						// Switching the station off before the move and on after it keeps it
						// inactive while it jumps, and reactivates it every cycle even if it was
						// turned off meanwhile.
						this.gasStationObject.SetActive(false);
						this.gasStationObject.transform.position = new Vector3(this.gasStationObject.transform.position.x, this.gasStationObject.transform.position.y, this.enemyCarSpawnCursor.position.z);
						this.gasStationObject.SetActive(true);
						yield return new WaitForSeconds(this.gasStationSpawnTime);
				}
		}

		private IEnumerator LoadGame()
		{
				// Declares nine load steps; each ObjectLoaded(1) below reports one of them, with a
				// frame yielded between steps.
				LoadingManager.Reset();
				LoadingManager.delegates.Add(this.loadingScreen);
				LoadingManager.AddObject(9);
				yield return null;

				this.missionSetup.Setup();
				if (!DriveOrDie.mission.disableTraffic)
				{
						UnityEngine.Object.Instantiate(Resources.Load(DriveOrDie.mission.trafficControllerPath));
				}
				else
				{
						UnityEngine.Object.Destroy(GameObject.Find("-OncomingLaneTrigger"));
				}
				LoadingManager.ObjectLoaded(1);
				yield return null;

				GameObject obstacleSpawnObject = UnityEngine.Object.Instantiate(Resources.Load(DriveOrDie.mission.obstacleSpawnerPath)) as GameObject;
				ObstacleSpawner obstacleSpawner = obstacleSpawnObject.GetComponent<ObstacleSpawner>();
				obstacleSpawner.AddLoadObjects();
				this.roadChunkMover.obstacleSpawner = obstacleSpawner;
				LoadingManager.ObjectLoaded(1);
				yield return null;

				// Waits for the obstacle loader coroutine to finish before the road chunks are
				// created.
				yield return base.StartCoroutine(obstacleSpawner.LoadObstacleThread());
				yield return null;

				GameObject roadChunkObject = UnityEngine.Object.Instantiate(Resources.Load(DriveOrDie.mission.roadChunksPath)) as GameObject;
				this.roadChunkMover.ChunkPool = roadChunkObject.GetComponent<EditedObjectPool>();
				this.roadChunkMover.ChunkPool.DisableAll();
				this.roadChunkMover.StartGame();
				LoadingManager.ObjectLoaded(1);
				yield return null;

				Debug.Log("Load music: " + DriveOrDie.mission.musicPath);
				this.gameMusic.clip = Resources.Load(DriveOrDie.mission.musicPath) as AudioClip;
				LoadingManager.ObjectLoaded(1);
				yield return null;

				UnityEngine.Object.Instantiate(Resources.Load(this.audioLibraryPath));
				LoadingManager.ObjectLoaded(1);
				yield return null;

				DriveOrDie.mission.SetupMission(this, this.playerScript);
				LoadingManager.ObjectLoaded(1);
				yield return null;

				this.missionSetup.SetupSkybox();
				LoadingManager.ObjectLoaded(1);
				yield return null;

				// These last two steps do no work; they only report progress so that nine steps
				// are reported in total.
				LoadingManager.ObjectLoaded(1);
				yield return null;

				LoadingManager.ObjectLoaded(1);
		}

		private void setupPlayerCar()
		{
				// A null name falls back to the default car. The car model is then parented under
				// the player, and the player is shifted 2 units along x.
				if (DriveOrDie.playerCarResourceName == null)
				{
						DriveOrDie.playerCarResourceName = DriveOrDie.defaultCarResourceName;
				}
				GameObject carObject = DriveOrDie.GetCarObject(DriveOrDie.playerCarResourceName);
				PlayerCarStats stats = carObject.GetComponent<PlayerCarStats>();
				this.playerScript.SetupFromPlayerCarStats(stats);
				carObject.transform.parent = this.playerScript.transform;
				this.playerScript.transform.position += new Vector3(2f, 0f, 0f);
		}

		public void ShowSmashCars()
		{
				if (!this.showedSmashCars)
				{
						this.smashCars.animation.Play();
						this.showedSmashCars = true;
				}
		}

		public void UnpauseGame()
		{
				Debug.Log("Game unpaused! Old timescale = " + this.pauseOldTimescale);
				// -1 is SleepTimeout.NeverSleep, which keeps the screen on during play.
				Screen.sleepTimeout = -1;
				this.pausePopup.Close();
				Time.timeScale = this.pauseOldTimescale;
				return;
		}

		private void Update()
		{
				if (Input.GetKeyDown("escape"))
				{
						if (this.EscapeShouldGoBackNotPause)
						{
								// Outside a run, Escape loads the scene at build index 1 instead
								// of pausing.
								Application.LoadLevel(1);
						}
						else
						{
								this.PauseGame();
						}
				}
		}
}
