/*
 * Keeps one camera object from the list active, switching off the last one it set.
 */
using UnityEngine;

public class SwitchCamera : MonoBehaviour
{
	public GameObject[] cameras;
	public int currentCamera = 0;
	private GameObject curCam;
	public void SetActiveCamera(int cameraIndex){
		if(cameras.Length == 0) {
			return;
		}
		// Wraps the index, so with 3 cameras an index of 3 becomes 0.
		currentCamera = cameraIndex % cameras.Length;
		if(curCam != null) {
			curCam.SetActive(false);
		}
		curCam = cameras[currentCamera];
		curCam.SetActive(true);
		
	}
	
	public void NextCamera(){
		SetActiveCamera(currentCamera + 1);
	}
}
