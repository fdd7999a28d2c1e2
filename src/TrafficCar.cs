/*
 * Drives one pooled traffic car. It swaps between two detail models by height and by distance
 * ahead of the camera, advances along z at a speed set from outside, runs a timed lane-change
 * coroutine, and launches itself when blown up. TrafficController sets lane, speed, state and
 * goalRotation, then calls MoveForward each frame. The null check on carTransform skips all
 * movement until Start has cached it.
 */
using UnityEngine;
using System.Collections;

public class TrafficCar : MonoBehaviour {
	
	public int lane;
	public CarAction state;
	public float currentSpeed;
	public Transform cameraTransform;
	
	public GameObject lowLOD;
	public GameObject highLOD;
	/// <summary>
	/// Starts true, so the first Update switches a close or airborne car to the high model.
	/// </summary>
	private bool isLowLOD = true;
	
	private Transform carTransform;
	
	public Quaternion goalRotation;
	
	// Use this for initialization
	void Start () {
		carTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// A car above y 2, such as one lifted to y 5 by BlowUp, always shows the high model. On
		// the ground, a car more than 140 units ahead of the camera in z uses the low model.
		if(carTransform.position.y > 2) {
			if(isLowLOD) {
				setToHighLOD();
			}
		} else {
			if(carTransform.position.z - cameraTransform.position.z > 140) {
				if(!isLowLOD) {
					setToLowLOD();
				}					
			} else {
				if(isLowLOD) {
					setToHighLOD();
				}
			}
		}
	}
	
	public void setToLowLOD() {
		highLOD.SetActive(false);
		lowLOD.SetActive(true);
		isLowLOD = true;
	}
	
	public void setToHighLOD() {
		lowLOD.SetActive(false);
		highLOD.SetActive(true);
		isLowLOD = false;
	}
	
	public void MoveForward() {
		if(carTransform) {
			if(state == CarAction.dead) {
				return;
			}
			
			carTransform.position += new Vector3(0, 0, currentSpeed * Time.deltaTime);
			if(state == CarAction.cruising) {
				// Only cruising cars ease back toward goalRotation, at 50 degrees per second;
				// during a lane change the coroutine owns the rotation.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, goalRotation, Time.deltaTime * 50);
			}
		}
	}
	
	public void BlowUp() {
		if(state == CarAction.dead) {
			return;
		}
		DriveOrDie.SpawnExplosion(transform.position);
		gameObject.layer = 1;
		transform.position = new Vector3(transform.position.x, 5, transform.position.z);
		rigidbody.AddForceAtPosition(Vector3.up * 250 + Vector3.forward * 150, transform.position, ForceMode.Impulse);
		state = CarAction.dead;
		// Ends any lane change in progress, so it cannot later restore the rotation or set state
		// back to cruising.
		StopAllCoroutines();
	}
	
	public void ChangeLanes(int newLane, float newX) {
		if(state != CarAction.cruising) {
			return;
		}
		StartCoroutine(ChangeLaneThread(newLane, newX));
	}
	
	IEnumerator ChangeLaneThread(int newLane, float newX) {
		state = CarAction.changingLanes;
		Quaternion initialRotation = transform.rotation;
		float startX = transform.position.x;
		float xMovement = newX-startX;
		lane = newLane;
		
		// The sign flips for cars with negative speed, which travel toward -z. For example, a car
		// moving toward +x at speed -38 gets dir -1.
		float dir = xMovement > 0 ? 1 : -1;
		if(currentSpeed < 0) {
			dir *= -1;
		}
		
		// Runs for about one second: x moves linearly from startX toward newX while yaw follows
		// one sine period, turning out and then back. Afterwards it snaps to newX and the saved
		// rotation.
		for(float t = 0; t < 1f; t+=Time.deltaTime) {
			transform.Rotate(0, Mathf.Sin(t*2*3.1415f) * dir * 30 * Time.deltaTime, 0 );
			transform.position = new Vector3(startX + xMovement * t, transform.position.y, transform.position.z);
			yield return null;
		}
		transform.position = new Vector3(newX, transform.position.y, transform.position.z);
		transform.rotation = initialRotation;
		state = CarAction.cruising;
	}
	
	void OnCollisionEnter( Collision collision ) {
		if( collision.collider.gameObject.layer == 8 ) {
			DriveOrDie.trafficController.ChangeToRandomLane(this);
		}
	}
}
