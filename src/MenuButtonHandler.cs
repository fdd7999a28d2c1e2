/*
 * Handles the main-menu buttons: Play swaps the buttons for loading text and loads scene 1 in the
 * background, High Score opens the all-time leaderboard, and Tell-a-Friend opens a prefilled HTML
 * email.
 */
using UnityEngine;

public class MenuButtonHandler : MonoBehaviour 
{
	public GameObject playButton;
	public GameObject highScoreButton;
	public GameObject loadingText;
	
	public void PlayClicked()
	{
		Debug.Log("Play Button Clicked!");
		
		playButton.SetActive(false);
		highScoreButton.SetActive(false);
		loadingText.SetActive(true);
		
		Application.LoadLevelAsync(1);
	}
	public void HighscoreClicked()
	{
		Debug.Log("High Score Button Clicked!");
		
		if(GameCenterBinding.isPlayerAuthenticated())
			GameCenterBinding.showLeaderboardWithTimeScope (GameCenterLeaderboardTimeScope.AllTime);
		else
		{
			// Authentication is started and the leaderboard requested at once, without waiting for
			// the result.
			GameCenterBinding.authenticateLocalPlayer();
			GameCenterBinding.showLeaderboardWithTimeScope (GameCenterLeaderboardTimeScope.AllTime);
		}
		
	}
	
	public void TellFriendClicked()
	{
		Debug.Log("Tell-a-Friend Clicked!");
		
		iPhoneShareBinding.SendEmail( "Drankenstein", "Check out this awesome iPhone game I found!  <br/><a href='http://www.google.com'>Drankenstein: Ridin' Fresh</a>", true );
	}
}
