// Stand-in for the game's achievement service: score reports, logged; the last score is kept.
using UnityEngine;

public static class AchievementManager
{
	public static int lastReportedScore;

	public static void ReportScore(int score)
	{
		Debug.Log("AchievementManager.ReportScore " + score);
		lastReportedScore = score;
	}
}
