/*
 * Shows a score entry's rank, name and scaled value with the mission's format and unit.
 */
using UnityEngine;

public class LeaderboardScoreItemController : MonoBehaviour
{
	public SpriteText nameText;
	public SpriteText scoreText;
	
	protected GA_Score score;
	protected MissionDefinition mission;
		
	public void SetScore(GA_Score newScore, MissionDefinition newMission)
	{
		score = newScore;
		mission = newMission;
		UpdateScoreText();
	}
	
	protected void UpdateScoreText()
	{
		nameText.Text = score.rank + ". " + score.name;
		// The divisor is 10 raised to the integer TBUtilities.IntFromString returns for the last
		// index of scoreFormat. For example, if that yields 2 with format F2, a stored 12345 shows
		// as 123.45.
		float myScore = score.score / Mathf.Pow(10, TBUtilities.IntFromString(mission.scoreFormat, mission.scoreFormat.Length - 1));
		scoreText.Text = myScore.ToString(mission.scoreFormat) + " " + mission.scoreUnit;
	}
}
