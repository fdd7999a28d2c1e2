// Stand-in for the AdMob Android plugin: banner and interstitial calls, logged.
// There is no ad server, so an interstitial is never ready.
using UnityEngine;

public static class AdMobAndroid
{
	public static bool bannerShowing;

	public static void createBanner()
	{
		Debug.Log("AdMobAndroid.createBanner");
		bannerShowing = true;
	}

	public static void destroyBanner()
	{
		Debug.Log("AdMobAndroid.destroyBanner");
		bannerShowing = false;
	}

	public static void requestInterstitial()
	{
		Debug.Log("AdMobAndroid.requestInterstitial (no ad server: nothing will load)");
	}

	public static bool isInterstitialReady()
	{
		return false;
	}

	public static void displayInterstitial()
	{
		Debug.Log("AdMobAndroid.displayInterstitial: no interstitial ready");
	}
}
