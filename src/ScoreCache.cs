/*
 * Caches downloaded score lists per leaderboard and score kind, stamping each entry with real time
 * since startup so callers can judge staleness through AgeInSeconds. AddScores keeps at most one
 * entry per leaderboard and type by replacing an earlier match, and GetScores returns null when
 * nothing is cached.
 */
using System.Collections.Generic;

public class GA_ScoreCacheEntry
{
	public int 						leaderboardID	= 0;
	public GA_ScoreCache.ScoreType	scoreType		= GA_ScoreCache.ScoreType.None;
	public List<GA_Score> 			scores			= null;
	public float					timeCreated		= 0;
	
	public GA_ScoreCacheEntry()
	{
	}


	public float AgeInSeconds()
	{
		// Real time ignores Time.timeScale, so pausing the game does not stop entries from ageing.
		return UnityEngine.Time.realtimeSinceStartup - this.timeCreated;
	}
}

public class GA_ScoreCache
{
	public enum ScoreType
	{
		None = 0,
		TopScores,
		LocalScores
	}
	
	List<GA_ScoreCacheEntry> cacheEntries = new List<GA_ScoreCacheEntry>();
	
	public GA_ScoreCache()
	{
	}
	
	public void	Clear()
	{
		this.cacheEntries.Clear();
	}
	
	public void AddScores(int leaderboardID, List<GA_Score> scores, GA_ScoreCache.ScoreType scoreType)
	{
		GA_ScoreCacheEntry newEntry = new GA_ScoreCacheEntry();
		
		//Remove the old entry for this leaderboard if it exists
		GA_ScoreCacheEntry oldEntry = GetScores(leaderboardID, scoreType);
		if(oldEntry != null)
		{
			this.cacheEntries.Remove(oldEntry);
		}
		
		newEntry.leaderboardID 	   = leaderboardID;
		newEntry.scoreType 	   	   = scoreType;
		newEntry.scores			   = scores;
		newEntry.timeCreated	   = UnityEngine.Time.realtimeSinceStartup;
		
		this.cacheEntries.Add(newEntry);
	}
	
	/// <summary>
	/// Linear scan that returns the first entry matching both the leaderboard id and the score
	/// type.
	/// </summary>
	public GA_ScoreCacheEntry GetScores(int leaderboardID, ScoreType scoreType)
	{
		foreach(GA_ScoreCacheEntry entry in this.cacheEntries)
		{
			if(entry.leaderboardID == leaderboardID && entry.scoreType == scoreType)
			{
				return entry;
			}
		}
		return null;
	}
	
	public void RemoveLeaderboard(int leaderboardID, ScoreType scoreType)
	{
		// Walks backwards so that RemoveAt does not shift entries that are still to be checked.
		for(int i = this.cacheEntries.Count - 1; i >= 0; i--)
		{
			GA_ScoreCacheEntry entry = this.cacheEntries[i];
			if(entry.leaderboardID == leaderboardID && entry.scoreType == scoreType)
			{
				this.cacheEntries.RemoveAt(i);
			}
		}
	}
	
	public void Remove(GA_ScoreCacheEntry entryToRemove)
	{
		this.cacheEntries.Remove(entryToRemove);
	}
}
