using System;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world: the engine stand-in reset, the game's statics back to a
/// new launch, a fixed random seed, and the leaderboard client pointed at the test server.
/// </summary>
public abstract class World
{
	static GameAnywhereServer server;

	protected World()
	{
		Host.Reset();
		UnityEngine.Random.seed = 7;
		DriveOrDie.mission = null;
		DriveOrDie.playerCarResourceName = null;
		DriveOrDie.playerMissionResourceName = null;
		DriveOrDie.startMenuAtMissionScreen = false;
		DriveOrDie.startMenuAtBuyGoldScreen = false;
		DriveOrDie.showingAdWhirl = false;
		DriveOrDie.trafficController = null;
		DriveOrDie.powerups.Clear();
		GlobalScore.Score = 0;
		GlobalScore.Kills = 0;
		Popup1ButtonController.openPopupCount = 0;
		LoadingManager.Reset();
		AppKeyManager.supported = false;
		AppKeyManager.heldKeys.Clear();
		GameCenterBinding.authenticated = false;
		AdMobAndroid.bannerShowing = false;
		GameAnywhere.serverURL = ServerUrl;
	}

	protected const string ServerUrl = "http://localhost:8643/";

	/// <summary>
	/// The score server stand-in, started once for the whole run, with the example's boards.
	/// </summary>
	protected static void StartServer()
	{
		if (server != null)
			return;
		server = Scenes.ScoreServer(ServerUrl);
		server.Start();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	/// <summary>
	/// Runs frames until done is true; web requests finish on another thread, so real time passes too.
	/// </summary>
	protected static void FramesUntil(Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			Host.Frame();
			Thread.Sleep(2);
		}
		Assert.True(done(), "condition not reached");
	}

	/// <summary>
	/// The main menu as the game opens it, with the example's cars and missions.
	/// </summary>
	protected static MenuController OpenMenu()
	{
		Scenes.Register();
		Application.LoadLevel("DOD3_MainMenu");
		Host.Frame();
		Host.Frame();
		return Find<MenuController>();
	}

	/// <summary>
	/// The game level loaded and run until the run has begun.
	/// </summary>
	protected static DODGameController StartRun()
	{
		Scenes.Register();
		Application.LoadLevel("DOD3_Game");
		DODGameController game = Find<DODGameController>();
		FramesUntil(() => !game.EscapeShouldGoBackNotPause);
		return game;
	}
}
