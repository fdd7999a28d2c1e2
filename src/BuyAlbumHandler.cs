/*
 * Receives a button's click message, logs it, then opens a fixed external purchase link in the
 * system browser.
 */
using UnityEngine;

public class BuyAlbumHandler : MonoBehaviour 
{
	
	public void BuyAlbumClicked()
	{
		Debug.Log("Buy Album Clicked!");

		Application.OpenURL("http://click.linksynergy.com/fs-bin/stat?id=YOUR_AFFILIATE_ID&offerid=146261&type=3&subid=0&tmpid=1826&RD_PARM1=http%253A%252F%252Fitunes.apple.com%252Fus%252Falbum%252Fadventures-drankenstein%252Fid478521821%253FpartnerId%253D30");

	}
}
