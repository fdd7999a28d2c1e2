using UnityEngine;

public class RampScript : MonoBehaviour {
	
	/// <summary>
	/// Sends Jump to objects on layer 8 that touch it.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (collision.collider.gameObject.layer == 8) {
			collision.collider.gameObject.SendMessage("Jump");
		}
	}
}
