/*
 * Patrols a graph of AutoWayPoint nodes with a CharacterController and falls into a ragdoll when
 * the player's car hits it. The patrol coroutine is started by name in OnEnable and stopped in
 * OnDisable. Death deactivates the object rather than destroying it, so a re-enabled object
 * patrols again from its nearest waypoint. Movement speed is reported through
 * SendMessage("SetSpeed") for a sibling animation script.
 */
using UnityEngine;
using System;
using System.Collections;

public class AIPassiveC : MonoBehaviour {


	public Transform target;
	private CharacterController myCC;
	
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
	void OnEnable () {
		// Fetched on each enable before patrolling starts, so MoveTowards and HitByCar have it
		// from the first frame.
		myCC = GetComponent<CharacterController>();
		// Started by its string name because StopCoroutine(string) only stops coroutines started
		// that way.
		StartCoroutine("Patrol");
	}

	void OnDisable () {
		StopCoroutine("Patrol");
	}
	
	private IEnumerator Patrol () {
		var curWayPoint = AutoWayPoint.FindClosest(transform.position);
		while (true) {
			// Read before a possible switch, so the frame that picks a new waypoint still steers
			// toward the old one.
			var waypointPosition = curWayPoint.transform.position;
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
		// Deactivating runs OnDisable, which stops the patrol coroutine.
		gameObject.SetActive(false);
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
	
	void OnTriggerEnter(Collider other)
	{
		
		// Only colliders on layer 8 count; their PlayerCarControllerC speed sets the push.
		if( other.gameObject.layer == 8)
		{
			PlayerCarControllerC myPlayerCarController = other.gameObject.GetComponent<PlayerCarControllerC>();
			// Speed times frame time gives one frame of the car's travel: currentSpeed 30 at 0.02
			// s pushes 0.6 units along world z.
			HitByCar( myPlayerCarController.currentSpeed * Time.deltaTime ) ;
		}
	}
	
	/// <summary>
	/// Moves the character 0.2 up and zForce along world z with Move, which respects collisions,
	/// then hands over to the ragdoll and deactivates.
	/// </summary>
	public void HitByCar(float zForce)
	{
			Vector3 moveDirection = new Vector3(0,.2f,zForce);
			myCC.Move(moveDirection);
			ragdoll.Die();
			gameObject.SetActive(false);
	}
	/// <summary>
	/// Same as the other overload, with a fixed z push of 2.
	/// </summary>
	public void HitByCar()
	{
			Vector3 moveDirection = new Vector3(0,.2f,2.0f);
			myCC.Move(moveDirection);
			ragdoll.Die();
			gameObject.SetActive(false);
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
		// The clamped cosine between facing and goal direction slows the character while it turns
		// and halts it when the goal lies beside or behind.
		float curSpeed = Vector3.Dot(forward, direction.normalized);
		curSpeed = Mathf.Clamp01(curSpeed);
		
		direction = forward * speed * curSpeed;
		// SimpleMove expects units per second and adds gravity, so deltaTime is not applied.
		myCC.SimpleMove(direction);
		SendMessage("SetSpeed", speed * curSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	private AutoWayPoint PickNextWaypoint (AutoWayPoint currentWaypoint) {
		var forward = transform.TransformDirection(Vector3.forward);
		var closestWaypoint = currentWaypoint;
		// −10 is below any dot product of unit vectors, so the first neighbour other than the
		// current waypoint is always accepted; the best-aligned one wins.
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
