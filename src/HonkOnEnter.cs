/*
 * Passes the car-honk effect with PlayMode.DontPlay to QF_GlobalSound.Play whenever a
 * configured-layer object enters this trigger.
 */
using UnityEngine;

public class HonkOnEnter : MonoBehaviour {
	
	public int collideLayer = 8; //PlayerCar
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == collideLayer){
			 QF_GlobalSound.Play(SoundLibrary.Effect_CarHonk,QF_GlobalSound.PlayMode.DontPlay);
		}

	}
}
