/*
 * Each frame it casts straight down and tints this object's material with the baked lightmap
 * colour at the hit point, so it picks up the lighting of the surface below.
 */
using UnityEngine;

public class DynamicLightmap : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		RaycastHit hit;
		
		if(!Physics.Raycast (transform.position, -Vector3.up, out hit)) return;
		
		Renderer rend = hit.collider.renderer;
		// Unlightmapped renderers have a negative index, and any index past the loaded lightmaps
		// is skipped too.
		if(rend == null || rend.lightmapIndex < 0 || rend.lightmapIndex >= LightmapSettings.lightmaps.Length) return;
		
		Texture2D tex = LightmapSettings.lightmaps[rend.lightmapIndex].lightmapFar;
		Color col = tex.GetPixelBilinear(hit.lightmapCoord.x, hit.lightmapCoord.y);
		
		gameObject.renderer.material.color = col;
	}
	
	
}
