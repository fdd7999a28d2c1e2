using UnityEngine;

public class RagdollInstantiator : MonoBehaviour
{
	public GameObject deadReplacement;	// Prefab with ragdolled pose, to replace the animation
	
	/// <summary>
	/// Does nothing when deadReplacement is unset.
	/// </summary>
	public void  Die (){
		GameObject temp = null;
		// Instantiate dead looking person
		if (deadReplacement) {
			// Copy rotation from current pose to be used when ragdolling starts
			temp = Instantiate (deadReplacement, transform.position, transform.rotation) as GameObject;
			Vector3 newVelocity = Vector3.zero;
			// Velocity comes from a rigidbody first, then a CharacterController, otherwise zero.
			if(rigidbody){
				
				newVelocity = rigidbody.velocity;
			}else if(GetComponent<CharacterController>()) {
				CharacterController character = GetComponent<CharacterController>();
				newVelocity = character.velocity;
			}
			CopyTransformsRecurse(transform, temp.transform, newVelocity);
			
			// Hide this one, the replacement takes its place
			gameObject.SetActive(false);
		}
	}
	
	public void  CopyTransformsRecurse ( Transform src ,   Transform dst, Vector3 velocity  ){
		// Handle a body part's rigidbody
		if (dst.rigidbody != null) {
			dst.rigidbody.velocity = velocity;
			dst.rigidbody.useGravity = true;
		}
		
		// Set desination to same position / rotation
		dst.position = src.position;
		dst.rotation = src.rotation;
		
		//Recursion voodoo
		foreach (Transform child in dst) {
			// Parts are matched by direct child name, and unmatched parts keep the prefab pose.
			// Every rigidbody gets the same velocity.
			Transform curSrc = src.Find(child.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, child, velocity);
			}
		}
	}
}
