using UnityEngine;

/// <summary>
/// One mission (a prefab under Missions/): how it scores, its medal thresholds, what a run loads and
/// the rules it sets for the run.
/// </summary>
public class MissionDefinition : MonoBehaviour
{
	public enum MissionScoreType { Distance, Kills, GoldPickedUp, BonusGold }

	public int id;
	public string title;
	public MissionScoreType scoreType;
	public float scoreBronze;
	public float scoreSilver;
	public float scoreGold;
	public string scoreFormat;	// e.g. "F2"; its last digit is the decimals the leaderboard stores
	public string scoreUnit;
	public GameObject missionIconPrefab;
	public string leaderboardShortName;

	public bool noGasStations;
	public bool disableTraffic;
	public string trafficControllerPath;
	public string obstacleSpawnerPath;
	public string roadChunksPath;
	public string musicPath;
	public Material skybox;

	public bool penaltyForHittingCones;
	public bool carsExplodeOnContact;
	public bool canBoost = true;
	public DODSpawnType enemyCarSpawnType;

	public void SetupMission(DODGameController game, PlayerCarControllerC player)
	{
		player.penaltyForHittingCones = penaltyForHittingCones;
		player.carsExplodeOnContact = carsExplodeOnContact;
		player.canBoost = canBoost;
		game.enemyCarSpawnType = enemyCarSpawnType;
	}
}
