// Stand-in for the Unity engine: the host's view of the immediate-mode GUI (not Unity API).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		// Texts drawn by GUI.Label, GUI.Window titles, GUILayout.Label and the buttons in the last frame's OnGUI pass, in drawing order.
		public static IReadOnlyList<string> GuiTexts { get { return GUI.drawn.AsReadOnly(); } }

		// A GUI button with this text returns true once, in the next frame's OnGUI pass.
		public static void ClickGui(string text)
		{
			GUI.nextClicks.Add(text);
		}
	}
}
