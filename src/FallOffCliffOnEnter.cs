/*
 * Calls DieSoftly on a PlayerCarControllerC that enters this trigger, but only if its object is on
 * the configured layer.
 */
using UnityEngine;

public class FallOffCliffOnEnter : MonoBehaviour {
	public int collideLayer = 8;
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == collideLayer){
			PlayerCarControllerC player = other.gameObject.GetComponent<PlayerCarControllerC>();
			if(player) {
				player.DieSoftly();
			}
		}
	}
}
