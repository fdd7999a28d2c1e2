// Stand-in for the iOS Game Center plugin: sign in and the achievement and leaderboard screens, logged.
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

public static class GameCenterBinding
{
	// False until authenticateLocalPlayer is called; a test may reset it.
	public static bool authenticated;

	public static bool isPlayerAuthenticated()
	{
		return authenticated;
	}

	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenterBinding.authenticateLocalPlayer");
		authenticated = true;
	}

	public static void showAchievements()
	{
		Debug.Log("GameCenterBinding.showAchievements");
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenterBinding.showLeaderboardWithTimeScope " + timeScope);
	}
}
