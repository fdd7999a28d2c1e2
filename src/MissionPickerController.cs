/*
 * Fills the attached mission list at Start. A mission is unlocked when it is the first valid one
 * or when the previous valid mission has at least a bronze medal. Otherwise its lock text names
 * the previous mission.
 */
using UnityEngine;

public class MissionPickerController : MonoBehaviour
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
		MissionDefinition previousMission = null;
		foreach(GameObject missionObject in missions)
		{
			previousMission = mission;
			mission = missionObject.GetComponent<MissionDefinition>();
			GameObject newItem = (GameObject) Instantiate(listItemPrefab);
			MissionItemController missionItemController = newItem.GetComponent<MissionItemController>();
			
			
			// An object without a MissionDefinition is dropped, and mission is restored. This
			// makes the next item's previous mission the last valid one, not null.
			if(mission == null)
			{
				Debug.LogWarning("MissionPickerController::FillList(): Mission Definition missing for missionObject: " + missionObject.name);
				Destroy(newItem);
				mission = previousMission;
				continue;
			}
			missionItemController.SetMission(mission);
			
			// For example, if the second mission has no medal, the third stays locked and shows
			// the second's title on its lock text.
			if(previousMission == null || DriveOrDie.GetMissionMedal(previousMission) >= MissionMedal.Bronze)
			{
				missionItemController.Unlock();
			}
			else
			{
				// Back of mission item should contain the title of the previous mission
				missionItemController.lockTextMission.Text = previousMission.title;
			}
			
			scroller.AddItem(newItem);
		}
	}
}
