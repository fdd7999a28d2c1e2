/*
 * Switches the GameObject this component is attached to on with StartShots and off with
 * Deactivate.
 */
using UnityEngine; using System.Collections; 
public class TapToShoot : MonoBehaviour{ 
	void StartShots(){ 
		gameObject.SetActive(true); 
	}
	void Deactivate(){ 
		gameObject.SetActive(false); 
	} 
}
