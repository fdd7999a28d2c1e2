using UnityEngine;

public static class GUIUtilities
{
	// A black copy one pixel down and right, then the label in the current colour over it.
	public static void DrawShadowLabel(Rect position, string text, GUIStyle style)
	{
		Color color = GUI.color;
		GUI.color = new Color(0f, 0f, 0f);
		GUI.Label(new Rect(position.x + 1, position.y + 1, position.width, position.height), text, style);
		GUI.color = color;
		GUI.Label(position, text, style);
	}
}
