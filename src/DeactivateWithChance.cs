/*
 * Each time the object is enabled, it turns itself off again with probability chanceToDeactivate.
 */
using UnityEngine;

public class DeactivateWithChance : MonoBehaviour {

	public float chanceToDeactivate = 0.5f;
	
	void OnEnable()
	{
		
		if(Random.value < chanceToDeactivate)
		{
			gameObject.SetActive(false);
		}
	}
	
}
