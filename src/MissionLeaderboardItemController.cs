/*
 * Sets up a leaderboard picker item from a mission: its title and, if the mission has an icon
 * prefab, a copy under missionIconRoot at zero local position and unit scale.
 */
using UnityEngine;

public class MissionLeaderboardItemController : MonoBehaviour 
{
	public MissionDefinition mission;
	public SpriteText titleText;
	public GameObject missionIconRoot;
	
	public void SetMission(MissionDefinition newMission)
	{
		mission = newMission;
		titleText.Text = mission.title;
		if(mission.missionIconPrefab)
		{
			GameObject missionIcon = Instantiate(mission.missionIconPrefab) as GameObject;
			missionIcon.transform.parent = missionIconRoot.transform;
			missionIcon.transform.localPosition = Vector3.zero;
			missionIcon.transform.localScale = Vector3.one;
		}
	}
}
