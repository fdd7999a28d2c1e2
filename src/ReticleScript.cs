/*
 * Reveals the renderer and starts its animation waitTime seconds after Start; PlaySound plays the
 * attached audio.
 */
using UnityEngine;
using System.Collections;

public class ReticleScript : MonoBehaviour
{
	public float waitTime;
	IEnumerator  Start (){
		yield return new WaitForSeconds(waitTime);
		renderer.enabled = true;
		animation.Play();
	}
	
	void  PlaySound (){
		audio.Play();
	}

}
