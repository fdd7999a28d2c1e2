/*
 * Animates a day/night sky. time runs from 0 to 1 over dayInterval seconds, then wraps and counts
 * a day, while the sun and moon lights turn 360 degrees per day with their billboards parented to
 * them. Each quarter of the day blends a pair of sky textures through the shader's _Blend value.
 * Fog, ambient light and cloud tint come either from those textures or from custom gradients
 * sampled at time.
 */
using System;
using UnityEngine;

public class MobileSkySystem : MonoBehaviour {
	public Texture2D morningSky;
	public Texture2D afternoonSky;
	public Texture2D eveningSky;
	public Texture2D nightSky;
	public bool useSkyForEffects;
	public Texture2D customAmbientLight;
	public Texture2D customFogColor;
	public Texture2D customCloudsTint;
	public Texture2D[] clouds;
	public Transform cloudsMesh;
	public Transform clearSkyMesh;
	public Texture2D sunColorGradient;  
	public Transform sunBillboard;
	public Transform sunDirectLight;
	public Transform moonBillboard;
	public Transform moonDirectLight;
	
	public float scaleFactor = 1000f;
	public float dayInterval = 1800f;
	public float time = 0.4f;
	public float pixelCorrect = 0.5f; //pixel vertical correction around of center of the gradient
	public float ambientCorrect = 0.6f; //ambient light brightness correction
	public float cloudsSpeed = 0.333f;
	public Vector3 sunStartAngles = new Vector3(-90f,270f,0f);
	public Vector3 moonStartAngles = new Vector3(90f,0f,0f);
	public bool affectTerrain;
	
	private Color mainColor;
	private Color secondColor;
	private Color lerpedColor = Color.gray;
	
	private Color aMainColor;
	private Color aSecondColor;
	private Color aLerpedColor = Color.gray;
	
	private int cloud;
	private int day = 1;
	
	private Renderer sr;
	private Renderer cr;

	void Start() {
		sr = clearSkyMesh.renderer;	
		cr = cloudsMesh.renderer;
		
		//scaling forces correct transforms update
		clearSkyMesh.root.localScale = clearSkyMesh.root.localScale * scaleFactor; //programatically scaled to guarantee use of the the original model
		
		//directional lights position need to be at the same location as the sky to avoid post processing effects problems
		sunDirectLight.position = clearSkyMesh.position;
		moonDirectLight.position = clearSkyMesh.position;
		
		//initial rotations
		sunStartAngles.x = sunStartAngles.x + (time * 360);
		// Offsets the start angles by the day fraction: time 0.4 adds 144 degrees, taking the
		// sun's x from -90 to 54.
		moonStartAngles.x = moonStartAngles.x + (time * 360);
		
		sunDirectLight.localEulerAngles = sunStartAngles;
		moonDirectLight.localEulerAngles = moonStartAngles;
		
		//directional lights and billboards settings
		sunBillboard.position = clearSkyMesh.position;
		moonBillboard.position = clearSkyMesh.position;
		sunBillboard.rotation = sunDirectLight.rotation;
		moonBillboard.rotation = moonDirectLight.rotation;
		
		sunBillboard.parent = sunDirectLight;
		moonBillboard.parent = moonDirectLight;
		
		// Pushes each billboard back 0.9 × scaleFactor (900 at the default) along its light's
		// forward axis, so it sits where the light comes from and turns with the light as its
		// child.
		sunBillboard.Translate(-Vector3.forward * scaleFactor * 0.9f);
		moonBillboard.Translate(-Vector3.forward * scaleFactor * 0.9f);
	}

	void Update() {
		//*time of day
		time += Time.deltaTime / dayInterval;
		// Resets to 0 rather than subtracting 1, which drops the overshoot; the day count drives
		// the daily cloud swap.
		if (time > 1) {
			time = 0;
			day += 1;
		}
			
		// Degrees to turn this frame for one full turn per dayInterval: a 0.02 s frame with an
		// 1800 s day turns 0.004 degrees.
		float dayForInterval = Time.deltaTime / dayInterval * 360;
		sunDirectLight.Rotate(Vector3.right * dayForInterval);
		moonDirectLight.Rotate(Vector3.right * dayForInterval);
		
		//cloud rotation
		cloudsMesh.Rotate(0f,cloudsSpeed * Time.deltaTime,0f);
		
		//shader blending
		float blendFactor = time;
				
		// Neighbouring quarters agree at each boundary: at 0.25 both give 1 with morning as
		// _Texture2, at 0.5 both give 0 with afternoon as _MainTex, and at 0.75 both give 1 with
		// evening. Time 0.1 gives 0.4. At exactly 1 no branch runs, so the previous textures stay.
		if (time < 0.25) { 
			blendFactor = time * 4;
			sr.material.SetFloat("_Blend",blendFactor);
			sr.material.SetTexture("_MainTex",nightSky);
			sr.material.SetTexture("_Texture2",morningSky);
			
			if (useSkyForEffects) { //fog and ambient lighting depends on sky colors
				// Samples each sky at horizontal centre 0.5, using pixelCorrect for fog and
				// ambientCorrect for ambient; these colours update only while useSkyForEffects is
				// on.
				mainColor = nightSky.GetPixelBilinear(0.5f,pixelCorrect);
				secondColor = morningSky.GetPixelBilinear(0.5f,pixelCorrect);
				lerpedColor = Color.Lerp(mainColor , secondColor, blendFactor);
				
				aMainColor = nightSky.GetPixelBilinear(0.5f,ambientCorrect);
				aSecondColor = morningSky.GetPixelBilinear(0.5f,ambientCorrect);
				aLerpedColor = Color.Lerp(aMainColor , aSecondColor, blendFactor);
			}
		}
		else if (time < 0.5) {
			// Counts down from 1 at 0.25 to 0 at 0.5; time 0.3 gives 0.8.
			blendFactor = 1 - (time - 0.25f) * 4;
			sr.material.SetFloat("_Blend",blendFactor);
			sr.material.SetTexture("_MainTex",afternoonSky);
			sr.material.SetTexture("_Texture2",morningSky);
			
			if (useSkyForEffects) {
				mainColor = afternoonSky.GetPixelBilinear(0.5f,pixelCorrect);
				secondColor = morningSky.GetPixelBilinear(0.5f,pixelCorrect);
				lerpedColor = Color.Lerp(mainColor , secondColor , blendFactor);
				
				aMainColor = afternoonSky.GetPixelBilinear(0.5f,ambientCorrect);
				aSecondColor = morningSky.GetPixelBilinear(0.5f,ambientCorrect);
				aLerpedColor = Color.Lerp(aMainColor , aSecondColor , blendFactor);
			}
		}
		else if (time < 0.75) {
			blendFactor = (time - 0.5f) * 4;
			sr.material.SetFloat("_Blend",blendFactor);
			sr.material.SetTexture("_MainTex",afternoonSky);
			sr.material.SetTexture("_Texture2",eveningSky);
			
			if (useSkyForEffects) {
				mainColor = afternoonSky.GetPixelBilinear(0.5f,pixelCorrect);
				secondColor = eveningSky.GetPixelBilinear(0.5f,pixelCorrect);
				lerpedColor = Color.Lerp(mainColor , secondColor , blendFactor);
				
				aMainColor = afternoonSky.GetPixelBilinear(0.5f,ambientCorrect);
				aSecondColor = eveningSky.GetPixelBilinear(0.5f,ambientCorrect);
				aLerpedColor = Color.Lerp(aMainColor , aSecondColor , blendFactor);
			}
		}
		else if (time < 1) { 
			blendFactor = 1 - (time - 0.75f) * 4 ;
			sr.material.SetFloat("_Blend",blendFactor);
			sr.material.SetTexture("_MainTex",nightSky);
			sr.material.SetTexture("_Texture2",eveningSky);
			
			if (useSkyForEffects) {
				mainColor = nightSky.GetPixelBilinear(0.5f,pixelCorrect);
				secondColor = eveningSky.GetPixelBilinear(0.5f,pixelCorrect);
				lerpedColor = Color.Lerp(mainColor , secondColor , blendFactor);
				
				aMainColor = nightSky.GetPixelBilinear(0.5f,ambientCorrect);
				aSecondColor = eveningSky.GetPixelBilinear(0.5f,ambientCorrect);
				aLerpedColor = Color.Lerp(aMainColor , aSecondColor , blendFactor);
			}
		}
	
		Color sunColor = sunColorGradient.GetPixelBilinear(time,0.5f);
				
		Color ambientLightColor;
	    if (useSkyForEffects) { 
			ambientLightColor = aLerpedColor;	
		} else {
			ambientLightColor = customAmbientLight.GetPixelBilinear(time,0.5f);
		}
		
		RenderSettings.ambientLight = ambientLightColor;
				
		if (useSkyForEffects) { 
			RenderSettings.fogColor = lerpedColor;
		} else {
			RenderSettings.fogColor = customFogColor.GetPixelBilinear(time,0.5f);
		}
		
		Color cloudsColor;
		if (useSkyForEffects) {
			cloudsColor = sunColor;
		} else {
			cloudsColor = customCloudsTint.GetPixelBilinear(time,0.5f);
		}
		
		cr.material.SetColor("_TintColor", cloudsColor);
		
		// cloud starts at 0 and day at 1, so the first frame whose tint alpha is exactly 0 swaps
		// the texture; setting cloud to day blocks further swaps until day next increases.
		if (cloud < day && cloudsColor.a == 0f) { //changes and clouds texture every day (same time)
			cr.material.SetTexture("_MainTex", clouds[UnityEngine.Random.Range(0, clouds.Length)]);
			cloud = day;
		}
			
		sunDirectLight.light.color = sunColor;
		
		// Each light is lit only while its billboard is above the sky mesh centre.
		sunDirectLight.light.enabled = sunBillboard.position.y > clearSkyMesh.position.y ? true : false;
		moonDirectLight.light.enabled = moonBillboard.position.y > clearSkyMesh.position.y ? true : false;
		
		//Terrain grass wind control
		if (affectTerrain && Terrain.activeTerrain) {
			Terrain.activeTerrain.terrainData.wavingGrassTint = ambientLightColor;
		}
	}
}
