using UnityEngine;

public class BillboardSimple : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		//always rotate to face the main camera
		if(Camera.mainCamera)
		{
			// Checked each frame because the main camera can be missing or can change.
			transform.LookAt( Camera.mainCamera.transform );
		}
	}
}
