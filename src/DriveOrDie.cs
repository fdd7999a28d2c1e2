/*
 * Holds shared game state in static fields and reads and writes the player's saved progress.
 * Money, wrenches and car inventory go through DataLibraryPreferences, while mission scores and
 * the ads flag stay in PlayerPrefs. ConvertPreferencesToDataLibrary copies the older PlayerPrefs
 * money and car-unlock values across once. Car and mission lookups load every prefab under a
 * Resources folder on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
* Dump of code snippets and other random stuff I found useful
*/
public static class DriveOrDie
{
	public static string playerCarResourceName;
	public static string playerMissionResourceName;
	public static string defaultCarResourceName = "010.Buckley";
	public static string defaultMissionResourceName = "010.Classic";
	
	public static MissionDefinition mission  = null;
	public static TrafficController trafficController;
	public static bool startMenuAtMissionScreen = false;
	public static bool startMenuAtBuyGoldScreen = false;
	/// <summary>
	/// Must be assigned before SpawnExplosion is called, since this static field starts out null.
	/// </summary>
	public static EditedObjectPool explosionPool;

	public static List<PowerupType> powerups = new List<PowerupType>();

	public static void SpawnExplosion(UnityEngine.Vector3 position){
		explosionPool.Instantiate(position, Quaternion.identity);
	}

	public static GameObject GetCarObject(string carName) {

		// The path is relative to a Resources folder; the loaded prefab is then cloned, so callers
		// get a scene instance rather than the asset itself.
		GameObject car = Resources.Load("Cars/" + carName) as GameObject;
		car = GameObject.Instantiate( car ) as GameObject;
		return car;
	}

	public static GameObject[] LoadPrefabsFromResources( string resourceFolderName) {
		// LoadAll is filtered to GameObject, so the as-casts below yield the same objects in a
		// typed array.
		UnityEngine.Object[] carObjects = Resources.LoadAll( resourceFolderName, typeof(GameObject));
		GameObject[] cars = new GameObject[carObjects.Length];
		
		for( int i = 0; i < cars.Length; ++i) {
			cars[i] = carObjects[i] as GameObject;
		}
		return cars;
	}
	
	public static GameObject[] GetAllCarObjects( ) {
		return LoadPrefabsFromResources("Cars");
	}
	
	public static GameObject[] GetAllMissionObjects() {
		return LoadPrefabsFromResources("Missions");
	}


	public static bool showingAdWhirl = false;



	//// GAMEVAR ACCESSORS ////////////////////

	public static bool GetFullVersionPurchased() {
		return false;
	}


	public static void ConvertPreferencesToDataLibrary() {

		// A missing flag reads as 0, so the first run converts and later runs skip it.
		bool converted = (DataLibraryPreferences.GetInt("PreferencesConverted") == 1);

		if (!converted) {
			Debug.Log("Converting player preferences to DataLibrary");

			//Money
			int money = PlayerPrefs.GetInt ( "DOD3_Player_Money" );
			DataLibraryPreferences.SetInt( "DOD3_Player_Money", money );
			int totalMoney = PlayerPrefs.GetInt( "DOD3_Total_Money" );
			DataLibraryPreferences.SetInt( "DOD3_Total_Money", totalMoney );


			//Cars
			GameObject[]  allCars = GetAllCarObjects();
			// Each car prefab is expected to carry PlayerCarStats; only unlocked cars get an
			// inventory count of 1, and the others are left untouched.
			foreach(GameObject c in allCars){
				PlayerCarStats car = (PlayerCarStats)c.GetComponent(typeof(PlayerCarStats));

				string inventoryKey = "DOD3_CarInventory_" + car.id;
				bool unlocked = PlayerPrefs.GetInt("DOD3_Car"+car.id+"_Unlocked") > 0;
				if(unlocked){
					DataLibraryPreferences.SetInt( inventoryKey, 1 );
				}

			}



			// Mark converted
			DataLibraryPreferences.SetInt( "PreferencesConverted", 1 ); //tells us this conversion has already been done once
		
		}


	}
	public static bool GetCarUnlocked(int carID) {
		// Stored inventory is checked first; id 0 passes even with no stored count.
		if (GetCarInventory(carID) > 0) {
			return true;
		}
				
		if (carID == 0) {
			//player cannot purchase the first car, every player unlocks it by default;
			return true;
		}
		
		return false;
	}
	
	public static int GetCarInventory(int carID) {
		// Uses the same key format the conversion writes, so converted unlocks count as inventory.
		string key = "DOD3_CarInventory_"+carID;

		return DataLibraryPreferences.GetInt(key);
	}
	
	public static void SetCarInventory(int carID, int newQuantity) {
		string key = "DOD3_CarInventory_"+carID;

		 DataLibraryPreferences.SetInt( key , newQuantity );

	}
	
	public static void AddToCarInventory(int carID, int quantityToAdd) {
		// Read-modify-write on the stored count; a negative quantityToAdd lowers it, with no floor
		// at zero.
		SetCarInventory(carID, GetCarInventory(carID) + quantityToAdd);
	}
	
	public static Dictionary<int, int> GetFullCarInventory(bool onlySwapMobCars=false) {
		GameObject[] cars = GetAllCarObjects();
		Dictionary<int, int> inventory = new Dictionary<int, int>();
		
		foreach (GameObject c in cars) {
			PlayerCarStats car = (PlayerCarStats)c.GetComponent(typeof(PlayerCarStats));

			// Cars whose ForSaleInSwapMob is false are skipped only when the filter is on; Add
			// throws if two prefabs share an id.
			if (onlySwapMobCars && !car.ForSaleInSwapMob) {
				continue;
			} else {
				inventory.Add(car.id, GetCarInventory(car.id));
			}
		}
		
		return inventory;
	}

	





	public static float GetMissionScore(MissionDefinition mission) {
		// Scores use PlayerPrefs directly, not DataLibraryPreferences, and are keyed by mission
		// id.
		string key = "DOD3_Mission" + mission.id + "_Score";
		float score = PlayerPrefs.GetFloat(key);
		return score;
	}
	
	public static void SetMissionScore(MissionDefinition mission, float score) {
		string key = "DOD3_Mission" + mission.id + "_Score";
		PlayerPrefs.SetFloat(key, score);
	}
	
	/// <summary>
	/// Checks thresholds from gold down and returns the first one met, e.g. with gold 1000, silver
	/// 500 and bronze 200, a stored 600 gives Silver.
	/// </summary>
	public static MissionMedal GetMissionMedal(MissionDefinition mission) {
		float score = GetMissionScore(mission);
		
		if (score >= mission.scoreGold) {
			return MissionMedal.Gold;
		}
		else if (score >= mission.scoreSilver) {
			return MissionMedal.Silver;
		}
		else if (score >= mission.scoreBronze) {
			return MissionMedal.Bronze;
		}
		else {
			return MissionMedal.None;
		}
	}
	
	
	public static int GetPlayerMoney() {
		string key = "DOD3_Player_Money";
		  return DataLibraryPreferences.GetInt( key );
	}

	
	public static int GetPlayerWrenches() {
		string key = "DOD3_Player_Wrenches";
		
		return DataLibraryPreferences.GetInt( key ); 
	}
	
	public static void AddPlayerWrenches(int amount) {
		string key = "DOD3_Player_Wrenches";		
		DataLibraryPreferences.SetInt( key , GetPlayerWrenches()+amount) ;
	}
	
	public static void SubtractPlayerWrenches(int amount) {
		AddPlayerWrenches(-amount);
	}
	
	public static void SubtractPlayerMoney(int amount) {
		// A negative amount is handed to AddPlayerMoney as a positive one, so it also raises the
		// lifetime total; the balance may go below zero.
		if (amount < 0) {
			AddPlayerMoney(-amount);
			return;
		}

		string key = "DOD3_Player_Money";
		int money = DataLibraryPreferences.GetInt(key,0);
		
		money -= amount;
		
		DataLibraryPreferences.SetInt( key , money );
	

	}

	
	public static void AddPlayerMoney(int amount) {
		// Negative amounts become a subtraction, which leaves the lifetime total alone; only
		// positive earnings grow DOD3_Total_Money.
		if (amount < 0) {
			SubtractPlayerMoney(-amount);
			return;
		}

		string key = "DOD3_Player_Money";
		string totalKey = "DOD3_Total_Money";
		
		int money = DataLibraryPreferences.GetInt(key,0);
		int totalMoney = DataLibraryPreferences.GetInt(totalKey,0);
	
		
		
		money += amount;
		totalMoney += amount;
		
		DataLibraryPreferences.SetInt( key , money );

		DataLibraryPreferences.SetInt( totalKey , totalMoney );
		
		//report cash back to the feeds
		GameAnywhere.SendScore( totalMoney, "DOD3_MoneyEarned" ,0);  
	}
	
	
	/// <summary>
	/// Uses the same ranking as GetMissionMedal, but for a score passed in rather than the saved
	/// one; a missing mission gives None.
	/// </summary>
	public static MissionMedal CheckMissionMedal(float score, MissionDefinition mission) {
		if (!mission) {
			return MissionMedal.None;
		}
		
		if (score >= mission.scoreBronze) {
			if (score >= mission.scoreSilver) {
				if (score >= mission.scoreGold) {
					return MissionMedal.Gold;
				} else {
					return MissionMedal.Silver;
				}
			} else {
				return MissionMedal.Bronze;
			}
		} else {
			return MissionMedal.None;
		}
	}



	public static bool CheckAdsEnabled() {
		string key = "DOD3_AdsOff";
		// A missing key reads as 0, so ads stay on until TurnAdsOff stores 1.
		int adsOffValue = PlayerPrefs.GetInt(key);
		
		if (adsOffValue > 0) {
			return false;
		}
		
		return true;
	}
	
	public static void TurnAdsOff() {
		string key = "DOD3_AdsOff";
		PlayerPrefs.SetInt(key, 1);
	}

	public static string GetRandomQuote() {
		// The integer overload of Range excludes the upper bound, so quoteNum runs from 0 to 9 and
		// each case below is reachable; the default only guards the switch.
		int quoteNum = UnityEngine.Random.Range(0,10);
		
		switch (quoteNum) {
		case 0:
			return "I drive way too fast to worry about cholesterol.  -Author Unknown";
		case 1:
			return "The idea is to die young as late as possible.  -Ashley Montagu";
		case 2:
			return "Life is too short for traffic.  -Dan Bellack";
		case 3:
			return "I didn't attend the funeral, but I sent a nice letter saying I approved of it.  -Mark Twain";
		case 4:
			return "Nothing in life is certain except death and taxes.  -Benjamin Franklin";
		case 5:
			return "It's not that I'm afraid to die, I just don't want to be there when it happens.  -Woody Allen";
		case 6:
			return "Some men are alive simply because it is against the law to kill them.  -Edward W. Howe";
		case 7:
			return "I want to die like my father, peacefully in his sleep, not screaming and terrified, like his passengers.  -Bob Monkhouse";
		case 8:
			return "When the game is over, the king and the pawn go into the same box  -Italian Proverb";
		case 9:
			return "He was a great patriot, a humanitarian, a loyal friend - provided, of course, that he really is dead.  -Voltaire";
		default:
			return "I drive way too fast to worry about cholesterol.  -Author Unknown";
		}
	}

	public static bool IsMissionUnlocked(MissionDefinition mission){
		return false;
	}
}
