/*
 * Shows a mission's leaderboard in a scroll list and lets the player rename their own entry.
 * SetMission stores the mission and runs a coroutine that dismisses the board if it is shown,
 * refreshes it, then plays the show animation. RefreshScores asks GameAnywhere for local or top
 * scores, depending on which radio button is on. ScoreListDelegate fills the list with either
 * error lines or score items. An own-score item's edit button opens the name popup, and a
 * successful rename clears the score cache and refreshes the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardController : MonoBehaviour 
{
	public UIScrollList scoreScroller;
	public UIRadioBtn myScoreButton;
	public UIRadioBtn topTenButton;
	public SpriteText loadingText;
	public PopupTextEntryController nameChangePopup;
	
	public GameObject scorePrefab;
	public GameObject ownScorePrefab;
	
	/// <summary>
	/// Set only by SetMission. RefreshScores and AddScore dereference it, so a mission must be set
	/// before either runs.
	/// </summary>
	MissionDefinition mission;
	/// <summary>
	/// True once the show animation has been started; ChangeLeaderboard reads it to decide whether
	/// to play the dismiss clip first.
	/// </summary>
	bool isOnscreen;
	
	enum ScoreMode
	{
		None,
		MyScore,
		TopTen
	}
	/// <summary>
	/// Starts in MyScore; SetScoreMode stores the mode it is given and selects its button.
	/// </summary>
	ScoreMode scoreMode = ScoreMode.MyScore;
	
	void Start() 
	{
		// Both buttons share one handler, which reloads the list for whichever button is now on.
		myScoreButton.SetValueChangedDelegate(RadioButtonChangedDelegate);
		topTenButton.SetValueChangedDelegate(RadioButtonChangedDelegate);
	}
	
	public void RadioButtonChangedDelegate(IUIObject obj)
	{
		loadingText.gameObject.SetActive(true);
		RefreshScores();
	}
	
	void AddErrorMessage(string error)
	{
		GameObject newItem = new GameObject("ErrorMessage");
		UIListItem item = newItem.AddComponent<UIListItem>();
		item.Text = " ";	// This sets up the textobj
		item.TextObj.SetCharacterSize(8);
		item.TextObj.multiline = true;
		// Wraps the error text at the list's visible width.
		item.TextObj.maxWidth = scoreScroller.viewableArea.x;
		item.Text = error;
		scoreScroller.AddItem(newItem);
	}
	
	void AddScore(GA_Score score)
	{
		GameObject newItem;
		// Own scores use a separate prefab whose edit button opens the rename popup. Both prefabs
		// must carry a LeaderboardScoreItemController, which the own-score subclass satisfies.
		if(score.isOwnScore)
		{
			newItem = Instantiate(ownScorePrefab) as GameObject;
			LeaderboardOwnScoreItemController itemController = newItem.GetComponent<LeaderboardOwnScoreItemController>();
			itemController.editButton.AddValueChangedDelegate(NameChangeButtonPressed);
		}
		else
			newItem = Instantiate(scorePrefab) as GameObject;
		
		LeaderboardScoreItemController scoreController = newItem.GetComponent<LeaderboardScoreItemController>();
		scoreController.SetScore(score, mission);
		scoreScroller.AddItem(newItem);
	}
	
	public void RefreshScores()
	{
		// Clears old items at once, so stale scores are not shown while the request is pending.
		scoreScroller.ClearList(true);
		loadingText.gameObject.SetActive(true);
		
		// If neither radio button is on, no request is made and only the list is cleared.
		if(myScoreButton.Value)
		{
			// The local request asks for 10 entries; both requests answer through
			// ScoreListDelegate.
			GameAnywhere.RequestLocalScores(mission.leaderboardShortName, ScoreListDelegate, 10);
		}
		else if(topTenButton.Value)
		{
			GameAnywhere.RequestTopScores(mission.leaderboardShortName, ScoreListDelegate);
		}
	}
	
	public void ScoreListDelegate(List<GA_Score> scores, List<string> errors)
	{
		loadingText.gameObject.SetActive(false);
		// Clearing again means overlapping requests each replace the list instead of appending to
		// it.
		scoreScroller.ClearList(true);
		
		// Errors take precedence: when an error list arrives, any scores are ignored.
		if(errors != null) // Error retrieving scores
		{
			foreach(string errorString in errors)
			{
				AddErrorMessage(errorString);
			}
		}
		else if(scores != null)
		{
			foreach(GA_Score score in scores)
			{
				AddScore(score);
			}
		}
	}
	
	void SetScoreMode(ScoreMode newMode)
	{
		scoreMode = newMode;
		switch(scoreMode)
		{
		case ScoreMode.MyScore:
			myScoreButton.Value = true;
			break;
		
		case ScoreMode.TopTen:
			topTenButton.Value = true;
			break;
		}
	}
	
	public void SetMission(MissionDefinition newMission)
	{
		mission = newMission;
		
		Debug.Log("Setting leaderboard to: " + newMission.title);
		StartCoroutine(ChangeLeaderboard());
	}
	
	IEnumerator ChangeLeaderboard()
	{
		if(isOnscreen)
		{
			// Waits for the dismiss clip's full length, so the list changes while the board is
			// away.
			animation.Play("LeaderboardDismiss");
			yield return new WaitForSeconds(animation["LeaderboardDismiss"].length);	
			isOnscreen = false;				
		}
		RefreshScores();
		animation.Play("LeaderboardShow");	
		isOnscreen = true;
	}
	
	
	void NameChangeButtonPressed(IUIObject obj)
	{
		
		// nameChangePopup is typed as PopupTextEntryController, so this runs that class's Reset.
		// It restores both buttons and an empty, visible text box that an earlier NameChanged may
		// have hidden.
		nameChangePopup.Reset();
		
		nameChangePopup.messageText.Text = "Change Name To:";
		// With this off, OK leaves the popup open, so NameChanged can show progress in it.
		nameChangePopup.closeOnOkPressed = false;
		nameChangePopup.Open();
	}
	
	
	void NameChanged()
	{
		// OK after a failure only closes the popup (closeOnOkPressed is set only then).
		if(nameChangePopup.closeOnOkPressed)
			return;
		// Removes all input while waiting for the server callback.
		nameChangePopup.HideAllButtons();
		nameChangePopup.HideTextbox();
		nameChangePopup.messageText.Text = "Changing Name...";
		
		GameAnywhere.SetAnonymousName(nameChangePopup.textBox.Text, AnonymousNameChangeDelegate);
	}
	
	
	public void AnonymousNameChangeDelegate(string newName, bool success)
	{
		if(success)
		{
			nameChangePopup.Close();
			// The score cache is cleared before RefreshScores, so the list is requested again
			// after the rename.
			GameAnywhere.ClearScoreCache();
			RefreshScores();
		}
		else
		{
			nameChangePopup.messageText.Text = "Could not contact server, check internet connection.";
			nameChangePopup.ShowOkButton();
			// The next OK press now closes the popup, and NameChanged returns early.
			nameChangePopup.closeOnOkPressed = true;
		}
	}
}
