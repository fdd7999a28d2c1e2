/*
 * Calls BlowUp on the assigned traffic car when a configured-layer object enters.
 */
using UnityEngine;

public class BlowUpOnEnter : MonoBehaviour {
	
	public TrafficCar theCar;
	public int collideLayer = 11;
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == collideLayer){
			theCar.BlowUp();
		}
	}
}
