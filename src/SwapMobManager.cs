using UnityEngine;

public class SwapMobManager : MonoBehaviour {
	public int gameID;
	public bool debugLogging = false;
	public string secretKey;
	public string currencyName;
	
	private static AndroidJavaClass mSwapMobPluginClass;
	private static AndroidJavaObject mSwapMobPlugin;
	
	// To pass out the Unity Activity to the SDK
	private static AndroidJavaObject mActivity;
	
	// the plugin instance.
	static SwapMobManager instance;
	
	// On App Startup it searches for this object
	void Start(){
		if (debugLogging) 
	    {
	      Debug.Log("SwapMobManager: Start() called");
	    }
	    instance = this; // need a reference to myself for calls to the main Unity thread.
	    
	    // The name of the gameObject in the scene must be the same as what the plugin expects.
	    if (gameObject.name != "SwapMobManager") 
	    {
	      Debug.LogError("SwapMobManager: Game object name must be SwapMobManager");
	    }
	    
	    mSwapMobPluginClass = new AndroidJavaClass("com.swapmob.unityplugin.SwapMobPlugin");
		// The plugin object is fetched from its static INSTANCE accessor and kept for later calls.
		mSwapMobPlugin = mSwapMobPluginClass.CallStatic<AndroidJavaObject>("INSTANCE");
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		mSwapMobPlugin.Call("Initialize", mActivity);
	}
	
	// magic name from plugin.
    public void onItemQuantityChange(string response) {
    	// Expects "itemId|quantity", e.g. "7|2" adds 2 of item 7. Both parts must parse as ints,
    	// or int.Parse throws.
    	var Response = response.Split('|');
    	var itemId = Response[0];
    	var quantity = Response[1];
    	print("onItemQuantityChange:"+Response[1]);
    	DriveOrDie.AddToCarInventory(int.Parse(itemId), int.Parse(quantity));
   
    	// Requires a scene object named MenuController; if Find returns null, this line throws.
    	MenuController menuController = GameObject.Find("MenuController").GetComponent<MenuController>();
       	menuController.UpdateCarLocks();
    }

    // Callback where the plugin reports a change in the user's credits.
   	public void onCreditChange(string response) {
    	string credits = response;
    	print("onCreditChange:"+response);
    	// The response must be a plain integer string.
    	DriveOrDie.AddPlayerWrenches(int.Parse(credits));
    	MenuController menuController = GameObject.Find("MenuController").GetComponent<MenuController>();
       	menuController.UpdatePlayerGold();
    }
	
	/// <summary>
	/// Ids and quantities become parallel comma lists: ids {3,5} with quantities {1,2} give "3,5"
	/// and "1,2". The arrays must be non-empty, quantities at least as long as ids, and Start must
	/// have run.
	/// </summary>
	public static void CreateIntent(int userCurrentCredits,int[] listOfItemId, int[] listOfItemQuantity) {
		var itemes = listOfItemId[0].ToString();
		var qty = listOfItemQuantity[0].ToString();
		for(int i = 1; i < listOfItemId.Length; i++) {
			itemes+=","+listOfItemId[i];
			qty+=","+listOfItemQuantity[i];
		}
		mSwapMobPlugin.Call("CreateIntent", mActivity, userCurrentCredits, itemes, qty  ,instance.gameID ,instance.secretKey , instance.currencyName);
	}
}
