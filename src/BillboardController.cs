/*
 * Shows a random ad from the scene's BillboardManager on this object's renderer, changing it every
 * ten seconds after a random first delay. If no manager is assigned, Start looks one up by object
 * name; without one, cycling never starts.
 */
using UnityEngine;
using System.Collections;

public class BillboardController : MonoBehaviour {

	public BillboardManager manager;

	// Use this for initialization
	void Start () {
		//Lookup and assign Manager
		if ( manager == null ){
			GameObject go = GameObject.Find("BillboardManager");
			if ( go == null ){
				return;
			}
			
			manager = go.GetComponent<BillboardManager>();
			
			if ( manager == null ){
				Debug.LogError("BillboardController::Start(): No Ad Manager Found!");
				return;
			}
		}
		
		//Start Thread
		StartCoroutine( CycleAd() );	
	}
	
	
	IEnumerator CycleAd(){
		SetAd();
		
		// The random first wait keeps billboards that start together from changing in step.
		yield return new WaitForSeconds( Random.Range(0.0f, 10.0f) );
		
		while(true){
			SetAd();
			yield return new WaitForSeconds( 10.0f);
		}
	}
	
	void SetAd(){
		BillboardAd ad = manager.RandomAd();
		
		// A null ad leaves the current texture in place until the next cycle.
		if ( ad == null ) return;
	
		//Set Texture
		renderer.material.mainTexture = ad.texture;
		
		//Scale
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x * ad.texture.height / ad.texture.width, 0.1f);
		// y scale keeps the texture's aspect: width 512, height 256 and x scale 4 give y 2.
		// Raising the centre by half that height keeps the lower edge of a unit-tall, centred mesh
		// at 1.64.
		transform.localPosition = new Vector3( transform.localPosition.x, 1.64f + transform.localScale.y / 2.0f, transform.localPosition.z);
	}
}
