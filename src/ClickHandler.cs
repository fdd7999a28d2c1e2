/*
 * Reads the left mouse button (index 0) and the cursor's screen position straight from Unity's
 * Input on every call.
 */
using UnityEngine;

public static class ClickHandler
{
	public static bool isClicking()
	{
		return Input.GetMouseButton(0);
	}
	
	public static bool didClickDown()
  	{
    	return Input.GetMouseButtonDown(0);
  	}
	
	public static Vector2 Position2()
	{
		Vector3 position3 = Input.mousePosition;
		
		return new Vector2( position3.x, position3.y );
	}

	public static Vector3 Position3()
	{		
		return Input.mousePosition;
	}
}
