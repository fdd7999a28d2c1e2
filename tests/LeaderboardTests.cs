/*
 * Tests the leaderboard code through the game's own screens and through its data classes, using
 * helpers inherited from World. The first test starts a local score server and opens the
 * high-score screen. It then submits scores, renames the player and switches the lists, pointing
 * GameAnywhere.serverURL at an address the test expects to fail and then back, to check how
 * failures are shown and how kept scores are sent later. Its steps depend on order: each list is
 * read only after its fetch finishes, and the "GA_ScoreQueue" PlayerPrefs entry shows which scores
 * are still waiting. The second test checks records written to strings and read back, score
 * formatting, TBUtilities.IntFromString and GA_ScoreCache.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LeaderboardTests : World
{
	/// <summary>
	/// Scans the score scroller for the row carrying LeaderboardOwnScoreItemController and returns
	/// null when the player's own row is not listed, as before any score has been sent.
	/// </summary>
	static LeaderboardOwnScoreItemController Own(LeaderboardController board)
	{
		for (int i = 0; i < board.scoreScroller.Count; i++)
		{
			LeaderboardOwnScoreItemController own = board.scoreScroller.GetItem(i).gameObject.GetComponent<LeaderboardOwnScoreItemController>();
			if (own != null)
				return own;
		}
		return null;
	}

	/// <summary>
	/// A fetch counts as finished once the loading text is hidden, so this follows every refresh or
	/// list switch before rows are read.
	/// </summary>
	static void Loaded(LeaderboardController board)
	{
		FramesUntil(() => !board.loadingText.gameObject.activeSelf);
	}

	[Fact]
	public void HighScoreScreenShowsScoresRenamesAndListsErrors()
	{
		StartServer();
		MenuController menu = OpenMenu();
		menu.OpenHighScores();
		HighScoreScreenController screen = Find<HighScoreScreenController>();
		LeaderboardController board = screen.leaderboard;
		// Two missions are listed; the click goes to the "Button" child of the first item, which
		// opens the board for that mission.
		Assert.Equal(2, screen.missionScroller.Count);
		IUIListObject classic = screen.missionScroller.GetItem(0);
		screen.missionScroller.ClickItem(classic, classic.transform.Find("Button").GetComponent<UIButton>());
		// One frame lets the click start both animations before they are checked.
		Host.Frame();
		Assert.True(screen.instructionText.animation.IsPlaying("LeaderboardDismiss"));
		Assert.True(board.animation.IsPlaying("LeaderboardShow"));
		Loaded(board);
		Assert.Null(Own(board));

		// A refused score stays queued, the next one still goes; the list it lands on is fetched anew.
		GameAnywhere.SendScore(1, "NoSuchBoard", 0);
		GameAnywhere.SendScore(12345, Scenes.Classic, 0);
		// The wait ends when only the refused entry is left in the queue, which means 12345 was
		// sent. The entry joins the board name, the score and the last argument with '|'.
		FramesUntil(() => PlayerPrefs.GetString("GA_ScoreQueue") == "NoSuchBoard|1|0");
		// The list shown was fetched before the score existed, so it must be fetched again.
		board.RefreshScores();
		Loaded(board);
		// The name follows the text before ". ", and it is Anonymous because no rename has
		// happened yet.
		Assert.EndsWith(". Anonymous", Own(board).nameText.Text);
		// 12345 is shown with two decimals, as FormatScore does below with decimals = 2.
		Assert.Equal("123.45 mi", Own(board).scoreText.Text);

		Own(board).editButton.Tap();
		PopupTextEntryController popup = board.nameChangePopup;
		Assert.Equal("Change Name To:", popup.messageText.Text);
		popup.textBox.Text = "Zed";
		popup.textBox.Commit();
		// Committing sets this message at once, before any reply arrives.
		Assert.Equal("Changing Name...", popup.messageText.Text);
		FramesUntil(() => Own(board) != null && Own(board).nameText.Text.EndsWith(". Zed"));
		// A successful rename leaves no one-button popup open.
		Assert.Equal(0, Popup1ButtonController.openPopupCount);

		GameAnywhere.serverURL = "http://localhost:9/";
		Own(board).editButton.Tap();
		popup.textBox.Text = "Bob";
		popup.textBox.Commit();
		// The failure appears in the same popup, with its OK button shown.
		FramesUntil(() => popup.messageText.Text == "Could not contact server, check internet connection.");
		Assert.True(popup.okButton.gameObject.activeSelf);
		// This score is sent while the server cannot be reached; the end of the test expects it to
		// arrive later.
		GameAnywhere.SendScore(99999, Scenes.Classic, 0);
		board.topTenButton.Value = true;
		Loaded(board);
		// A failed list fetch leaves a single item carrying the error text.
		Assert.Equal(1, board.scoreScroller.Count);
		Assert.StartsWith("Could not contact the score server: ", ((UIListItem)board.scoreScroller.GetItem(0)).Text);

		// After a failure OK only closes the popup; the score kept while unreachable goes with the next one.
		GameAnywhere.serverURL = ServerUrl;
		popup.OkButtonPressed();
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
		GameAnywhere.SendScore(5, Scenes.Classic, 0);
		FramesUntil(() => PlayerPrefs.GetString("GA_ScoreQueue") == "NoSuchBoard|1|0");
		board.myScoreButton.Value = true;
		Loaded(board);
		Assert.EndsWith(". Zed", Own(board).nameText.Text);
		// Both 99999 and 5 were sent, and the own row shows 99999 as 999.99. The name stays Zed
		// because the rename to Bob failed.
		Assert.Equal("999.99 mi", Own(board).scoreText.Text);
		Assert.Equal(0, Popup1ButtonController.openPopupCount);
	}

	[Fact]
	public void LeaderboardRecordsReadBackFormatAndCache()
	{
		// All values are strings; the assertion below expects id and decimals to come back as the
		// ints 12 and 2.
		Dictionary<string, object> row = new Dictionary<string, object> {
			{ "shortName", "DOD3_Classic" }, { "id", "12" }, { "description", "Classic" }, { "unitSingle", "mile" },
			{ "unitPlural", "miles" }, { "format", "F" }, { "decimals", "2" } };
		GA_Leaderboard board = GA_Leaderboard.CreateFromString(GA_Leaderboard.LeaderboardFromDictionary(row).WriteToString());
		Assert.Equal(new object[] { 12, "DOD3_Classic", "Classic", "mile", "miles", "F", 2 },
			new object[] { board.id, board.referenceName, board.displayName, board.unitSingle, board.unitPlural, board.format, board.decimals });
		// The score is divided by ten to the power of decimals: 12345 with 2 gives 123.45, and -5
		// gives -0.05 with its sign kept.
		Assert.Equal("123.45", board.FormatScore(12345));
		Assert.Equal("-0.05", board.FormatScore(-5));
		board.decimals = 0;
		Assert.Equal("12345", board.FormatScore(12345));

		GA_ScoreToSubmit score = GA_ScoreToSubmit.CreateFromString(new GA_ScoreToSubmit("DOD3_Demolition", -40, 7).WriteToString());
		Assert.Equal(new object[] { "DOD3_Demolition", -40, 7 }, new object[] { score.leaderboardName, score.score, score.userValue });

		// "F2" gives 2 with 1 as the second argument and 0 with 5, which is past its two
		// characters.
		Assert.Equal(2, TBUtilities.IntFromString("F2", 1));
		// A minus sign directly before the digits is kept, and reading stops at the first
		// non-digit, so "x-17y3" gives -17; in "-x4" the minus is not next to the 4.
		Assert.Equal(-17, TBUtilities.IntFromString("x-17y3"));
		Assert.Equal(4, TBUtilities.IntFromString("-x4"));
		Assert.Equal(0, TBUtilities.IntFromString("F2", 5));

		// Scores are keyed by leaderboard id and score type together. A second AddScores for the
		// same key replaces the first list, and removing one key leaves the lists for the other
		// type and the other id.
		GA_ScoreCache cache = new GA_ScoreCache();
		List<GA_Score> first = new List<GA_Score>(), second = new List<GA_Score>(), local = new List<GA_Score>(), other = new List<GA_Score>();
		cache.AddScores(1, first, GA_ScoreCache.ScoreType.TopScores);
		cache.AddScores(1, local, GA_ScoreCache.ScoreType.LocalScores);
		cache.AddScores(2, other, GA_ScoreCache.ScoreType.TopScores);
		cache.AddScores(1, second, GA_ScoreCache.ScoreType.TopScores);
		Assert.Same(second, cache.GetScores(1, GA_ScoreCache.ScoreType.TopScores).scores);
		cache.RemoveLeaderboard(1, GA_ScoreCache.ScoreType.TopScores);
		Assert.Null(cache.GetScores(1, GA_ScoreCache.ScoreType.TopScores));
		Assert.Same(local, cache.GetScores(1, GA_ScoreCache.ScoreType.LocalScores).scores);
		Assert.Same(other, cache.GetScores(2, GA_ScoreCache.ScoreType.TopScores).scores);
	}
}
