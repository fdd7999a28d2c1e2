using UnityEngine;
using System.Collections;

public class PlayerGunHandler : MonoBehaviour
{
	public float fireRate = 0.2f;			// How fast can it fire? If it's 0 it can fire once a frame
	public int damage = 5;				// How much damage per bullet
	public float muzzleTime = 0.12f;		// How long the muzzle object is shown when firing

	public float trailWidth = 0.1f;			// How wide the trail is
	
	public bool canShoot = false;
	float nextFireTime;					// Object is ready to fire when this equals Time.time
	
	public Transform bulletTransform;				// Where does the bullet trail come from
	public EditedObjectPool bulletTrailPool;			// The pool that the bullet trails are spawned from
	
	public bool explodingBullet = false;
	
	public Renderer muzzleRenderer;		// The mesh renderer of the muzzle (yellow glow at start of gun) - it will be enabled when shooting
	public ParticleEmitter muzzleParticles;	// The particles emitted from the gun tip when shooting
	
	public ParticleEmitter hitParticles;		// Emit particles from where the bullet hit
	public GameObject hitPrefab;			// Instantiate prefab on the spot where it hit

	private bool shooting;
	
	public AudioSource gunshotAudio;

	public Camera playerCamera;
	public GameObject[] delegates;
	public LayerMask mask;
	
	void  Start (){
		// Disable emitter while we are not shooting
		if (hitParticles) hitParticles.emit = false;
	}

	void TurnOnGun(){
		canShoot = true;
	}

	void TurnOffGun(){
		
		canShoot = false;
		shooting = false;
	}
	
	void  Update (){

		if(!canShoot){
			return;
		}
		
		// Only the first touch counts. The mouse check runs after it, so a mouse press or release
		// in the same frame overrides the touch result.
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			switch (touch.phase){
			case TouchPhase.Began:
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				shooting = true;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				shooting = false;
				// Needs at least one entry in delegates, and delegates[0] must have an EndShot
				// receiver.
				delegates[0].SendMessage ("EndShot");
				break;
			}
		}

		if (Input.GetMouseButtonDown(0)){
			shooting = true;
		} else if(Input.GetMouseButtonUp(0)){
			shooting = false;
			delegates[0].SendMessage ("EndShot");
		}
		
		if (shooting) {
			// Keep firing when the weapon is ready (can shoot multiple times per frame, is framerate independent)
			if (Time.time - fireRate > nextFireTime)
				nextFireTime = Time.time - Time.deltaTime;				
			// If firing lagged more than fireRate, restart from one frame back so only this
			// frame's shots are owed. E.g. fireRate 0.05 and deltaTime 0.2 fires 4 shots this
			// frame. With fireRate 0.2 and a 0.016 frame it fires once, and the next shot is due
			// 0.184 later.
			while( nextFireTime < Time.time ){
				StartCoroutine (FireOneShot ());
				// With no delay, adding fireRate would never reach Time.time, so stop after one
				// shot per frame.
				if (fireRate <= 0f)
					break;
				nextFireTime += fireRate;
			}
		}
	}
	
	/// <summary>
	/// A shot may still be waiting out muzzleTime, so the flash is cleared here.
	/// </summary>
	void OnDisable () {
		// deactivate gun effects when the gun is disabled
		
		if (muzzleRenderer)
			muzzleRenderer.enabled = false;
			
		if (muzzleParticles)
			muzzleParticles.emit = false;
	}
	
	/// <summary>
	/// A miss does nothing: no effects, damage, sound or flash.
	/// </summary>
	IEnumerator  FireOneShot (){
		// Cast a ray through the mouse position
		Ray ray = playerCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		// Did the ray hit anything?
		if (Physics.Raycast (ray.origin, ray.direction, out hit)) {
			
			// Every delegate gets the hit, and none has to handle it.
			foreach(GameObject delegat in delegates){
				delegat.SendMessage("ShotObject", hit, SendMessageOptions.DontRequireReceiver);
			}
			// Particles
			if (hitParticles) {
				hitParticles.transform.position = hit.point;
				hitParticles.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				hitParticles.Emit();
			}
			if (hitPrefab) {
				GameObject.Instantiate(hitPrefab, hit.point, Quaternion.identity);
			}
		
			// Bullet trail
			if (bulletTrailPool) {
				// The trail is centred halfway along the shot with y scale half its length. A hit
				// 10 units away gives y scale 5 at 5 units out, so a mesh two units tall spans the
				// whole shot.
				var offset = hit.point - bulletTransform.position;
				var trailScale = new Vector3(trailWidth, offset.magnitude / 2f, trailWidth);
				var trailPosition = bulletTransform.position + (offset / 2f);

				GameObject trail = bulletTrailPool.Instantiate(trailPosition, Quaternion.identity);
				// Turns the identity-rotated trail so its up axis points along the shot.
				trail.transform.up = offset;
				trail.transform.localScale = trailScale;
			}
		
			// The hit object should know how much damage a hit does
			hit.collider.SendMessageUpwards ("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			
			if(explodingBullet){
				Explosion(hit.point, 10, 10);
			}
		
			// Show the muzzle flash for the duration of muzzleTime
			if (muzzleRenderer) {
				muzzleRenderer.enabled = true;
			}
			if (muzzleParticles){
				muzzleParticles.emit = true;
			}
			gunshotAudio.Play ();
			yield return new WaitForSeconds(muzzleTime);

			if (muzzleRenderer) {
				muzzleRenderer.enabled = false;
			}
			if (muzzleParticles){
				muzzleParticles.emit = false;
			}
		}

	}
	
	void Explosion(Vector3 explosionPos, float radius, float power) {
		

		Collider[] hitColliders = Physics.OverlapSphere(explosionPos, radius, mask);
		foreach (Collider col in hitColliders) {
			if (col.gameObject.layer == 12) {
				// Enable the rigidbody component
				Rigidbody ragdoll = col.collider.attachedRigidbody;
				// Moving it off layer 12 means later explosions skip this branch for it.
				ragdoll.gameObject.layer = 1;
				ragdoll.transform.position += new Vector3(0, 5, 0);
				// The impulse is applied at the gun's position, not at the explosion point.
				ragdoll.AddForceAtPosition(Vector3.up * 250 + Vector3.forward * 150, transform.position, ForceMode.Impulse);
				ragdoll.SendMessage("DestroyCarScript", SendMessageOptions.DontRequireReceiver);
				ragdoll.freezeRotation = false;
			} else if (col.gameObject.layer == 10) {
				// Player is on civilian layer, so kill player
				col.gameObject.SendMessage("HitByCar", 2, SendMessageOptions.DontRequireReceiver);
			}
			
			// Runs for every rigidbody in range, including one just launched above.
			if (col.rigidbody) {
				col.rigidbody.AddExplosionForce(power, explosionPos, radius, 3.0f);
			}
		}
	}
}
