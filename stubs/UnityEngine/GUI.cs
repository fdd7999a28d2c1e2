// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout, GUIUtility, GUIStyle, GUISkin) - nothing is drawn; the texts are recorded and buttons answer the host's clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object
	{
	}

	// A layout hint (here only a width); layout is not computed.
	public class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		// Texts drawn since the OnGUI pass began, and the texts the host clicked for this pass and for the next.
		internal static List<string> drawn = new List<string>();
		internal static List<string> clicks = new List<string>();
		internal static List<string> nextClicks = new List<string>();

		// Called by the frame loop before the OnGUI pass.
		internal static void BeginFrame()
		{
			drawn = new List<string>();
			clicks = nextClicks;
			nextClicks = new List<string>();
		}

		// Called by Host.Reset(): GUI state and the other engine-wide settings of this part.
		internal static void ResetState()
		{
			color = Color.white;
			skin = new GUISkin();
			drawn = new List<string>();
			clicks = new List<string>();
			nextClicks = new List<string>();
			RenderSettings.ResetState();
			LightmapSettings.lightmaps = new LightmapData[0];
			Physics.ResetState();
		}

		internal static bool DrawButton(string text)
		{
			drawn.Add(text);
			return clicks.Remove(text);
		}

		public static void Label(Rect position, string text)
		{
			drawn.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add(text);
		}

		// Draws the title, then the window's contents; the window stays where it is.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string title)
		{
			drawn.Add(title);
			func(id);
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.drawn.Add(text); }
		public static bool Button(string text) { return GUI.DrawButton(text); }

		// Nobody drags it here: the value stays, kept within the range.
		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			return Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
		}

		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
	}

	public static class GUIUtility
	{
		// Scales what is drawn after it around a screen point; text is recorded unscaled.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
	}
}
