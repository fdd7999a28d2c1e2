using UnityEngine;

public class TemporaryGUIScript : MonoBehaviour {

	private int positionY;
	public PlayerCarControllerC playerCar;
	
	// Use this for initialization
	void Start () {
		// The label sits 98 pixels above the bottom of the screen, set from the height at startup.
		positionY = Screen.height - 48;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI() {
		if(playerCar.isInOncomingLane) {
			GUI.Label(new Rect(16, positionY - 50, 512, 48), "IN ONCOMING LANE!");
		}
	}
}
