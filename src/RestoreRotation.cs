/*
 * Saves the world rotation at Start; Restore puts it back.
 */
using UnityEngine;

public class RestoreRotation : MonoBehaviour {

	Quaternion originalRotation;

	void Start( ) 
	{
		originalRotation = transform.rotation;
	}
	public void Restore( ) 
	{
		transform.rotation = originalRotation;	
	}
}
