/*
 * Fills the attached scroll list at Start with one leaderboard item per mission object, in the
 * order DriveOrDie.GetAllMissionObjects returns them.
 */
using UnityEngine;

public class LeaderboardPickerController : MonoBehaviour
{
	public GameObject listItemPrefab;
	private UIScrollList scroller;
	
	void Start()
	{
		scroller = gameObject.GetComponent<UIScrollList>();
		
		FillList();
	}
	
	void FillList()
	{
		scroller.ClearList(true);
		GameObject[] missions = DriveOrDie.GetAllMissionObjects();
		MissionDefinition mission = null;
		foreach(GameObject missionObject in missions)
		{
			mission = missionObject.GetComponent<MissionDefinition>();
			GameObject newItem = (GameObject) Instantiate(listItemPrefab);
			MissionLeaderboardItemController missionItemController = newItem.GetComponent<MissionLeaderboardItemController>();
			
			
			// A missing definition only logs a warning: the loop does not skip the object, and
			// SetMission and AddItem still run for it.
			if(mission == null)
			{
				Debug.LogWarning("MissionPickerController::FillList(): Mission Definition missing for missionObject: " + missionObject.name);
			}
			missionItemController.SetMission(mission);
			
			
			scroller.AddItem(newItem);
		}
	}
}
