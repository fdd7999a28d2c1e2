/*
 * Patrols AutoWayPoint nodes without a CharacterController, writing transform.position directly
 * each frame. Patrol starts once from Start and runs for the object's lifetime. Touching an object
 * tagged Player sets a Rigidbody velocity, hands over to the ragdoll and destroys this object.
 * Speed is reported through SendMessage("SetSpeed") for a sibling animation script.
 */
using UnityEngine;
using System;
using System.Collections;

public class AIPassiveNoC : MonoBehaviour {


	public Transform target;

	public RagdollInstantiator ragdoll;

	public float speed = 3.0f;
	public float rotationSpeed = 5.0f;
	public float shootRange = 15.0f;
	public float attackRange = 30.0f;
	public float shootAngle = 4.0f;
	public float dontComeCloserRange = 5.0f;
	public float delayShootTime = 0.35f;
	public float pickNextWaypointDistance = 2.0f;
	public int Health=1;

	// Use this for initialization
	private void Start () {
		StartCoroutine(Patrol());
	}

	private IEnumerator Patrol () {
		var curWayPoint = AutoWayPoint.FindClosest(transform.position);
		while (true) {
			var waypointPosition = curWayPoint.transform.position;
			// Within pickNextWaypointDistance, 2 by default, the next waypoint is chosen, though
			// this frame still moves toward the old one.
			if (Vector3.Distance(waypointPosition, transform.position) < pickNextWaypointDistance) {
				curWayPoint = PickNextWaypoint(curWayPoint);
			}
			MoveTowards(waypointPosition);
			yield return null;
		}
	}

	private bool CanSeeTarget () {
		if (Vector3.Distance(transform.position, target.position) > attackRange) {
			return false;
		}
			
		return false;
	}

	void ApplyDamage( int damage )
	{
		Die();
	}

	void Die()
	{
		ragdoll.Die();
		Destroy(gameObject);
	}

	/// <summary>
	/// Waits delayShootTime before sending Fire to this object and its children, then waits the
	/// rest of the shoot clip's length.
	/// </summary>
	private IEnumerator Shoot () {
		animation.CrossFade("shoot", 0.3f);
		yield return new WaitForSeconds(delayShootTime);
		BroadcastMessage("Fire");
		yield return new WaitForSeconds(animation["shoot"].length - delayShootTime);
	}

	private void RotateTowards ( Vector3 position ) {
		SendMessage("SetSpeed", 0.0f, SendMessageOptions.RequireReceiver);
		
		var direction = position - transform.position;
		direction.y = 0;
		if (direction.magnitude < 0.1) {
			return;
		}

		transform.rotation = 
			Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}

	void HearGun()
	{
		// 3.5 is above AIAnimation's default panic threshold of 3.1 when the character moves
		// straight at its goal.
		speed = 3.5f;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{

			Vector3 moveDirection = new Vector3(0,.2f,2.0f);
			// Assigned through the rigidbody property, so this object needs a Rigidbody component.
			rigidbody.velocity = moveDirection;
			ragdoll.Die();
			Destroy(gameObject);
		}
	}

	private void MoveTowards ( Vector3 position ) {
		var direction = position - transform.position;
		direction.y = 0;
		// Stops within half a unit of the goal, measured horizontally.
		if (direction.magnitude < 0.5) {
			SendMessage("SetSpeed", 0.0f, SendMessageOptions.RequireReceiver);
			return;	
		}

		transform.rotation = 
			Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

		var forward = transform.TransformDirection(Vector3.forward);
		// Clamped cosine between facing and goal direction: 1 when aligned, 0 when the goal is
		// beside or behind.
		float curSpeed = Vector3.Dot(forward, direction.normalized);
		curSpeed = Mathf.Clamp01(curSpeed);
		
		// Because this is a displacement for one frame, the per-second speed is multiplied by
		// deltaTime: 3 * 1 * 0.02 = 0.06 units at 50 fps.
		direction = forward * speed * curSpeed * Time.deltaTime;
		// Displacement ignores collisions: speed 3 moves 3 units a second.
		transform.position += direction;
		SendMessage("SetSpeed", speed * curSpeed, SendMessageOptions.DontRequireReceiver);
	}

	private AutoWayPoint PickNextWaypoint (AutoWayPoint currentWaypoint) {
		var forward = transform.TransformDirection(Vector3.forward);
		var closestWaypoint = currentWaypoint;
		// −10 lies below any unit dot product, so the first neighbour other than the current
		// waypoint is accepted first and the best-aligned one wins.
		var closestAngularDistance = -10.0f;
		foreach (AutoWayPoint connectedWaypoint in currentWaypoint.connected) {
			var direction = 
				Vector3.Normalize(connectedWaypoint.transform.position - transform.position);
			var angularDistance = Vector3.Dot(direction, forward);
			if (angularDistance > closestAngularDistance
				&& connectedWaypoint != currentWaypoint) {
				closestAngularDistance = angularDistance;
				closestWaypoint = connectedWaypoint;
			}
		}
		return closestWaypoint;
	}
}
