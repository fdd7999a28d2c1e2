/*
 * Publishes this object's EditedObjectPool through DriveOrDie.explosionPool when the scene starts.
 */
using UnityEngine;

public class DriveOrDieExplosionPool : MonoBehaviour {
	
	void Start() {
		DriveOrDie.explosionPool = gameObject.GetComponent<EditedObjectPool>();
	}
}
