/*
 * Places a popup next to a target object, as seen from a GUI camera, then drifts it and hides it.
 * PositionOnGUI needs targetObject, guiCamera and textObject assigned. It starts RiseUp, which
 * moves the popup every frame and deactivates it once lifespan runs out.
 */
using UnityEngine;
using System.Collections;

public class BonusPopupController : MonoBehaviour {

	public GameObject targetObject;
	public Camera guiCamera;
	public Vector3 targetObjectOffset = new Vector3(0,-20,0); // override where it shows up.

	public bool resetX;
	public bool resetY;
	public bool resetZ;

	public float lifespan = 2.0f;
	public Vector3 riseSpeed = new Vector3(0, -20, 0);

	public SpriteText textObject;

	public void SetText( string newText ){
		textObject.Text = newText;
	}

	public void PositionOnGUI(){
		
		transform.position = guiCamera.transform.InverseTransformPoint( targetObject.transform.position );
		
		// Each reset flag zeroes its axis before the offset is added, so that axis ends at exactly
		// the offset value.
		float finalLocalX = (resetX) ? 0 : transform.localPosition.x;
		float finalLocalY = (resetY) ? 0 : transform.localPosition.y;
		float finalLocalZ = (resetZ) ? 0 : transform.localPosition.z;

		finalLocalX += targetObjectOffset.x;
		finalLocalY += targetObjectOffset.y;
		finalLocalZ += targetObjectOffset.z;

		transform.localPosition = new Vector3(finalLocalX, finalLocalY, finalLocalZ);

		textObject.animation.Play();

		StartCoroutine(RiseUp());

	}

	IEnumerator RiseUp(){
		
		// With the defaults, lifespan 2 and riseSpeed y -20 move the popup about 40 units down in
		// local y before it is deactivated.
		float endTime = Time.time + lifespan;
		
		while (Time.time < endTime){
			
			gameObject.transform.localPosition += riseSpeed * Time.deltaTime;
			
			yield return null;
		}
		
		gameObject.SetActive(false);
		
		yield return null;	
	}



}
