/*
 * Makes a GUITexture a press-and-release button that sends functionToCall to clickDelegate.
 */
using UnityEngine;

public class GUITextureButton : MonoBehaviour 
{
	public GameObject clickDelegate;
	public string functionToCall;
	/// <summary>
	/// Set by a press that lands on the texture and cleared on the next release; a click fires only
	/// if that release is over the texture.
	/// </summary>
	bool depressed;
	
	
	void Update ()
	{	
		if(!depressed)
		{
			if(ClickHandler.isClicking() && guiTexture.HitTest(ClickHandler.Position2()))
			{
				depressed = true;
				
			}	
		}
		else
		{
			
			// Releasing elsewhere disarms it without a click.
			if(!ClickHandler.isClicking() &&  guiTexture.HitTest(ClickHandler.Position2()))
			{
				depressed = false;
				Click();
			}
			else if(!ClickHandler.isClicking())
			{
				depressed = false;
			}
			
		}
		
	}
	
	
	void Click()
	{
		if(clickDelegate)
		{
			clickDelegate.SendMessage(functionToCall, SendMessageOptions.DontRequireReceiver);
		}
	}
}
