/*
 * Draws a floating IMGUI text label that fades in, holds, fades out and rises over lifeSpan, then
 * destroys itself. Start fixes the screen anchor once from targetTransform and starts two
 * coroutines: AnimateRise sets the height offset and AnimateAlpha the opacity. OnGUI reads both on
 * every call and copies the opacity onto any GUITexture dependents.
 */
using UnityEngine;
using System.Collections;

public class BonusPopup : MonoBehaviour {
	public string text;

	public float textScale = 1;

	public Transform targetTransform;
	public GUIStyle guiStyle;

	public float lifeSpan = 2.0f;
	public float fadeTime = 0.5f;

	public float rise = 50f;

	public GUITexture[] guiTextureDependents;//A texture that should match the transparency of the popup
	public bool selfDestruct = true;
	public float dependentsAlphaFactor = 1f;


	private Vector2 platformScale = new Vector2(1,1);


	public Vector2 screenPoint;
	float height;

	float alpha;

	// Use this for initialization
	void Start () {
		platformScale = Platform.Scale();
		// Copying y into x scales the text uniformly by the vertical factor from Platform.Scale.
		platformScale.x = platformScale.y;
		ResetPosition();
		StartCoroutine( AnimateRise() );
		StartCoroutine( AnimateAlpha() );
	}

	void ResetPosition() {
		if ( targetTransform )
		{
			screenPoint = Camera.main.WorldToScreenPoint(targetTransform.position);
			// WorldToScreenPoint counts y up from the bottom and IMGUI counts down from the top,
			// so y is flipped.
			screenPoint.y = Camera.main.pixelHeight - screenPoint.y;
		}
		else
		{
			//default to middle of screen if no target
			screenPoint = new Vector2( Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2 );
		}
	}
	
	void setDependentsAlpha(float alpha){
		for(int i = 0; i < guiTextureDependents.Length; i++)
		{
			if(guiTextureDependents[i])
			{
				GUITexture dependent = guiTextureDependents[i];
				// Each call also activates the dependent, so it shows for as long as the popup
				// draws.
				dependent.gameObject.SetActive(true);
				Color newColor = dependent.color;
				newColor.a = (alpha * dependentsAlphaFactor);
				dependent.color = newColor;
			}
		}
	}
	
	void setDependentsActive(bool active){
		for(int i = 0; i < guiTextureDependents.Length; i++)
		{
			if(guiTextureDependents[i])
			{
				GUITexture dependent = guiTextureDependents[i];
				dependent.gameObject.SetActive(active);
			}
		}
	}
	
	void OnGUI()
	{
		// The pivot is the label's horizontal centre on its top edge, so scaling keeps the label
		// centred over its anchor.
		GUIUtility.ScaleAroundPivot(new Vector2(textScale*platformScale.x,textScale*platformScale.y),new Vector2(screenPoint.x, screenPoint.y - height - guiStyle.fixedHeight / 2));
		
		Color newColor = GUI.color;
		newColor.a = alpha;
		GUI.color = newColor;
		GUIUtilities.DrawShadowLabel( new Rect(screenPoint.x - guiStyle.fixedWidth / 2, screenPoint.y - height - guiStyle.fixedHeight / 2, 0, 0), text, guiStyle );
		
		//fade out dependents
		if(guiTextureDependents.Length>0)
			setDependentsAlpha(alpha);
	}
	
	IEnumerator AnimateRise () {
        float startTime = Time.time;
        float endTime = startTime+lifeSpan; //start time plus duration
        while (Time.time < endTime) 
        {
			// Height grows linearly to rise over lifeSpan: with 50 and 2 s, it is 25 pixels after
			// 1 s.
			height = rise * (Time.time - startTime) / (endTime - startTime);
			yield return null;
        }
    }
	
	IEnumerator AnimateAlpha () {
        float startTime = Time.time;
        float endTime = startTime+fadeTime; //start time plus duration
		
		//Fade In
        alpha = 0f;
        while (Time.time < endTime) 
        {
			alpha = (Time.time - startTime) / (endTime - startTime);
			yield return null;
        }
		// The hold lasts lifeSpan minus both fades, 2 − 2 × 0.5 = 1 s with the defaults, so the
		// whole fade sequence spans lifeSpan.
		alpha = 1f;
		//Wait
		yield return new WaitForSeconds(lifeSpan-2*fadeTime);

		//Fade Out
		startTime = Time.time;
		endTime = startTime+fadeTime; //start time plus duration
		
        while (Time.time < endTime) 
        {
			alpha = 1f - (Time.time - startTime) / (endTime - startTime);
			yield return null;
        }
		// Without selfDestruct the object stays after the fade-out.
		if(selfDestruct)
		{
			// Dependents are deactivated before the destroy so they do not stay on screen.
			setDependentsActive(false);
			Destroy(gameObject);
		}
	}
}
