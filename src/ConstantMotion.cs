using UnityEngine;

public class ConstantMotion : MonoBehaviour {

	public Vector3 motionPerSecond;
	
	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime keeps the per-second speed independent of frame rate.
		transform.position += motionPerSecond*Time.deltaTime;
	}
}
