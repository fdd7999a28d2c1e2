using UnityEngine;

public class GUITextureButton : MonoBehaviour 
{
	public GameObject clickDelegate;
	public string functionToCall;
	bool depressed;
	
	
	void Update ()
	{	
		if(!depressed)
		{
			// Arms on touch over the texture. Fires on release only if still over it.
			if(ClickHandler.isClicking() && guiTexture.HitTest(ClickHandler.Position2()))
			{
				depressed = true;
				
			}	
		}
		else
		{
			
			// Releasing elsewhere leaves depressed set until a later release over the texture.
			if(!ClickHandler.isClicking() &&  guiTexture.HitTest(ClickHandler.Position2()))
			{
				depressed = false;
				Click();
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
