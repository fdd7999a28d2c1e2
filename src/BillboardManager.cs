/*
 * Builds a list of billboard ads from a downloaded, pipe-separated list of image URLs plus
 * textures set in the inspector. It loads the remote images in coroutines and hands random loaded
 * ads to BillboardController. BillboardAd holds one ad's URL, texture and loaded flag.
 * BillboardManager owns the list and caches whether every entry has loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BillboardAd {
	public string filename;
    public string URL;
    public Texture2D texture;
	public Texture2D backupTex;
	
    public bool isLoaded;

    public BillboardAd() {}
    public BillboardAd(string adURL) {
		URL = adURL;
    }

	/// <summary>
	/// Inspector textures are available at once, so they are marked loaded and never downloaded.
	/// </summary>
	public BillboardAd(Texture2D backupTex)
	{
		this.texture = backupTex;
		isLoaded = true;
	}


    public IEnumerator LoadTexture() {
        WWW www = new WWW(URL);

        yield return www;
		
		// On a failed request, texture and isLoaded stay unchanged, so RandomAd keeps returning
		// null for this ad.
		if ( www.error == null )
		{
			//loaded texture
			Debug.Log("Successfully loaded texture: " + URL);
			texture = www.texture;
        	isLoaded = true;		
		}
    }
}

public class BillboardManager : MonoBehaviour {
	
    List<BillboardAd> adList;
	public Texture2D[] backupAds;
	bool allAdsLoaded;

    IEnumerator Start() {
		adList = new List<BillboardAd>();
		WWW www = new WWW("http://ads.example/ads/adServe.php?appID=YOUR_APP_ID&adType=0");		
        yield return www;
		
		if ( www.error == null )
		{
			Debug.Log("BillboardManager::Start(): Successfully downloaded ad list!");
	        // The loop below skips the last piece of the split: "a|b|" yields a, b and an empty
	        // string, giving two ads.
	        string [] ads = www.text.Split('|');
			
			///Load Internet Ads
			for(int i = 0; i < ads.Length-1; i++)
			{
				Debug.Log("Loading internet ad: " + ads[i]);
				BillboardAd newAd = new BillboardAd(ads[i]);
				AddAd(newAd);
			}
		}
		
		///Load Default Ads
		for(int i = 0; i < backupAds.Length; i++)
		{
			Debug.Log("Loading backup ad: " + backupAds[i]);
			BillboardAd backupAd = new BillboardAd(backupAds[i]);
			AddAd(backupAd);
		}
		
		//Load
		for(int i = 0; i < adList.Count; i++)
		{
			// Only remote ads start unloaded, so only they are downloaded.
			if(adList[i].isLoaded == false)
			{
				LoadAdAsync(adList[i]);	
			}
		}
    }
	
	public void AddAd(BillboardAd ad) {
		adList.Add(ad);
		// A new entry may be unloaded, so the cached all-loaded flag is cleared.
		allAdsLoaded = false;
	}
	
	void LoadAdAsync (BillboardAd ad){
		StartCoroutine(LoadAd(ad));
	}
	
	IEnumerator LoadAd(BillboardAd ad){
		StartCoroutine( ad.LoadTexture() );
		LoadedAdCount();
		yield break;
	}
	
	public BillboardAd RandomAd(){
		// Returns null until Start has built the list and added at least one ad.
		if ( adList == null || adList.Count == 0 ) return null;
		
		BillboardAd ad = adList[ Random.Range(0,adList.Count) ];
		
		// An unloaded pick yields null rather than a second draw.
		if(!ad.isLoaded){
			//No Ad Until It's Loaded.
			return null;	
		}
		else{
			return ad;
		}
	}
	
	public int LoadedAdCount(){
		// Once every entry has loaded, the count is returned without scanning until AddAd clears
		// the flag.
		if ( allAdsLoaded ) return adList.Count;
		
		if ( adList == null ) return 0;
		
		int result = 0;
		for(int i = 0; i < adList.Count; i++)
		{
			if(adList[i].isLoaded)result++;
		}
		
		if(result == adList.Count)
			allAdsLoaded = true;
		
		return result;
	}
}
