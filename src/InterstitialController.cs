using UnityEngine;

/// <summary>
/// The full-screen ad between runs.
/// </summary>
public class InterstitialController : MonoBehaviour
{
	public void RefreshAd()
	{
		AdMobAndroid.requestInterstitial();
	}

	public void Show()
	{
		// The ad covers the game until the player closes it, so the new run loads behind it.
		if(AdMobAndroid.isInterstitialReady())
		{
			AdMobAndroid.displayInterstitial();
		}
		DODGameController gameController = FindObjectOfType(typeof(DODGameController)) as DODGameController;
		gameController.PlayAgainForce();
	}
}
