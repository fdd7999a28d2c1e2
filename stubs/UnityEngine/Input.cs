// Stand-in for the Unity engine: Input, Touch and TouchPhase; the state is set by the host (Host.SetMouse etc.).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool mouse, mouseLastFrame;
		internal static Touch[] touchList = new Touch[0];
		internal static readonly List<string> keysPressed = new List<string>();   // by the host, for the next frame
		internal static readonly List<string> keysDown = new List<string>();      // this frame

		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }

		// Only button 0 exists. Down/Up compare with the state of the previous frame.
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseLastFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && mouseLastFrame; }

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }

		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }
	}
}
