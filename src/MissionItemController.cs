/*
 * Shows one mission entry in the mission picker: its title, best score, lock state and earned
 * medal. SetMission fills the text and hides the medals that don't match the score. Unlock clears
 * the lock flag, moves the lock icon away and adds a copy of the mission icon.
 */
using UnityEngine;

public class MissionItemController : MonoBehaviour 
{
	public MissionDefinition mission;
	
	public SpriteText titleText;
	public SpriteText highScoreText;
	public SpriteText lockTextMission;
	public GameObject missionIconRoot;
	public GameObject lockIcon;
	public GameObject medalGold;
	public GameObject medalSilver;
	public GameObject medalBronze;
	public GameObject medalNone;
	
	float highScore;
	/// <summary>
	/// Starts locked; only Unlock clears it, even when SetMission moves the lock icon aside for a
	/// mission DriveOrDie reports as unlocked.
	/// </summary>
	bool locked = true;
	
	void Start() {
		
		
	}
	
	public bool IsLocked()
	{
		return locked;
	}
	
	public void Unlock()
	{
		locked = false;
		lockIcon.transform.Translate(0, 1000, 1000);
		if(mission.missionIconPrefab)
		{
			GameObject missionIcon = Instantiate(mission.missionIconPrefab) as GameObject;
			missionIcon.transform.parent = missionIconRoot.transform;
			missionIcon.transform.localPosition = Vector3.zero;
		}
	}
	
	private void HideMedals()
	{
		// Hidden objects are moved 1000 units in y and z rather than deactivated. Only the band
		// containing highScore stays. With bronze 100, silver 200 and gold 300, a score of 150
		// keeps only bronze, and 300 or more keeps only gold. A negative score hides medalNone as
		// well.
		if(highScore < 0 || highScore >= mission.scoreBronze)
		{
			medalNone.transform.Translate(0, 1000, 1000);
		}
		
		if(highScore < mission.scoreBronze || highScore >= mission.scoreSilver)
		{
			medalBronze.transform.Translate(0, 1000, 1000);
		}
		
		if(highScore < mission.scoreSilver || highScore >= mission.scoreGold)
		{
			medalSilver.transform.Translate(0, 1000, 1000);
		}
		
		if(highScore < mission.scoreGold)
		{
			medalGold.transform.Translate(0, 1000, 1000);
		}
	}
	
	public void SetMission(MissionDefinition newMission)
	{
		mission = newMission;
		highScore = DriveOrDie.GetMissionScore(mission);
		titleText.Text = mission.title;
		highScoreText.Text = highScore.ToString(mission.scoreFormat) + " " + mission.scoreUnit;
		
		if(DriveOrDie.IsMissionUnlocked(mission))
		{
			lockIcon.transform.Translate(0, 1000, 1000);
		}
		
		HideMedals();
	}
	
}
