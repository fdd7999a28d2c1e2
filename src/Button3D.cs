using UnityEngine;

public class Button3D : MonoBehaviour
{
	public GameObject clickDelegate;
	public string functionToCall;
	public bool monitorClicks = true;
	public Camera sourceCamera;
	
	// Update is called once per frame
	void Update ()
	{
		
		if(monitorClicks)
		{
			
			//if there's no camera, skip it
			if(!sourceCamera)
				return;
			
			//create a ray cast and set it to the mouses cursor position in game
			RaycastHit hit;
			
			
			// Fires on press, only if this button is the nearest collider within 100 units.
			if (ClickHandler.didClickDown() && Physics.Raycast(sourceCamera.ScreenPointToRay(ClickHandler.Position3()), out hit, 100f))
			{
				//if the object that was clicked is this button
				if(hit.transform.gameObject == gameObject)
				{
						Click();
				}
			}	
		}	
	}
	
	void Click()
	{
		if(clickDelegate)
		{
			// A delegate lacking functionToCall gets no error.
			clickDelegate.SendMessage(functionToCall, SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
}
