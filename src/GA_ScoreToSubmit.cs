/*
 * Carries one pending leaderboard score and round-trips it through pipe-delimited text in the
 * order name, score, user value.
 */
using System;

public class GA_ScoreToSubmit
{
	public string leaderboardName;
	public int	  score;
	public int	  userValue;
	
	public GA_ScoreToSubmit()
	{
	}
	
	public GA_ScoreToSubmit(string leaderboardName, int score, int userValue)
	{
		this.leaderboardName = leaderboardName;
		this.score			 = score;
		this.userValue 		 = userValue;
	}
	
	public string WriteToString()
	{
		return this.leaderboardName + "|" + this.score + "|" + this.userValue;
	}
	
	/// <summary>
	/// Relies on the three-segment order from WriteToString, so a leaderboard name containing '|'
	/// would misplace the numbers.
	/// </summary>
	public static GA_ScoreToSubmit CreateFromString(string data)
	{
		GA_ScoreToSubmit retVal 	= new GA_ScoreToSubmit();
		String[] 		 segments	= data.Split('|');
		
		retVal.leaderboardName 	= segments[0];
		retVal.score				= TBUtilities.IntFromString(segments[1]);
		retVal.userValue			= TBUtilities.IntFromString(segments[2]);
		
		return retVal;
	}
}
