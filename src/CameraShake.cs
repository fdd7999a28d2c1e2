/*
 * Shakes the object by jittering its local position around the spot recorded in Start, then puts
 * it back.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private Vector3 returnPosition;

	void Start(){
		returnPosition = this.transform.localPosition;
	}

	public void Shake(float shakeP, float shakeTime){
		StartCoroutine(ShakeThread(shakeP,shakeTime));
	}

	IEnumerator ShakeThread(float shakeP, float shakeTime){
		float startTime = Time.time;
		// Overlapping shakes each run; whichever ends first snaps back to returnPosition while the
		// other keeps jittering.
		while(Time.time < startTime+shakeTime){
			this.transform.localPosition = returnPosition + Random.insideUnitSphere * shakeP;
			yield return null;
		}
		this.transform.localPosition = returnPosition;
	}
}
