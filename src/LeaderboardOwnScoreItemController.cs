/*
 * List item for the player's own score, adding an edit button.
 */
using UnityEngine;

public class LeaderboardOwnScoreItemController : LeaderboardScoreItemController
{
	public UIButton editButton;

	public LeaderboardOwnScoreItemController ()
	{
	}
}
