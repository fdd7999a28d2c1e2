/*
 * On each enable, marks its lane blocked at this object's truncated z position.
 */
using UnityEngine;

public class LaneBlocker : MonoBehaviour {

	public int LaneInteger;
	
	public void OnEnable () {
		DriveOrDie.trafficController.BlockLane(LaneInteger, (int)transform.position.z);
	}
}
