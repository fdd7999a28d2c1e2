/*
 * Turns the speed that the AI movement scripts send through SetSpeed into a looping legacy
 * animation, from idle through walk and run to run_panic.
 */
using UnityEngine;

public class AIAnimation : MonoBehaviour {

	public float minimumPanicSpeed = 3.1f;
	public float minimumRunSpeed = 2.0f;
	public float minimumWalkSpeed = 1.0f;

	// Use this for initialization
	private void Start () {
		animation.wrapMode = WrapMode.Loop;
		// Layer −1 is below the default layer 0, so clips left on layer 0, such as shoot, override
		// these loops.
		animation["idle"].layer = -1;
		animation["walk"].layer = -1;
		animation["run"].layer = -1;
		animation.Stop();
	}
	
	private void SetSpeed (float speed) {
		if (speed > minimumPanicSpeed) {
			animation.CrossFade("run_panic");
		} else if (speed > minimumRunSpeed) {
			animation.CrossFade("run");
		} else if (speed > minimumWalkSpeed) {
			animation.CrossFade("walk");
		} else {
			animation.CrossFade("idle");
		}
	}

}
