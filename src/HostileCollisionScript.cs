/*
 * Links hits on this collider to a turret: any ApplyDamage call kills it, and a trigger entered by
 * a layer-8 car passes that car's speed times deltaTime to HitByCar.
 */
using UnityEngine;

public class HostileCollisionScript : MonoBehaviour 
{
	public AISimpleTurret hostileNPC;
	
	void ApplyDamage(int damage)
	{
		hostileNPC.Die();
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			PlayerCarControllerC playerCarController = other.gameObject.GetComponent<PlayerCarControllerC>();
			hostileNPC.HitByCar(playerCarController.currentSpeed * Time.deltaTime);
		}
	}
}
