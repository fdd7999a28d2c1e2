/*
 * Walks a character straight along its facing with a CharacterController, at a random speed and on
 * one of two opposite headings. When the player's car hits it, it turns into a ragdoll and
 * deactivates. The walk coroutine is started by name on enable and stopped on disable, so a
 * re-enabled object picks a heading again and resumes walking.
 */
using UnityEngine;
using System;
using System.Collections;

public class AIPassiveNoWaypoint : MonoBehaviour {

	public RagdollInstantiator ragdoll;
	private CharacterController myCC;

	public float speed = 3.0f;
	public int Health=1;

	// Use this for initialization
	private void Start () {
		// With float bounds, Random.Range gives a speed between 2.5 and 5.
		speed = UnityEngine.Random.Range(2.5f,5.0f);
	}

	void OnEnable () {
		if(!myCC)
		{
			myCC = GetComponent<CharacterController>();
		}
		
		// Integer Random.Range(0, 2) returns 0 or 1, so each heading has an even chance.
		if(UnityEngine.Random.Range(0,2) <1)
		{
			transform.rotation = Quaternion.Euler(0,0,0);
		}
		else
		{
			transform.rotation = Quaternion.Euler(0,180f,0);
		}
		
		// On the first activation OnEnable runs before Start, so this check sees the default 3.0;
		// later enables see the random speed.
		if(speed<3.1f)
		{
			animation.CrossFade("walk");
		}
		else
		{
			animation.CrossFade("run");
		}
	    StartCoroutine("WalkThread");
		
	}

	void OnDisable () {
	    StopCoroutine("WalkThread");
	}
	
    
    IEnumerator WalkThread() {
        while (true) {
            MoveForward();
            yield return null;
        }
    }
	
	void ApplyDamage( int damage )
	{
		Die();
	}
	
	void Die()
	{
		ragdoll.Die();
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if( other.gameObject.layer == 8)
		{
			PlayerCarControllerC myPlayerCarController = other.gameObject.GetComponent<PlayerCarControllerC>();
			// Car speed times frame time becomes one frame of travel: 30 at 0.02 s pushes 0.6
			// units along world z.
			HitByCar( myPlayerCarController.currentSpeed * Time.deltaTime) ;
		}
	}

	public void HitByCar(float zForce)
	{
			Vector3 moveDirection = new Vector3(0,.2f,zForce);
			myCC.Move(moveDirection);
			ragdoll.Die();
			gameObject.SetActive(false);
	}
	public void HitByCar()
	{
			Vector3 moveDirection = new Vector3(0,.2f,2.0f);
			myCC.Move(moveDirection);
			ragdoll.Die();
			gameObject.SetActive(false);
	}


	
	private void MoveForward(){
		Vector3 forward = transform.forward;
		// SimpleMove takes units per second and adds gravity, so deltaTime is not applied.
		myCC.SimpleMove(forward*speed);
	}

}
