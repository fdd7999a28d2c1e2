using UnityEngine;

/// <summary>
/// Picks the run's mission (the one chosen in the menu, else the default) and its skybox.
/// </summary>
public class MissionSetup : MonoBehaviour
{
	public void Setup()
	{
		if(DriveOrDie.mission == null)
		{
			string missionName = DriveOrDie.playerMissionResourceName;
			if(missionName == null)
			{
				missionName = DriveOrDie.defaultMissionResourceName;
			}
			GameObject missionObject = Resources.Load("Missions/" + missionName) as GameObject;
			DriveOrDie.mission = missionObject.GetComponent<MissionDefinition>();
		}
	}

	public void SetupSkybox()
	{
		if(DriveOrDie.mission.skybox)
		{
			RenderSettings.skybox = DriveOrDie.mission.skybox;
		}
	}
}
