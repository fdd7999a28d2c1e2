using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (levels, assets, frames, the player's input) and plays one
/// session as a user would: loading level, main menu, car select, mission select, a run with tilt
/// steering until game over, and back to the menu; then prints the results and the top scores.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string url = args.Length > 0 ? args[0] : GameAnywhere.serverURL;
		GameAnywhere.serverURL = url;
		GameAnywhereServer server = Scenes.ScoreServer(url);
		server.Start();
		UnityEngine.Random.seed = 42;
		Scenes.Register();
		// An old install's gold and unlocked cars, which the menu moves to the data library once.
		PlayerPrefs.SetInt("DOD3_Player_Money", 750);
		PlayerPrefs.SetInt("DOD3_Total_Money", 750);

		Application.LoadLevel(0);
		LoadScene loading = UnityEngine.Object.FindObjectOfType(typeof(LoadScene)) as LoadScene;
		while (loading.progressBar.Value < 1f)
			Host.Frame();
		// The loading animation's end hands over to the main menu.
		Application.LoadLevel("DOD3_MainMenu");
		Host.Run(0.5f);
		MenuController menu = UnityEngine.Object.FindObjectOfType(typeof(MenuController)) as MenuController;
		Console.WriteLine("Menu: gold " + menu.playerGoldText.Text + ", wrenches " + menu.playerWrenchText.Text);

		menu.OpenCarSelect();
		Host.Run(0.5f);
		UIScrollList cars = menu.carPicker.GetComponent<UIScrollList>();
		cars.ClickItem(cars.GetItem(1));
		menu.ClickSelectCarButton();
		Host.Run(0.5f);
		menu.unlockCarPopup.OkButtonPressed();
		Host.Run(0.5f);
		Console.WriteLine("Unlocked " + menu.carPicker.selectedCarStats.Name + ": gold " + menu.playerGoldText.Text);
		menu.ClickSelectCarButton();
		Host.Run(0.5f);
		Console.WriteLine("Car chosen: " + DriveOrDie.playerCarResourceName + ", menu at " + menu.menuState);

		menu.missionPicker.ClickItem(menu.missionPicker.GetItem(0));
		menu.MissionSelected();
		Console.WriteLine("Loading: " + menu.loadingScreen.titleText.Text + " - " + menu.loadingScreen.quoteText.Text);
		while (Host.LoadedLevelName != "DOD3_Game")
			Host.Frame();

		DODGameController game = UnityEngine.Object.FindObjectOfType(typeof(DODGameController)) as DODGameController;
		PlayerCarControllerC player = game.playerScript;
		float seconds = 0;
		// Tilts left and right in turn, as a player weaving through traffic, until the run ends.
		while (!player.dead && seconds < 600)
		{
			Host.SetAcceleration(new Vector3(Mathf.Sin(seconds * 0.7f) * 0.5f, 0, 0));
			Host.Frame();
			seconds += 1 / 60f;
			if (seconds >= 10 && seconds < 10 + 1 / 60f)
			{
				// The pause key: time nearly stops until the pause popup's OK.
				Host.PressKey("p");
				Host.Run(1f);
				Console.WriteLine("Paused at " + player.transform.position.z.ToString("F0") + " m: time scale " + Time.timeScale);
				game.pausePopup.OkButtonPressed();
				Console.WriteLine("Unpaused: time scale " + Time.timeScale);
			}
		}
		// A quiet wreck reaches game over a second later.
		Host.Run(2f);
		Console.WriteLine("Game over after " + seconds.ToString("F1") + " s: score " + game.gameOverController.scoreText.Text
			+ ", medal " + game.gameOverController.medalText.Text + ", gold earned " + game.gameOverController.goldText.Text
			+ ", health " + player.health.ToString("F0") + ", fuel " + player.currentFuel.ToString("F0"));
		Console.WriteLine("Best score: " + DriveOrDie.GetMissionScore(DriveOrDie.mission).ToString(DriveOrDie.mission.scoreFormat) + " " + DriveOrDie.mission.scoreUnit);

		game.BackToMenu();
		while (Host.LoadedLevelName != "DOD3_MainMenu")
			Host.Frame();
		Host.Run(0.5f);
		menu = UnityEngine.Object.FindObjectOfType(typeof(MenuController)) as MenuController;
		Console.WriteLine("Back at the menu: gold " + menu.playerGoldText.Text);

		// The scores sent at game over go over the network: frames go on in real time until they are taken.
		for (int i = 0; i < 1000 && PlayerPrefs.GetString("GA_ScoreQueue", "") != ""; i++)
		{
			Host.Frame();
			System.Threading.Thread.Sleep(5);
		}
		List<GA_Score> top = null;
		List<string> errors = null;
		bool answered = false;
		GameAnywhere.RequestTopScores(Scenes.Classic, delegate(List<GA_Score> scores, List<string> errorList) { top = scores; errors = errorList; answered = true; });
		for (int i = 0; i < 1000 && !answered; i++)
		{
			Host.Frame();
			System.Threading.Thread.Sleep(5);
		}
		if (top != null)
			foreach (GA_Score score in top)
				Console.WriteLine("Top: " + score.rank + ". " + score.name + " " + (score.score / 100f).ToString("F2") + " mi");
		if (errors != null)
			Console.WriteLine("Leaderboard errors: " + string.Join("; ", errors));
		server.Stop();
		return answered && top != null ? 0 : 1;
	}
}
