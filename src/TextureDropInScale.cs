/*
 * Scales and fades the object as it moves in local z, according to how far z lies between
 * startZPos and endZPos.
 */
using UnityEngine;

public class TextureDropInScale : MonoBehaviour
{
	public float startScaleMultiplier = 1.0f;
	public float endScaleMultiplier = 1.0f;
	public float startZPos;
	public float endZPos;
	public Vector3 initialScale;
	
	float percentage;
	float oldPercentage;
	float scaleValue;
	// Update is called once per frame
	void Update () {
		percentage = (this.transform.localPosition.z - startZPos) / (endZPos - startZPos);
		// Skips the work while z is unchanged.
		if(percentage == oldPercentage) {
			return;
		}
		oldPercentage = percentage;
		
		// At percentage 0.25 with multipliers 1 and 3, the scale is 1.5.
		scaleValue = (endScaleMultiplier * percentage) + (startScaleMultiplier * (1.0f - percentage));
		this.transform.localScale = new Vector3(initialScale.x * scaleValue, initialScale.y * scaleValue, initialScale.z * scaleValue);
		gameObject.renderer.material.color = new Color(0.5f,0.5f,0.5f,percentage);
	}
}
