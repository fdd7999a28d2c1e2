using UnityEngine;

public static class Platform
{
	// The screen's size against the 480x320 layout the GUI was made for.
	public static Vector2 Scale()
	{
		return new Vector2(Screen.width / 480f, Screen.height / 320f);
	}
}
