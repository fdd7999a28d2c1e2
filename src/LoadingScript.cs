/*
 * Plays the loading intro. The screen tint starts opaque and begins fading after 2.5 seconds. Half
 * a second later this script disables itself and starts the intro animation.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour 
{
	
	public Animation introAnimation;
	
	public Material screenTint;
	public GameObject screenTintObject;
	
	void Start()
	{
		screenTint.color = new Color(screenTint.color.r, screenTint.color.g, screenTint.color.b, 1);
		
		StartCoroutine(LoadingThread());
	}
	
	IEnumerator LoadingThread()
	{	
	
		yield return (new WaitForSeconds(2.5f));
		
		StartCoroutine(TintThread());
		
		yield return (new WaitForSeconds(.5f));
		
		// The running coroutines continue after the script is disabled.
		enabled = false;
		introAnimation.Play();
	}
	
	IEnumerator TintThread()
	{	
		while(screenTint.color.a > 0.0f)
		{
			// Alpha drops by 2 per second, so from 1 it is gone in about half a second, then the
			// tint object is destroyed.
			screenTint.color = new Color(screenTint.color.r, screenTint.color.g, screenTint.color.b, screenTint.color.a - Time.deltaTime * 2);
			yield return null;
		}
		
		Destroy(screenTintObject);
	}

	
	
}
