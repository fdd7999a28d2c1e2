using UnityEngine;

/// <summary>
/// One row of an online leaderboard: rank, name and score, and whether it is this player's own row.
/// </summary>
public class GA_Score : scoreListing
{
	public bool isOwnScore;
	
	public GA_Score()
	{
	}
}
