/*
 * Moves a fixed pool of traffic cars held in three parallel arrays that must line up by index.
 * spawnCar puts the first free slot at a position and gives it its lane's speed. Update drives
 * each active slot forward along its own z axis and pins its height. It disables a car once it
 * drifts out of a window around the player. A coroutine started in Awake rerolls every lane's
 * speed every eight seconds.
 */
using UnityEngine;
using System.Collections;

public class CarHandlerScript : MonoBehaviour 
{
	public VariantPickerScript[] carArray;
	public Transform[] carArrayTransform;
	public float[] carArraySpeed;
	public int playerCarSpeed;
	public Transform playerTransform;
	int i;
	
	public float[] laneSpeed;
	public int laneCount;
	

	void Awake()
	{
		playerTransform = GameObject.Find("Player").transform;
		playerCarSpeed = 70;
		// laneSpeed is sized from laneCount as set before Awake, so changing laneCount later does
		// not resize it.
		laneSpeed = new float[laneCount];
		StartCoroutine(SetLaneSpeeds());
	}
	
	IEnumerator SetLaneSpeeds()
	{
		while(true)
		{
			for(int i = 0; i<laneCount; i++)
			{
				// With playerCarSpeed 70, each lane gets a speed between 31.5 and 68.6, so traffic
				// is always slower than the player.
				laneSpeed[i] = Random.Range(((float)playerCarSpeed*0.45f),((float)playerCarSpeed*0.98f));
			}
			yield return new WaitForSeconds(8.0f);
		}
	}
	
	public void spawnCar(Vector3 pos, int lane)
	{
		for(int i = 0; i< carArrayTransform.Length; i++)
		{
			// Update only handles slots whose index is above -1, so a negative index is what marks
			// a slot as free here.
			if (carArray[i].index< 0)
			{
				carArrayTransform[i].rigidbody.velocity = new Vector3(0,0,0);

				
				carArray[i].pickRandomVariant(lane);
				carArrayTransform[i].gameObject.layer = 12;
				
				carArrayTransform[i].position = pos;
				carArrayTransform[i].rigidbody.freezeRotation = true;
				carArrayTransform[i].rotation = Quaternion.identity;
				
				
				// A lane at or past laneCount keeps whatever speed the slot had from its last use.
				if(lane < laneCount)
				{
					carArraySpeed[i] = laneSpeed[lane];
				}				
				
				// Only one car is placed per call; if no slot is free, the call does nothing.
				return;
			}
		}
		
	}
	
	void Update()
	{
		for(int i = 0; i< carArrayTransform.Length; i++)
		{
			if(carArray[i].index > -1)
			{
				int zDistance =  (int)(carArrayTransform[i].position.z - playerTransform.position.z);
				
				// The window runs from 50 units behind the player to 250 ahead, measured on the
				// truncated z difference.
				if((zDistance < -50) || (zDistance > 250))
				{
					carArray[i].disable();
				}
				else if(carArray[i].gameObject.layer == 12)
				{
					carArrayTransform[i].Translate(0f, 0f, carArraySpeed[i] * Time.deltaTime);
					
					// The height is forced back to a fixed value after each move.
					carArrayTransform[i].position = new Vector3(carArrayTransform[i].position.x, 3.855f, carArrayTransform[i].position.z);
				}
				
			}
		}
	
	}

}
