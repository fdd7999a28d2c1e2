using UnityEngine;
using System.Collections.Generic; 
// QDebugGui.cs
// Quick Debug GUI
// A simple debugging system to pass debug strings to a GUI.

// Use QDebug.Log() to pass a debug string to this GUI.

public class QDebugGUI : MonoBehaviour {
	
	public bool isActive = true;
	public Rect drawRect = new Rect(0 ,0, 320, 320);
	public int maxLines = 8;
	/// <summary>
	/// One column per priority from 0 to 2.
	/// </summary>
	private List<string>[] debugStrings = new List<string>[3];
	
	void Start() {
		debugStrings[0] = new List<string>();
		debugStrings[1] = new List<string>();
		debugStrings[2] = new List<string>();
		QDebug.RegisterGUI(this, isActive);
	}
	
	public void AddLine(string debugString, int priority) {
		// Priorities outside 0 to 2 go into column 0.
		if (priority < 0 || priority > 2) {
			priority = 0;
		}
		debugStrings[priority].Add(debugString);
		// The column is trimmed to maxLines; it drops the oldest line.
		if (debugStrings[priority].Count > maxLines) {
			debugStrings[priority].RemoveAt(0);
		}
	}
	
	void OnGUI() {
		if (isActive) {
			// The window rectangle is stored back, so the window keeps its place when dragged.
			drawRect = GUI.Window (0, drawRect, DebugWindow, "QDebug");
		}
	}
	
	void DebugWindow (int windowID) {
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
				foreach (string debugString in debugStrings[0]) {
					GUILayout.Label(debugString);
				}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
				foreach (string debugString in debugStrings[1]) {
					GUILayout.Label(debugString);
				}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
				foreach (string debugString in debugStrings[2]) {
					GUILayout.Label(debugString);
				}
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
	}
	
	
}
