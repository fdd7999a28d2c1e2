/*
 * Drives a character along a graph of AutoWayPoint nodes. When CanSeeTarget reports the target, it
 * hands control to an attack loop that chases, turns and shoots, then falls back to patrolling.
 * Patrol is a coroutine started in Start. AttackPlayer, Shoot and SearchPlayer are nested
 * coroutines that their callers wait on with yield return, so only one of them steers at a time.
 * MoveTowards and RotateTowards move or turn the character and report its speed through
 * SendMessage("SetSpeed"), which a sibling such as AIAnimation turns into an animation.
 */
using UnityEngine;
using System;
using System.Collections;

public class AIAggressive : MonoBehaviour {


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
	private void Start () {
		// Cached for MoveTowards and OnTriggerEnter, which both assume the component sits on this
		// object.
		myCC = GetComponent<CharacterController>();
		StartCoroutine(Patrol());
	}

	private IEnumerator Patrol () {
		var curWayPoint = AutoWayPoint.FindClosest(transform.position);
		while (true) {
			// The position is read before a possible switch, so on the frame a new waypoint is
			// picked the character still steers toward the one it just reached.
			var waypointPosition = curWayPoint.transform.position;
			if (Vector3.Distance(waypointPosition, transform.position) < pickNextWaypointDistance) {
				curWayPoint = PickNextWaypoint(curWayPoint);
			}
			if( CanSeeTarget() ) {
				// Waiting on the nested coroutine suspends patrolling until AttackPlayer breaks
				// out of its loop.
				yield return StartCoroutine("AttackPlayer");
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
	/// Cross-fades to the shoot clip and sends Fire to this object and its children delayShootTime
	/// into the clip. It then waits out the rest of the clip, so a caller that yields on it resumes
	/// only when the animation ends.
	/// </summary>
	private IEnumerator Shoot () {
		animation.CrossFade("shoot", 0.3f);
		yield return new WaitForSeconds(delayShootTime);
		BroadcastMessage("Fire");
		yield return new WaitForSeconds(animation["shoot"].length - delayShootTime);
	}

	private IEnumerator AttackPlayer () {
		var lastVisiblePlayerPosition = target.position;
		while (true) {
			if (CanSeeTarget()) {
				if (target == null) break;

				var distance = Vector3.Distance(transform.position, target.position);
				// The chase stops beyond three times shootRange, which with the default 15 means
				// farther than 45 units.
				if (distance > shootRange * 3) {
					break;
				}

				lastVisiblePlayerPosition = target.position;
				
				// Outside dontComeCloserRange the character walks in; inside it, it only turns,
				// holding its position while aiming.
				if (distance > dontComeCloserRange) {
					MoveTowards(lastVisiblePlayerPosition);
				} else {
					RotateTowards(lastVisiblePlayerPosition);
				}
				
				var forward = transform.TransformDirection(Vector3.forward);
				var targetDirection = lastVisiblePlayerPosition - transform.position;
				// Height is flattened so a target above or below does not widen the aim angle.
				targetDirection.y = 0;
				var angle = Vector3.Angle(targetDirection, forward);
				// Both checks must hold: closer than shootRange and facing within shootAngle
				// degrees (15 units and 4 degrees by default).
				if (distance < shootRange && angle < shootAngle) {
					yield return StartCoroutine("Shoot");
				}
			} else {
				// With the target unseen, it walks toward the last seen position for up to three
				// seconds. It leaves the attack if the target is still not seen.
				yield return StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
				if (CanSeeTarget() == false)
					break;
			}
			yield return null;
		}
	}

	private IEnumerator SearchPlayer ( Vector3 position ) {
		double timeout = 3.0;
		while (timeout > 0.0) {
			MoveTowards(position);
			if (CanSeeTarget())
				yield break;
			// Counting down by frame time makes the search last about 3 seconds whatever the frame
			// rate.
			timeout -= Time.deltaTime;
			yield return null;
		}
	}

	private void RotateTowards ( Vector3 position ) {
		// Sent with RequireReceiver, so an object with no SetSpeed receiver logs an error here.
		SendMessage("SetSpeed", 0.0f, SendMessageOptions.RequireReceiver);
		
		var direction = position - transform.position;
		direction.y = 0;
		// Skips turning when the target is almost straight below or above, where LookRotation
		// would get a near-zero vector.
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
		// 3.5 is above AIAnimation's default panic threshold of 3.1, so a sibling AIAnimation
		// plays run_panic while the character moves straight at its goal.
		speed = 3.5f;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{

			// A single Move shifts the character 0.2 up and 2 along world z, respecting
			// collisions, before the ragdoll takes over and the object is destroyed.
			Vector3 moveDirection = new Vector3(0,.2f,2.0f);
			myCC.Move(moveDirection);
			ragdoll.Die();
			Destroy(gameObject);
		}
	}

	private void MoveTowards ( Vector3 position ) {
		var direction = position - transform.position;
		direction.y = 0;
		// Within half a unit horizontally the character stops and reports zero speed.
		if (direction.magnitude < 0.5) {
			SendMessage("SetSpeed", 0.0f, SendMessageOptions.RequireReceiver);
			return;	
		}

		// Each frame Slerp covers rotationSpeed * deltaTime of the remaining turn, e.g. 5 * 0.02 =
		// 0.1 at 50 fps. Pitch and roll are then cleared to keep the character upright.
		transform.rotation = 
			Quaternion.Slerp(transform.rotation, 
			Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

		var forward = transform.TransformDirection(Vector3.forward);
		// Speed follows the cosine between facing and target direction: 1 when aligned, about 0.71
		// at 45 degrees, and 0 after clamping when the target lies beside or behind.
		float curSpeed = Vector3.Dot(forward, direction.normalized);
		curSpeed = Mathf.Clamp01(curSpeed);
		
		direction = forward * speed * curSpeed;
		// SimpleMove takes a per-second velocity and applies gravity itself, so no deltaTime
		// factor is used.
		myCC.SimpleMove(direction);
		SendMessage("SetSpeed", speed * curSpeed, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Picks the connected waypoint whose direction best matches the character's facing (largest
	/// dot product). Starting at −10, below the −1 minimum of a unit dot product, guarantees the
	/// first neighbour other than the current one is accepted. With no such neighbour the current
	/// waypoint is returned.
	/// </summary>
	private AutoWayPoint PickNextWaypoint (AutoWayPoint currentWaypoint) {
		var forward = transform.TransformDirection(Vector3.forward);
		var closestWaypoint = currentWaypoint;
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
