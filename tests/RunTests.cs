/*
 * Plays the game scene through loading, driving, fuel, scoring, difficulty, power-ups, pause and
 * game over. Load starts the level and waits until EscapeShouldGoBackNotPause turns false, which
 * marks the end of loading. Active lists the enabled objects of a named EditedObjectPool, so road
 * chunks, traffic, cones and coins are checked by their z positions. Mission assets are edited
 * through Resources before a load, and fixed steps passed to Host.Frame and Host.Run keep the
 * numbers repeatable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : World
{
	static List<GameObject> Active(string pool)
	{
		return GameObject.Find(pool).GetComponent<EditedObjectPool>().instances.Where(i => i.activeSelf).ToList();
	}

	static DODGameController Load()
	{
		Application.LoadLevel("DOD3_Game");
		DODGameController game = Find<DODGameController>();
		// Returns only after loading ends, so callers see a run that has already begun.
		FramesUntil(() => !game.EscapeShouldGoBackNotPause);
		return game;
	}

	[Fact]
	public void LoadRunSetsUpDefaultMissionAndBegins()
	{
		Scenes.Register();
		Application.LoadLevel("DOD3_Game");
		DODGameController game = Find<DODGameController>();
		UIProgressBar bar = game.loadingScreen.GetComponent<LoadingScreenController>().progressBar;
		List<float> progress = new List<float>();
		// Samples the bar once per frame until loading ends, capped at 30 frames.
		for (int i = 0; i < 30 && game.EscapeShouldGoBackNotPause; i++)
		{
			Host.Frame();
			progress.Add(bar.Value);
		}
		// The bar never falls, reads 1/9 on the second frame and ends at 1.
		Assert.Equal(progress.OrderBy(v => v), progress);
		Assert.Equal(1f / 9, progress[1], 4);
		Assert.Equal(1f, progress.Last());
		PlayerCarControllerC p = game.playerScript;
		Assert.Equal("Classic", DriveOrDie.mission.title);
		Assert.False(game.loadingScreen.activeSelf);
		Assert.False(game.EscapeShouldGoBackNotPause);
		Assert.NotNull(DriveOrDie.trafficController);
		// Seven traffic cars start 50 apart from z 50 to 350, and six road chunks run from 0 to
		// 250.
		Assert.Equal(new float[] { 50, 100, 150, 200, 250, 300, 350 }, Active("-CarPool").Select(c => c.transform.position.z).OrderBy(z => z));
		Assert.Equal(new float[] { 0, 50, 100, 150, 200, 250 }, Active("-RoadChunks(Clone)").Select(c => c.transform.position.z).OrderBy(z => z));
		Assert.NotEmpty(Active("ConePool").Concat(Active("CoinPool")));
		Assert.Equal("Highway", game.gameMusic.clip.name);
		Assert.True(game.gameMusic.isPlaying);
		Assert.NotNull(Find<QF_GlobalSound>());
		// Defaults for Classic: top speed 70.15 plus 4, health 83, fuel 58, starting lane x 2 and
		// the gas station at x 6, z 350.
		Assert.Equal(70.15f + 4f, p.maxSpeed, 3);
		Assert.Equal(83f, p.health);
		Assert.Equal(58f, p.currentFuel);
		Assert.Equal(2f, p.transform.position.x);
		Assert.Equal(new Vector3(6, 0.7f, 350), game.gasStationObject.transform.position);
	}

	[Fact]
	public void LoadRunAppliesChosenMissionRules()
	{
		Scenes.Register();
		MissionDefinition m = ((GameObject)Resources.Load("Missions/020.Demolition")).GetComponent<MissionDefinition>();
		// Each rule is switched on the Demolition asset itself, and the loaded mission must be
		// that same object.
		m.disableTraffic = true;
		m.noGasStations = true;
		m.skybox = new Material();
		m.penaltyForHittingCones = true;
		m.canBoost = false;
		DriveOrDie.playerMissionResourceName = "020.Demolition";
		DODGameController game = Load();
		Assert.Same(m, DriveOrDie.mission);
		Assert.True(game.playerScript.carsExplodeOnContact && game.playerScript.penaltyForHittingCones);
		Assert.False(game.playerScript.canBoost);
		Assert.Same(m.skybox, RenderSettings.skybox);
		// With traffic disabled there is no traffic controller and no oncoming lane trigger, and
		// the spawn time stays frozen for 3.5 s. noGasStations puts the station at x 0.
		Assert.Null(DriveOrDie.trafficController);
		Assert.Null(GameObject.Find("-OncomingLaneTrigger"));
		Assert.Equal(0f, game.gasStationObject.transform.position.x);
		float time = game.enemyCarSpawnTime;
		Host.Run(3.5f, 1 / 30f);
		Assert.Equal(time, game.enemyCarSpawnTime);
		Assert.Equal(70.15f + 8f, game.playerScript.maxSpeed, 3);
	}

	[Fact]
	public void DriveSteersScoresUsesFuelAndRecyclesRoad()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		GameObject first = Active("-RoadChunks(Clone)").First(c => c.transform.position.z == 0);
		float fuel = p.currentFuel;
		// A steady tilt of 0.3 for 5 s moves the car right past x 2.5, holds speed at its cap and
		// burns 5 fuel, one per second.
		Host.SetAcceleration(new Vector3(0.3f, 0, 0));
		Host.Run(5f, 1 / 30f);
		Assert.True(p.transform.position.x > 2.5f);
		Assert.Equal(p.maxSpeed, p.currentSpeed, 0);
		Assert.Equal(70.15f + 8f, p.maxSpeed, 3);
		Assert.Equal(fuel - 5f, p.currentFuel, 2);
		// Score must lie between 2 and 3 points per unit of z. The chunk that began at z 0 is
		// reused at 400, cones or coins appear past 300, and more than seven cars are active.
		Assert.InRange(GlobalScore.Score, 2 * p.transform.position.z, 3 * p.transform.position.z);
		Assert.Equal(400f, first.transform.position.z);
		Assert.Contains(Active("ConePool").Concat(Active("CoinPool")), o => o.transform.position.z >= 300);
		Assert.True(Active("-CarPool").Count > 7);
		Assert.True(game.enemyCarSpawnDistance < 70.15f);
	}

	[Fact]
	public void SteeringScoreAndFuelRules()
	{
		PlayerCarControllerC p = StartRun().playerScript;
		Host.SetAcceleration(new Vector3(0.5f, 0, 0));
		// Each row is speed, handling and speed factor. Sideways move = tilt * (0.6 + handling /
		// 300) * 15 * factor * dt, where factor is speed / 35 below 35. For speed 70 and handling
		// 68: 0.5 * 0.8267 * 15 * 1 * 0.1 ≈ 0.62.
		foreach (float[] c in new[] { new[] { 32f, 68, 32 / 35f }, new[] { 70f, 68, 1 }, new[] { 70f, 98, 1 } })
		{
			p.maxSpeed = p.currentSpeed = c[0];
			p.handling = (int)c[1];
			float x = p.transform.position.x;
			Host.Frame(0.1f);
			Assert.Equal(0.5f * (0.6f + c[1] / 300) * 15 * c[2] * 0.1f, p.transform.position.x - x, 4);
		}
		p.maxSpeed = p.currentSpeed = 0;
		Host.Frame();
		GlobalScore.Score = 0;
		p.StartDriving();
		float z = p.transform.position.z;
		float fuel = p.currentFuel;
		// Score comes in steps of 9 per full 3 units: 2.9 gives 0, 3.9 and 5.9 give 9, and 6.1
		// gives 18. The four 0.25 s frames burn 1 fuel.
		foreach (float[] c in new[] { new[] { 2.9f, 0 }, new[] { 3.9f, 9 }, new[] { 5.9f, 9 }, new[] { 6.1f, 18 } })
		{
			p.transform.position = new Vector3(2, 0.7f, z + c[0]);
			Host.Frame(0.25f);
			Assert.Equal(c[1], GlobalScore.Score);
		}
		Assert.Equal(fuel - 1f, p.currentFuel, 3);
	}

	[Fact]
	public void EmptyTankSlowsToGameOver()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		Host.Run(3f, 1 / 30f);
		float max = p.maxSpeed;
		// With 1.01 fuel the first 1/30 s frame survives, and from the next one the top speed
		// drops. The game over text stays empty until the car dies below speed 2, when time slows
		// to 0.2.
		p.currentFuel = 1.01f;
		Host.Frame(1 / 30f);
		Assert.False(p.dead);
		Host.Frame(1 / 30f);
		Assert.True(p.maxSpeed < max);
		Assert.Equal("", game.gameOverController.scoreText.Text);
		FramesUntil(() => p.dead);
		Assert.True(p.currentSpeed < 2);
		Assert.Equal(0.2f, Time.timeScale);
		Assert.NotEqual("", game.gameOverController.scoreText.Text);
	}

	[Fact]
	public void DifficultyRisesToItsFloorsAndSpawnByTimeKeepsSpawning()
	{
		Scenes.Register();
		((GameObject)Resources.Load("Missions/010.Classic")).GetComponent<MissionDefinition>().enemyCarSpawnType = DODSpawnType.spawnByTime;
		DODGameController game = Load();
		// Spawn by time starts at 2.95 s and distance 70.1. Once set to 0.4 and 15, neither falls
		// further in 4 s, so those act as floors, while top speed climbs from 0 to 4 and three
		// cars spawn.
		Assert.Equal(2.95f, game.enemyCarSpawnTime, 4);
		Assert.Equal(70.1f, game.enemyCarSpawnDistance, 3);
		game.enemyCarSpawnTime = 0.4f;
		game.enemyCarSpawnDistance = 15f;
		game.playerScript.maxSpeed = 0;
		foreach (GameObject car in Active("-CarPool"))
			car.SetActive(false);
		Host.Run(4f, 1 / 30f);
		Assert.Equal(0.4f, game.enemyCarSpawnTime);
		Assert.Equal(15f, game.enemyCarSpawnDistance);
		Assert.Equal(4f, game.playerScript.maxSpeed);
		Assert.Equal(3, Active("-CarPool").Count);
	}

	[Fact]
	public void PowerUpsChangeTheRun()
	{
		// StartWithBoosts gives 3 boosts, and DoubleGasTank doubles 58 fuel to 116.
		DriveOrDie.powerups.AddRange(new[] { PowerupType.StartWithBoosts, PowerupType.DoubleGasTank, PowerupType.HalfDamage,
			PowerupType.CrazyPhysics, PowerupType.Invincibility, PowerupType.DoubleBonusGold });
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		Assert.Equal(3, p.BoostCount);
		Assert.True(Find<BoostController>().boostFliers[2].animation.IsPlaying("BoostFly3"));
		Assert.Equal(116f, p.maxFuel);
		Assert.Equal(116f, p.currentFuel);
		List<GameObject> cars = Active("-CarPool");
		// Three hits at speed 60 and health 50. The invincible hit takes 0, the plain hit takes
		// (59/3 + 25) / 60 ≈ 0.744, and the third, made while boosting, is not measured. Both
		// measured cars are flung up at 20, and the run ends with 220 bonus gold.
		for (int i = 0; i < 3; i++)
		{
			p.PowerUp_Invincible = i == 0;
			if (i == 2)
				game.playerScript.StartBoost();
			p.maxSpeed = p.currentSpeed = 60;
			p.health = 50;
			cars[i].transform.position = p.transform.position + new Vector3(0, -0.7f, 2);
			Host.Frame(1 / 30f);
			if (i < 2)
			{
				Assert.Equal(i == 0 ? 0 : (59f / 3 + 25) / 60, 50 - p.health, 3);
				Assert.Equal(20f, cars[i].GetComponent<Rigidbody>().velocity.y);
				cars[i].SetActive(false);
			}
		}
		Assert.Equal(220, game.bonusGold);
	}

	[Fact]
	public void PauseKeepsTimeScaleAndBackToMenuLoadsMenu()
	{
		DODGameController game = StartRun();
		Host.Run(1f);
		PlayerCarControllerC p = game.playerScript;
		Host.PressKey("escape");
		Host.Frame();
		// Escape pauses at time scale 0.01 rather than 0, so the car still creeps between 0.001
		// and 0.5 in a second. OK resumes at 1 and closes the popup.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.True(game.pausePopup.animation.IsPlaying("OpenPopup"));
		float z = p.transform.position.z;
		Host.PressKey("p");
		Host.Run(1f);
		Assert.InRange(p.transform.position.z - z, 0.001f, 0.5f);
		game.pausePopup.OkButtonPressed();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
		Assert.True(game.pausePopup.animation.IsPlaying("DismissPopup"));
		game.BackToMenu();
		Host.Frame();
		Assert.Equal("DOD3_MainMenu", Host.LoadedLevelName);
	}

	[Fact]
	public void PlayAgainReloadsAtNormalSpeed()
	{
		DODGameController game = StartRun();
		// PlayAgain hides a showing banner and reloads a fresh controller, and time scale returns
		// to 1 after the 0.2 of game over. With ads off it still reloads.
		AdMobAndroid.bannerShowing = true;
		game.playerScript.ApplyDamage(1000);
		game.PlayAgain();
		Assert.False(AdMobAndroid.bannerShowing);
		Host.Frame();
		DODGameController again = Find<DODGameController>();
		Assert.NotSame(game, again);
		FramesUntil(() => !again.EscapeShouldGoBackNotPause);
		Assert.Equal(1f, Time.timeScale);
		DriveOrDie.TurnAdsOff();
		again.PlayAgain();
		Host.Frame();
		Assert.NotSame(again, Find<DODGameController>());
	}

	[Fact]
	public void EscapeBeforeBeginOrAfterGameOverAndGameOverButtonsGoToMenu()
	{
		Scenes.Register();
		Application.LoadLevel("DOD3_Game");
		// Escape before the run begins and escape after death both return to the menu. The game
		// over buttons open the menu at mission select or at the buy gold screen.
		Host.PressKey("escape");
		Host.Frame();
		Assert.Equal("DOD3_MainMenu", Host.LoadedLevelName);
		DODGameController game = Load();
		game.playerScript.ApplyDamage(1000);
		Host.PressKey("escape");
		Host.Frame();
		Assert.Equal("DOD3_MainMenu", Host.LoadedLevelName);
		game = Load();
		game.GameOver();
		game.gameOverController.ClickMissionSelect();
		Host.Run(0.1f);
		Assert.Equal(MenuState.MissionSelect, Find<MenuController>().menuState);
		game = Load();
		game.GameOver();
		game.gameOverController.ClickBuyGold();
		Host.Run(0.1f);
		Assert.Equal(MenuState.BuyGoldCarLoadingScreen, Find<MenuController>().menuState);
	}

	[Fact]
	public void GameOverScoresSavesPaysAndPostsToLeaderboard()
	{
		StartServer();
		DODGameController game = StartRun();
		game.goldPickedUp = 15;
		// Miles are z / 1609.344, giving 123.45 mi. Gold shows 215, from 15 picked up plus 200,
		// and this is also the saved money.
		game.playerScript.transform.position = new Vector3(2, 0.7f, 1609.344f * 123.45f);
		game.playerScript.ApplyDamage(1000);
		Assert.Equal("123.45 mi", game.gameOverController.scoreText.Text);
		Assert.Equal("Gold", game.gameOverController.medalText.Text);
		Assert.Equal("215", game.gameOverController.goldText.Text);
		Assert.Equal(123.45f, DriveOrDie.GetMissionScore(DriveOrDie.mission), 3);
		Assert.Equal(215, DriveOrDie.GetPlayerMoney());
		Assert.Equal(DriveOrDie.showingAdWhirl, AdMobAndroid.bannerShowing);
		List<GA_Score> top = null;
		bool asked = false;
		// Requests top scores again, with a cleared cache, each time an answer arrives without the
		// player's entry. The posted value 12345 is the distance times 100.
		FramesUntil(() =>
		{
			if (!asked)
			{
				asked = true;
				GameAnywhere.ClearScoreCache();
				GameAnywhere.RequestTopScores(Scenes.Classic, (scores, errors) => { top = scores; asked = false; });
			}
			return top != null && top.Exists(s => s.isOwnScore);
		});
		Assert.Equal(12345, top.Find(s => s.isOwnScore).score);
	}

	[Fact]
	public void GameOverRulesByMissionType()
	{
		Scenes.Register();
		DriveOrDie.TurnAdsOff();
		DriveOrDie.playerMissionResourceName = "020.Demolition";
		DODGameController game = Load();
		MissionDefinition m = DriveOrDie.mission;
		DriveOrDie.SetMissionScore(m, 8);
		// score type, kills, gold picked up, bonus gold, score shown, medal, best after
		object[][] cases = {
			new object[] { 1, 7, 0, 0, "7 cars", "Silver", 8f }, new object[] { 1, 12, 0, 0, "12 cars", "Gold", 12f },
			new object[] { 2, 0, 2, 0, "2 cars", "None", 12f }, new object[] { 3, 0, 0, 3, "3 cars", "Bronze", 12f } };
		// The best score starts at 8: 7 kills earn silver but keep the best at 8, and 12 raises
		// it. Types 2 and 3 score from gold picked up and bonus gold. Money grows by both on each
		// game over.
		int money = 0;
		foreach (object[] c in cases)
		{
			m.scoreType = (MissionDefinition.MissionScoreType)(int)c[0];
			game.playerScript.CarsDestroyed = (int)c[1];
			game.goldPickedUp = (int)c[2];
			game.bonusGold = (int)c[3];
			game.GameOver();
			money += (int)c[2] + (int)c[3];
			Assert.Equal((string)c[4], game.gameOverController.scoreText.Text);
			Assert.Equal((string)c[5], game.gameOverController.medalText.Text);
			Assert.Equal((float)c[6], DriveOrDie.GetMissionScore(m));
			Assert.Equal(money, DriveOrDie.GetPlayerMoney());
			Assert.False(AdMobAndroid.bannerShowing);
		}
	}
}
