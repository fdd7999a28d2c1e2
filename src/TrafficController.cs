/*
 * Runs the road traffic: a serializable Lane holds each lane's speed, direction, spawn weight and
 * block point, and TrafficController drives every pooled TrafficCar through them. On enable it
 * registers itself in DriveOrDie, finds the -CarPool pool, picks lane speeds and starts a
 * coroutine that nudges a random car into a neighbouring lane every changeLaneInterval seconds.
 * Each frame it eases each live car's speed toward its lane goal, or toward zero behind a block
 * point, and moves it. Spawning places a pooled car in a weighted random lane and resets its
 * physics and state.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Lane {
	public float goalSpeed;
	public Transform transform;
	public int direction;
	/// <summary>
	/// Cars whose z is below this value slow to a stop and try to leave the lane; BlockLane sets
	/// it.
	/// </summary>
	public int blockedAtZ;
	public float spawnWeight = 1;
}

public class TrafficController : MonoBehaviour {
	
	private EditedObjectPool CarPool;
	private Transform CameraTransform;
	
	public Lane[] Lanes;
	private TrafficCar[] CarReferences;
	public float changeLaneInterval = 5;
	
	private float carAcceleration = 25;
	
	private bool carLogicActive = true;
	
	// Use this for initialization
	void OnEnable () {
		DriveOrDie.trafficController = this;
		CarPool = GameObject.Find("-CarPool").GetComponent<EditedObjectPool>();
		CameraTransform = Camera.main.transform;
		Initialize();
	}
	
	void Initialize() {
	    //set goal speeds
		foreach(Lane lane in Lanes) {
	    	if(lane.direction == 0) {
    			// Direction 0 lanes get speeds from 33 to 43, direction 1 lanes get speeds from
    			// -43 to -33, and other lanes keep their serialized goalSpeed.
    			lane.goalSpeed = Random.Range(33.0f, 43.0f);
    		} else if(lane.direction == 1) {
    			lane.goalSpeed = Random.Range(-33.0f, -43.0f);
    		}
        }
    	
    	// The array is sized once from the pool's current instances, so Update and the lane-change
    	// coroutine see only those cars.
    	CarReferences = new TrafficCar[CarPool.instances.Count];
		for(int i = 0; i < CarPool.instances.Count; i++) {
			CarReferences[i] = CarPool.instances[i].GetComponent<TrafficCar>();
			CarReferences[i].cameraTransform = CameraTransform;
		}
		carLogicActive = true;
    	StartCoroutine (RandomlyChangeLanes ());
	}
	
	public void BlockLane(int laneIndex, int obstacleZ) {
		Lanes[laneIndex].blockedAtZ = obstacleZ;
	}
	
	// Update is called once per frame
	void Update () {
    	foreach(TrafficCar a in CarReferences)
    	{
    		if(a.gameObject.activeSelf && a.state != CarAction.dead) {

    			float goalSpeed;
	    		// A car behind the block point slows toward 0 and asks for a lane change every
	    		// frame; ChangeLanes ignores the request while a change is already running.
	    		if(a.transform.position.z < Lanes[a.lane].blockedAtZ) {
	    			goalSpeed = 0;
	    			ChangeToRandomLane(a);
	    		} else {
	    			goalSpeed = Lanes[a.lane].goalSpeed;
	    		}

    			// Each frame speed steps by 25*deltaTime, about 0.42 at 60 fps, so it settles
    			// within one step of the goal rather than exactly on it.
    			if(goalSpeed > a.currentSpeed) {
    				a.currentSpeed += carAcceleration * Time.deltaTime;
    			}
    			if(goalSpeed < a.currentSpeed) {
    				a.currentSpeed -= carAcceleration * Time.deltaTime;
    			}
    			
			   	a.MoveForward();
    		}
       	}
	}
	
	IEnumerator RandomlyChangeLanes () {
		while (carLogicActive) {
			int i = Random.Range (0, CarReferences.Length);
			if (CarReferences [i].gameObject.activeSelf) {
				ChangeToRandomLane(CarReferences[i]);	
			}
			yield return new WaitForSeconds (changeLaneInterval);
		}
	}

	public void ChangeToRandomLane(TrafficCar car)
	{
		// Range(1,11) yields 1 to 10: values 1 to 5 try the lower lane index and 6 to 10 the
		// higher. A move past either end of the array, or into a lane with another direction, is
		// dropped; lane 0 rolling 3 stays put.
		int direction = Random.Range(1,11);
		int currentLane = car.lane;
		int newLane;
		if(direction < 6) {
			newLane = currentLane - 1;
		} else {
			newLane = currentLane + 1;
		}
			
		if(newLane > -1 && newLane < Lanes.Length) {
			if(Lanes[newLane].direction == Lanes[car.lane].direction) {
				car.ChangeLanes(newLane, Lanes[newLane].transform.position.x);
			}
		}
	}

	public void SpawnCarAtZ(float zValue) {
		SpawnRandomCar(zValue);
	}
	
	void SpawnRandomCar(float zValue) {
		
		int laneIndex = GetRandomLane();
		
		Vector3 newPosition = new Vector3(Lanes[laneIndex].transform.position.x, 0, zValue);
		GameObject car = CarPool.Instantiate(newPosition, Lanes[laneIndex].transform.rotation);
		TrafficCar script = car.GetComponent<TrafficCar>();
		script.goalRotation = Lanes[laneIndex].transform.rotation;
		// Setting cruising lets MoveForward move the car and ChangeLanes accept requests.
		script.state = CarAction.cruising;
		script.gameObject.layer = 12;
		// Clearing both velocities discards any motion left from BlowUp's impulse before the car
		// rejoins traffic.
		script.rigidbody.velocity = new Vector3(0,0,0);
		script.rigidbody.angularVelocity = new Vector3(0,0,0);
		script.lane = laneIndex;
		script.currentSpeed = Lanes[laneIndex].goalSpeed;
		// Starts on the low model; its own Update then picks a model by height and distance.
		script.setToLowLOD();
	}
	
	int GetRandomLane() {
		float weightSum = 0;
		foreach(Lane lane in Lanes) {
			weightSum += lane.spawnWeight;
		}
		// Walks the cumulative weights. With weights 1, 2, 1 (sum 4), a draw of 2.5 passes lane 0
		// (2.5-1=1.5) and lands in lane 1 because 1.5 < 2. Lane 0 is the fallback.
		float random = Random.Range(0, weightSum);
		for(int i = 0; i < Lanes.Length; i++) {
			if(random < Lanes[i].spawnWeight) {
				return i;
			}
			random -= Lanes[i].spawnWeight;
		}
		return 0;
	}
}
