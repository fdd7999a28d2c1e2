/*
 * Runs a turret enemy. While the player's car (layer 8) stays in its trigger, it turns toward the
 * car and fires at random intervals, drawing a pooled trail and sometimes sending ApplyDamage to
 * the car. Death by damage or by being run over awards score, spawns a BonusPopup over the turret,
 * starts the ragdoll and deactivates the object. OnEnable resets the fire timer so a reactivated
 * turret starts over.
 */
using UnityEngine;

public class AISimpleTurret : MonoBehaviour {

	private Transform thisTransform;

	public GameObject BonusPopupPrefab;
	public Transform bulletTransform;
	
	public RagdollInstantiator ragdoll;
	public CharacterController myCC;
	public int scoreValue = 500;

	private Transform target;
	
	private EditedObjectPool bulletTrailPool;
	public float trailWidth =0.1f;
	
	private float fireTime;
	private float fireRate;

	void Start () {
		thisTransform = transform;
		myCC = GetComponent<CharacterController>();
		bulletTrailPool = GameObject.Find("RPistolTrailPool").GetComponent<EditedObjectPool>();
	}

	void OnEnable()
	{
		fireTime = 0;
		// The first shot waits for 0.14 s of accumulated trigger time; later gaps are drawn at
		// random.
		fireRate = 0.14f;
	}
	
	public void Die(){
		AwardPoints();
		ragdoll.Die();
		gameObject.SetActive(false);
	}

	void ApplyDamage( int damage )
	{
		Die();
	}


	void AwardPoints(){
		GlobalScore.Score += scoreValue; 
		GlobalScore.Kills++;
		GameObject bonus = Instantiate(BonusPopupPrefab) as GameObject;
		
		BonusPopup myBP = bonus.GetComponent<BonusPopup>();
		// The popup reads this transform when it starts to place itself on screen.
		myBP.targetTransform = gameObject.transform;
		myBP.text = "+$"+scoreValue.ToString();
	}
	
	public void HitByCar(float zForce)
	{
		AwardPoints();
		Vector3 moveDirection = new Vector3(0,.2f,zForce);
		myCC.Move(moveDirection);
		ragdoll.Die();
		gameObject.SetActive(false);
	}
	public void HitByCar()
	{
		AwardPoints();
		Vector3 moveDirection = new Vector3(0,.2f,2.0f);
		myCC.Move(moveDirection);
		ragdoll.Die();
		gameObject.SetActive(false);
	}
	
	void OnTriggerStay(Collider other) {
        if(other.gameObject.layer == 8){
			// fireTime grows only on frames without a shot and resets on each shot, after which a
			// new gap of 0.18 to 0.25 s is drawn.
			if(fireTime > fireRate){
		        fireTime = 0;
				fireRate = UnityEngine.Random.Range( 0.18f, 0.25f);
				thisTransform.LookAt(other.transform.position);
				// The half turn after LookAt leaves the turret's local −z side pointing at the
				// car.
				thisTransform.Rotate(new Vector3(0, 180, 0));
				target = other.transform;
				FireOneShot();
			}else{
				fireTime += Time.deltaTime;
			}
		}
    }
	
	void FireOneShot(){
		audio.Play();
		
		if(bulletTrailPool ){
			Vector3 direction = target.position - bulletTransform.position;
			// Half the distance as y scale, with the trail placed at the midpoint, spans the whole
			// gap for a mesh reaching one unit either side of its pivot along up. For example, 10
			// units gives scale 5, centred 5 units out.
			Vector3 trailScale = new Vector3(trailWidth,direction.magnitude / 2,trailWidth);
			
			Vector3 trailPosition = (bulletTransform.position + direction /2);
			GameObject go = bulletTrailPool.Instantiate( trailPosition, Quaternion.identity);
			go.transform.up = direction;
			go.transform.localScale = trailScale;
			// Range(1, 5) falls below 3.4 with a 2.4 in 4 chance, so about 60% of shots send 3
			// damage.
			if(UnityEngine.Random.Range( 1.0f , 5.0f) < 3.4f){
				target.SendMessage("ApplyDamage", 3);
			}
		}
	}
}
