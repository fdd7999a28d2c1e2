using UnityEngine;

/// <summary>
/// The game over screen: scores the run, keeps a new best, pays out the run's gold and sends the
/// score to the mission's leaderboard.
/// </summary>
public class GameOverController : MonoBehaviour
{
	public SpriteText scoreText;
	public SpriteText medalText;
	public SpriteText goldText;

	DODGameController gameController;

	public void OpenGameOver()
	{
		gameController = FindObjectOfType(typeof(DODGameController)) as DODGameController;
		MissionDefinition mission = DriveOrDie.mission;
		float score = gameController.GetPlayerScore();
		if(score > DriveOrDie.GetMissionScore(mission))
		{
			DriveOrDie.SetMissionScore(mission, score);
		}
		MissionMedal medal = DriveOrDie.CheckMissionMedal(score, mission);
		int gold = gameController.goldPickedUp + gameController.bonusGold;
		DriveOrDie.AddPlayerMoney(gold);

		// The leaderboard keeps an int carrying as many decimals as the format's last digit.
		int decimals = TBUtilities.IntFromString(mission.scoreFormat, mission.scoreFormat.Length - 1);
		GameAnywhere.SendScore((int)System.Math.Round(score * Mathf.Pow(10, decimals)), mission.leaderboardShortName, 0);

		if(DriveOrDie.showingAdWhirl)
		{
			AdMobAndroid.createBanner();
		}

		scoreText.Text = score.ToString(mission.scoreFormat) + " " + mission.scoreUnit;
		medalText.Text = medal.ToString();
		goldText.Text = gold.ToString();
		animation.Play();
	}

	public void ClickMissionSelect()
	{
		DriveOrDie.startMenuAtMissionScreen = true;
		gameController.BackToMenu();
	}

	public void ClickBuyGold()
	{
		DriveOrDie.startMenuAtBuyGoldScreen = true;
		gameController.BackToMenu();
	}
}
