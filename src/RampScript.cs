using UnityEngine;

public class RampScript : MonoBehaviour {
	
	/// <summary>
	/// This nested class sends Jump to objects on layer 8 that touch it.
	/// </summary>
	public class example : MonoBehaviour {
		void OnCollisionEnter(Collision collision) {
			if (collision.collider.gameObject.layer == 8) {
				collision.collider.gameObject.SendMessage("Jump");
			}
		}
	}
}
