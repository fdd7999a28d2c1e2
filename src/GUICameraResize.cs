/*
 * Sets this camera's orthographic size from the screen aspect, blending between the two size
 * fields.
 */
using UnityEngine;

public class GUICameraResize : MonoBehaviour {

	private Camera cam;
	public float iPhoneAspectSize = 50.0F;
	public float iPadAspectSize = 56.0F;

	// Use this for initialization
	void Start () {
		cam = gameObject.GetComponent<Camera>();

		float SMALL_ASPECT_RATIO = 3.0F/2.0F;
		float LARGE_ASPECT_RATIO = 4.0F/3.0F;
		float aspect = (float) Screen.width / (float) Screen.height;
		float aspectDiff = aspect - SMALL_ASPECT_RATIO;
		float aspectDiffDiff = LARGE_ASPECT_RATIO - SMALL_ASPECT_RATIO;
		// The fraction is 0 at a 3:2 screen and 1 at 4:3. Wider screens clamp to 0, giving 50,
		// while narrower ones exceed 1: 5:4 gives 1.5 and size 59.
		float percentOfIPad = aspectDiff/aspectDiffDiff;
		if(percentOfIPad < 0)
			percentOfIPad = 0;

		cam.orthographicSize = (iPadAspectSize-iPhoneAspectSize) * percentOfIPad + iPhoneAspectSize;
	}




	
}
