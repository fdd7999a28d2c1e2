// Stand-in for the game's online score server: a plain HttpListener on the localhost prefix it is given,
// with the boards given at its start and scores and player names kept in memory (each player's best
// score per board, higher is better). It answers what the GameAnywhere client asks (paths under the prefix,
// form or query fields, JSON out, a refusal is {"error": "..."} with a 4xx status):
//   GET  boards                                    -> [{shortName, id, description, unitSingle, unitPlural, format, decimals}], all strings
//   POST score  (player, board, score, value)      -> {"ok": true}
//   GET  top?board=B&player=P&count=N              -> [{rank, name, score, isOwnScore}], the best N
//   GET  around?board=B&player=P&count=N           -> the same, the N rows around P's own (the best N when P has none)
//   POST name   (player, name)                     -> {"name": "..."}
// Use: new GameAnywhereServer("http://localhost:8642/", new GameAnywhereServer.Board(...), ...).Start(); ... Stop().
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class GameAnywhereServer
{
	public class Board
	{
		public string shortName;
		public int id;
		public string description;
		public string unitSingle;
		public string unitPlural;
		public string format;
		public int decimals;

		public Board(string shortName, int id, string description, string unitSingle, string unitPlural, string format, int decimals)
		{
			this.shortName = shortName;
			this.id = id;
			this.description = description;
			this.unitSingle = unitSingle;
			this.unitPlural = unitPlural;
			this.format = format;
			this.decimals = decimals;
		}
	}

	class Entry
	{
		public string player;
		public int score;
		public int userValue;
	}

	const string DefaultName = "Anonymous";

	readonly HttpListener listener = new HttpListener();
	readonly List<Board> boards = new List<Board>();
	readonly Dictionary<string, List<Entry>> scores = new Dictionary<string, List<Entry>>();
	readonly Dictionary<string, string> names = new Dictionary<string, string>();
	readonly object gate = new object();

	public GameAnywhereServer(string prefix, params Board[] boards)
	{
		listener.Prefixes.Add(prefix);
		foreach (Board board in boards)
		{
			this.boards.Add(board);
			scores[board.shortName] = new List<Entry>();
		}
	}

	public void Start()
	{
		listener.Start();
		Task.Run(Loop);
	}

	public void Stop()
	{
		listener.Close();
	}

	async Task Loop()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;		// stopped
			}
			try
			{
				Answer(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameAnywhereServer: " + e.Message);
			}
		}
	}

	void Answer(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
		if (request.HasEntityBody)
		{
			using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
				fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
		}
		string[] segments = request.Url.Segments;
		string path = segments[segments.Length - 1].Trim('/');

		int status = 200;
		object reply;
		lock (gate)
			reply = Reply(path, fields, ref status);

		byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	object Reply(string path, NameValueCollection fields, ref int status)
	{
		string player = fields["player"];
		if (path == "boards")
		{
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			foreach (Board b in boards)
			{
				list.Add(new Dictionary<string, string> {
					{ "shortName", b.shortName }, { "id", b.id.ToString() }, { "description", b.description },
					{ "unitSingle", b.unitSingle }, { "unitPlural", b.unitPlural }, { "format", b.format },
					{ "decimals", b.decimals.ToString() } });
			}
			return list;
		}
		if (path == "name")
		{
			string name = (fields["name"] ?? "").Trim();
			if (string.IsNullOrEmpty(player) || name == "")
				return Refuse(ref status, 400, "A player and a name are needed.");
			names[player] = name;
			return new Dictionary<string, string> { { "name", name } };
		}
		if (path != "score" && path != "top" && path != "around")
			return Refuse(ref status, 404, "Unknown request: " + path);

		string boardName = fields["board"] ?? "";
		List<Entry> entries;
		if (!scores.TryGetValue(boardName, out entries))
			return Refuse(ref status, 404, "Unknown leaderboard: " + boardName);
		int ownIndex = entries.FindIndex(e => e.player == player);
		if (path == "score")
		{
			if (string.IsNullOrEmpty(player))
				return Refuse(ref status, 400, "A player is needed.");
			int score, userValue;
			if (!int.TryParse(fields["score"], out score))
				return Refuse(ref status, 400, "A whole number score is needed.");
			int.TryParse(fields["value"], out userValue);
			if (ownIndex < 0 || entries[ownIndex].score < score)
			{
				if (ownIndex >= 0)
					entries.RemoveAt(ownIndex);
				// Kept best first; an equal score already there stays ahead.
				int at = entries.FindIndex(e => e.score < score);
				entries.Insert(at < 0 ? entries.Count : at, new Entry { player = player, score = score, userValue = userValue });
			}
			return new Dictionary<string, bool> { { "ok", true } };
		}

		int count;
		if (!int.TryParse(fields["count"], out count) || count <= 0)
			count = 10;
		int first = 0;
		if (path == "around" && ownIndex >= 0)
			first = Math.Max(0, Math.Min(ownIndex - count / 2, entries.Count - count));
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		for (int i = first; i < entries.Count && i < first + count; i++)
		{
			string name;
			rows.Add(new Dictionary<string, object> {
				{ "rank", i + 1 },
				{ "name", names.TryGetValue(entries[i].player, out name) ? name : DefaultName },
				{ "score", entries[i].score },
				{ "isOwnScore", entries[i].player == player } });
		}
		return rows;
	}

	static object Refuse(ref int status, int code, string error)
	{
		status = code;
		return new Dictionary<string, string> { { "error", error } };
	}
}
