/*
 * Debug GUI for the sky: shows the sky's time as a clock, lets a slider set dayInterval, and
 * toggles the sky's visuals.
 */
using UnityEngine;

public class SkyDemoGUI : MonoBehaviour {
	public GUISkin guiSkin;
	public Color guiColor = Color.white;
	public Transform skyPrefab;
	
	private bool hidden;
	private MobileSkySystem skyScript;
	private Transform t;

	void Start() {
		t = transform;
		if (skyPrefab == null) {
			// With no prefab set, this object's own transform is used as the sky root.
			skyPrefab = t;
		}
		t = skyPrefab;
		skyScript = skyPrefab.GetComponentInChildren(typeof(MobileSkySystem))as MobileSkySystem;
	}
	
	void OnGUI() {
		
		if (skyScript == null)
			return;
		
		if (guiSkin != null) {
			GUI.skin = guiSkin;
		}
		
		GUI.color = guiColor;
		
		// Converts the day fraction to seconds: time 0.4 gives 34560 s, shown as 09:36:00.
		float timeValue = (skyScript.time*24*3600);
		
		//row contains horas, minutes and seconds.
		float row0 = Mathf.Floor(timeValue / 3600);
		float row1 = Mathf.Floor(timeValue % 3600 / 60);
		float row2 = Mathf.Floor(timeValue % 3600 % 60);
			
		GUILayout.Label("Game Time: " + (row0 < 10 ? "0" + row0 + ":" : row0 + ":") + (row1 < 10 ? "0" + row1 : row1.ToString()) + ":" + (row2 < 10 ? "0" + row2 : row2.ToString()), GUILayout.Width(200f)); 
		
		GUILayout.Label("Day Duration: " + skyScript.dayInterval.ToString("f0"));
		// The slider runs from 90 s up to a full 24-hour day of 86400 s.
		skyScript.dayInterval = GUILayout.HorizontalSlider(skyScript.dayInterval,90f,24f*3600f); 
		
		if (!hidden) {
		if (GUILayout.Button("Disable Sky")){ 
			// Hides only direct children without a Light. MobileSkySystem.Start re-parents the
			// billboards under the lights, so they are switched off separately.
			for (int i=0; i<t.childCount; i++) {
				if (t.GetChild(i).light == null) {
					t.GetChild(i).gameObject.SetActive(false);
				}
			}
			
			skyScript.sunBillboard.gameObject.SetActive(false);
			skyScript.moonBillboard.gameObject.SetActive(false);
			
			hidden = true;
		}}
		
		if (hidden) {
		if (GUILayout.Button("Enable Sky")){ 
			for (int i=0; i<t.childCount; i++) {
				if (t.GetChild(i).light == null) {
					t.GetChild(i).gameObject.SetActive(true);
				}
			}
			
			skyScript.sunBillboard.gameObject.SetActive(true);
			skyScript.moonBillboard.gameObject.SetActive(true);
			
			hidden = false;
		}}
	}
}
