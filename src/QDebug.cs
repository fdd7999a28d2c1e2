using UnityEngine;
// QDebug.cs
// Quick Debug
// A simple debugging system to pass debug strings to a GUI.

public static class QDebug {
	static private QDebugGUI localGUI;
	static private bool isDebugging = false;
	/// <summary>
	/// Until a GUI registers, Log does nothing because isDebugging is still false.
	/// </summary>
	public static void RegisterGUI(QDebugGUI theGUI, bool debugActive) {
		isDebugging = debugActive;
		localGUI = theGUI;
	}
	
	public static void Log (string debugString = "Empty QDebug Log", int priority = 0) {
		if (isDebugging == false) {
			return;
		}
		// The localGUI set at registration receives the lines.
		localGUI.AddLine(debugString, priority);
	}
	
}
