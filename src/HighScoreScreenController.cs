/*
 * Shows the leaderboard for whichever mission the player picks from a scroll list, and hides the
 * instruction text on the first pick.
 */
using UnityEngine;
using JsonFx.Json;

public class HighScoreScreenController : MonoBehaviour {

	public UIScrollList missionScroller;
	public LeaderboardController leaderboard;

	public SpriteText instructionText;

	/// <summary>
	/// Stays false until the first pick, so the dismiss animation plays only once.
	/// </summary>
	private bool leaderboardVisible;

	// Use this for initialization
	void Start () {
		missionScroller.SetValueChangedDelegate(MissionChangedDelegate);
	}
	
	public void MissionChangedDelegate(IUIObject obj) {
		GameObject g = missionScroller.LastClickedControl.gameObject;
		// The mission item component sits on the clicked control's parent, not on the control
		// itself.
		MissionLeaderboardItemController mi = g.transform.parent.gameObject.GetComponent<MissionLeaderboardItemController>();

		if (!leaderboardVisible) {
			instructionText.animation.Play("LeaderboardDismiss");
			leaderboardVisible = true;
		}

		leaderboard.SetMission(mi.mission);
	}
}
