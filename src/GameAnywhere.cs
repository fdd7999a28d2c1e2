using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

// The game's online score client. Everything is static; the requests run as coroutines on one hidden
// GameAnywhere object that survives level loads and is made on first use.
//
// Protocol (paths under serverURL; replies are JSON; a refusal is {"error": "..."} with a 4xx status):
//   GET  boards                                -> [{shortName, id, description, unitSingle, unitPlural, format, decimals}], all strings
//   POST score  (form: player, board, score, value) -> {"ok": true}
//   GET  top?board=B&player=P&count=N          -> [{rank, name, score, isOwnScore}], the best N
//   GET  around?board=B&player=P&count=N       -> the same, the N rows around the player's own
//   POST name   (form: player, name)           -> {"name": "..."}
public class GameAnywhere : MonoBehaviour
{
	public delegate void ScoreListCallback(List<GA_Score> scores, List<string> errors);
	public delegate void NameChangeCallback(string newName, bool success);
	
	/// <summary>
	/// The score server's address; a setting, changed by whoever runs the game against another server.
	/// </summary>
	public static string serverURL = "http://localhost:8642/";
	
	const string PlayerIDKey		= "GA_PlayerID";
	const string ScoreQueueKey		= "GA_ScoreQueue";
	const string LeaderboardsKey	= "GA_Leaderboards";
	const float  CacheSeconds		= 60;
	const int	 TopScoreCount		= 10;
	
	static GameAnywhere runner;
	static GA_ScoreCache cache = new GA_ScoreCache();
	
	// True while this object's coroutine posts the score queue.
	bool sending;
	
	/// <summary>
	/// Queues the score (kept in PlayerPrefs until the server takes it) and posts the queue.
	/// </summary>
	public static void SendScore(int score, string leaderboardShortName, int userValue)
	{
		List<GA_ScoreToSubmit> queue = LoadQueue();
		queue.Add(new GA_ScoreToSubmit(leaderboardShortName, score, userValue));
		SaveQueue(queue);
		
		GameAnywhere ga = Runner();
		if(!ga.sending)
			ga.StartCoroutine(SendQueue(ga));
	}
	
	public static void RequestTopScores(string leaderboardShortName, ScoreListCallback callback)
	{
		Runner().StartCoroutine(RequestScores(leaderboardShortName, GA_ScoreCache.ScoreType.TopScores, TopScoreCount, callback));
	}
	
	/// <summary>
	/// The count scores around this player's own, which is marked isOwnScore.
	/// </summary>
	public static void RequestLocalScores(string leaderboardShortName, ScoreListCallback callback, int count)
	{
		Runner().StartCoroutine(RequestScores(leaderboardShortName, GA_ScoreCache.ScoreType.LocalScores, count, callback));
	}
	
	public static void SetAnonymousName(string newName, NameChangeCallback callback)
	{
		Runner().StartCoroutine(ChangeName(newName, callback));
	}
	
	public static void ClearScoreCache()
	{
		cache.Clear();
	}
	
	/// <summary>
	/// The hidden object; made again when the old one is gone, with an empty cache.
	/// </summary>
	static GameAnywhere Runner()
	{
		if(runner == null)
		{
			GameObject go = new GameObject("GameAnywhere");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<GameAnywhere>();
			cache.Clear();
		}
		return runner;
	}
	
	/// <summary>
	/// This player's id, made once and kept in PlayerPrefs.
	/// </summary>
	static string PlayerID()
	{
		string id = PlayerPrefs.GetString(PlayerIDKey, "");
		if(id == "")
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(PlayerIDKey, id);
		}
		return id;
	}
	
	static string Url(string path)
	{
		return serverURL.TrimEnd('/') + "/" + path;
	}
	
	static string Query(string shortName, int count)
	{
		return "?board=" + Uri.EscapeDataString(shortName) + "&player=" + Uri.EscapeDataString(PlayerID()) + "&count=" + count;
	}
	
	/// <summary>
	/// Posts the queued scores one by one; a score the server took leaves the queue, a refused one
	/// stays, and an unreachable server ends the round. Only scores are added to the queue meanwhile,
	/// at its end, so the index stays right.
	/// </summary>
	static IEnumerator SendQueue(GameAnywhere ga)
	{
		ga.sending = true;
		int index = 0;
		while(index < LoadQueue().Count)
		{
			GA_ScoreToSubmit entry = LoadQueue()[index];
			WWWForm form = new WWWForm();
			form.AddField("player", PlayerID());
			form.AddField("board", entry.leaderboardName);
			form.AddField("score", entry.score.ToString());
			form.AddField("value", entry.userValue.ToString());
			WWW www = new WWW(Url("score"), form);
			yield return www;
			
			object reply;
			if(ReadReply(www, out reply) == null)
			{
				List<GA_ScoreToSubmit> queue = LoadQueue();
				queue.RemoveAt(index);
				SaveQueue(queue);
				ForgetScores(entry.leaderboardName);
			}
			else if(string.IsNullOrEmpty(www.text))
				break;		// Not reached: the rest waits for the next round.
			else
				index++;	// Refused: it stays queued, the others go on.
		}
		ga.sending = false;
	}
	
	static IEnumerator RequestScores(string shortName, GA_ScoreCache.ScoreType scoreType, int count, ScoreListCallback callback)
	{
		// The callback always comes from a later frame, also when the answer is cached.
		yield return null;
		
		object reply;
		List<string> errors;
		GA_Leaderboard board = FindLeaderboard(shortName);
		if(board == null)
		{
			WWW boardsWWW = new WWW(Url("boards"));
			yield return boardsWWW;
			errors = ReadReply(boardsWWW, out reply);
			if(errors == null)
				errors = SaveLeaderboards(reply);
			if(errors == null)
			{
				board = FindLeaderboard(shortName);
				if(board == null)
					errors = new List<string> { "Unknown leaderboard: " + shortName };
			}
			if(errors != null)
			{
				callback(null, errors);
				yield break;
			}
		}
		
		GA_ScoreCacheEntry entry = cache.GetScores(board.id, scoreType);
		if(entry != null && entry.AgeInSeconds() < CacheSeconds)
		{
			callback(entry.scores, null);
			yield break;
		}
		
		string path = scoreType == GA_ScoreCache.ScoreType.TopScores ? "top" : "around";
		WWW www = new WWW(Url(path) + Query(shortName, count));
		yield return www;
		
		errors = ReadReply(www, out reply);
		List<GA_Score> scores = null;
		if(errors == null)
		{
			scores = ReadScores(reply);
			if(scores == null)
				errors = new List<string> { "The score server sent no scores." };
		}
		if(errors != null)
		{
			callback(null, errors);
			yield break;
		}
		
		cache.AddScores(board.id, scores, scoreType);
		callback(scores, null);
	}
	
	static IEnumerator ChangeName(string newName, NameChangeCallback callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("player", PlayerID());
		form.AddField("name", newName);
		WWW www = new WWW(Url("name"), form);
		yield return www;
		
		object reply;
		IDictionary answer = null;
		if(ReadReply(www, out reply) == null)
			answer = reply as IDictionary;
		if(answer != null && answer["name"] is string)
			callback((string)answer["name"], true);
		else
			callback(newName, false);
	}
	
	/// <summary>
	/// Reads the server's JSON answer into reply. Returns null when it came, or the errors when the
	/// server could not be reached, refused ({"error": ...}) or answered something unreadable.
	/// </summary>
	static List<string> ReadReply(WWW www, out object reply)
	{
		reply = null;
		try
		{
			if(!string.IsNullOrEmpty(www.text))
				reply = JsonReader.Deserialize(www.text);
		}
		catch(Exception)
		{
			reply = null;
		}
		
		string error = null;
		IDictionary answer = reply as IDictionary;
		if(answer != null && answer.Contains("error"))
			error = "The score server refused: " + answer["error"];
		else if(!string.IsNullOrEmpty(www.error))
			error = "Could not contact the score server: " + www.error;
		else if(reply == null)
			error = "The score server's answer could not be read.";
		
		if(error == null)
			return null;
		Debug.Log("GameAnywhere: " + error);
		reply = null;
		return new List<string> { error };
	}
	
	static List<GA_Score> ReadScores(object reply)
	{
		object[] rows = reply as object[];
		if(rows == null)
			return null;
		
		List<GA_Score> scores = new List<GA_Score>();
		foreach(object row in rows)
		{
			IDictionary data = (IDictionary)row;
			GA_Score score = new GA_Score();
			score.rank = Convert.ToInt32(data["rank"]);
			score.name = (string)data["name"];
			score.score = Convert.ToInt32(data["score"]);
			score.isOwnScore = (bool)data["isOwnScore"];
			scores.Add(score);
		}
		return scores;
	}
	
	/// <summary>
	/// Drops the cached lists of a board that just took a score, so the next request shows it.
	/// </summary>
	static void ForgetScores(string shortName)
	{
		GA_Leaderboard board = FindLeaderboard(shortName);
		if(board != null)
		{
			cache.RemoveLeaderboard(board.id, GA_ScoreCache.ScoreType.TopScores);
			cache.RemoveLeaderboard(board.id, GA_ScoreCache.ScoreType.LocalScores);
		}
	}
	
	static GA_Leaderboard FindLeaderboard(string shortName)
	{
		foreach(string line in Lines(LeaderboardsKey))
		{
			GA_Leaderboard board = GA_Leaderboard.CreateFromString(line);
			if(board.referenceName == shortName)
				return board;
		}
		return null;
	}
	
	/// <summary>
	/// Keeps the server's board list in PlayerPrefs, one WriteToString line per board.
	/// </summary>
	static List<string> SaveLeaderboards(object reply)
	{
		object[] rows = reply as object[];
		if(rows == null)
			return new List<string> { "The score server sent no leaderboards." };
		
		List<string> lines = new List<string>();
		foreach(object row in rows)
			lines.Add(GA_Leaderboard.LeaderboardFromDictionary((IDictionary)row).WriteToString());
		PlayerPrefs.SetString(LeaderboardsKey, string.Join("\n", lines.ToArray()));
		return null;
	}
	
	static List<GA_ScoreToSubmit> LoadQueue()
	{
		List<GA_ScoreToSubmit> queue = new List<GA_ScoreToSubmit>();
		foreach(string line in Lines(ScoreQueueKey))
			queue.Add(GA_ScoreToSubmit.CreateFromString(line));
		return queue;
	}
	
	static void SaveQueue(List<GA_ScoreToSubmit> queue)
	{
		List<string> lines = new List<string>();
		foreach(GA_ScoreToSubmit entry in queue)
			lines.Add(entry.WriteToString());
		PlayerPrefs.SetString(ScoreQueueKey, string.Join("\n", lines.ToArray()));
	}
	
	static List<string> Lines(string key)
	{
		List<string> lines = new List<string>();
		foreach(string line in PlayerPrefs.GetString(key, "").Split('\n'))
		{
			if(line != "")
				lines.Add(line);
		}
		return lines;
	}
}
