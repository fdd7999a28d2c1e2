/*
 * Exercises the DriveOrDie progress store directly: money and wrenches, car inventory, mission
 * scores and medals, and the ads flag. Mission builds a MissionDefinition with given bronze,
 * silver and gold thresholds under a fixed id, so a score saved for one instance is read back
 * through the next.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : World
{
	static MissionDefinition Mission(float bronze, float silver, float gold)
	{
		MissionDefinition mission = new GameObject("Mission").AddComponent<MissionDefinition>();
		mission.id = 5;
		mission.scoreBronze = bronze;
		mission.scoreSilver = silver;
		mission.scoreGold = gold;
		return mission;
	}

	[Fact]
	public void MoneyRoutesNegativeAmountsAndOnlyGainsRaiseTheLifetimeTotal()
	{
		// Trace: 100 - 30 = 70, subtracting -20 gives 90, adding -50 gives 40 and subtracting 100
		// gives -60, so the balance may go negative. The lifetime total is 120, so the -20
		// subtract counted as a gain of 20 while the -50 add did not lower it.
		DriveOrDie.AddPlayerMoney(100);
		DriveOrDie.SubtractPlayerMoney(30);
		Assert.Equal(70, DriveOrDie.GetPlayerMoney());
		DriveOrDie.SubtractPlayerMoney(-20);
		Assert.Equal(90, DriveOrDie.GetPlayerMoney());
		DriveOrDie.AddPlayerMoney(-50);
		DriveOrDie.SubtractPlayerMoney(100);
		Assert.Equal(-60, DriveOrDie.GetPlayerMoney());
		Assert.Equal(120, DataLibraryPreferences.GetInt("DOD3_Total_Money"));

		DriveOrDie.AddPlayerWrenches(5);
		DriveOrDie.SubtractPlayerWrenches(2);
		Assert.Equal(3, DriveOrDie.GetPlayerWrenches());
	}

	[Fact]
	public void CarsOpenByInventoryAndCarZeroAlways()
	{
		// Car 0 stays unlocked even with its inventory pushed to -1. Other cars need a positive
		// count, so -1 locks car 1 again.
		Assert.True(DriveOrDie.GetCarUnlocked(0));
		Assert.False(DriveOrDie.GetCarUnlocked(1));
		DriveOrDie.AddToCarInventory(1, 1);
		Assert.True(DriveOrDie.GetCarUnlocked(1));
		DriveOrDie.AddToCarInventory(1, -2);
		DriveOrDie.AddToCarInventory(0, -1);
		Assert.Equal(-1, DriveOrDie.GetCarInventory(1));
		Assert.False(DriveOrDie.GetCarUnlocked(1));
		Assert.True(DriveOrDie.GetCarUnlocked(0));
	}

	[Fact]
	public void MedalsFollowTheThresholds()
	{
		// Thresholds are inclusive: with bronze at 0, an unplayed score of 0 is already bronze. A
		// score of 1 is bronze and 3 is gold, while 0.9 is none, and a null mission gives None.
		Assert.Equal(MissionMedal.Bronze, DriveOrDie.GetMissionMedal(Mission(0, 2, 3)));
		MissionDefinition mission = Mission(1, 2, 3);
		Assert.Equal(0, DriveOrDie.GetMissionScore(mission));
		Assert.Equal(MissionMedal.None, DriveOrDie.GetMissionMedal(mission));
		DriveOrDie.SetMissionScore(mission, 2);
		Assert.Equal(MissionMedal.Silver, DriveOrDie.GetMissionMedal(mission));
		DriveOrDie.SetMissionScore(mission, 3.5f);
		Assert.Equal(MissionMedal.Gold, DriveOrDie.GetMissionMedal(mission));

		Assert.Equal(MissionMedal.None, DriveOrDie.CheckMissionMedal(0.9f, mission));
		Assert.Equal(MissionMedal.Bronze, DriveOrDie.CheckMissionMedal(1, mission));
		Assert.Equal(MissionMedal.Silver, DriveOrDie.CheckMissionMedal(2.5f, mission));
		Assert.Equal(MissionMedal.Gold, DriveOrDie.CheckMissionMedal(3, mission));
		Assert.Equal(MissionMedal.None, DriveOrDie.CheckMissionMedal(100, null));
	}

	[Fact]
	public void AdsStayOnUntilTurnedOffAndFullVersionStaysUnbought()
	{
		Assert.True(DriveOrDie.CheckAdsEnabled());
		DriveOrDie.TurnAdsOff();
		Assert.False(DriveOrDie.CheckAdsEnabled());
		Assert.False(DriveOrDie.GetFullVersionPurchased());
	}
}
