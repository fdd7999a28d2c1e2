/*
 * MusicInfo describes one track: its clip, start offset, length and title. MusicPlayer copies the
 * playlist once in Start, shuffled or in order. If playOnAwake is set, PlayLoop then plays each
 * track on a fixed schedule: fade in, show the title, wait, show it again, fade out for ten
 * seconds, advance. All waits use real time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class MusicInfo
{
	public string title;
	public string buyURL;
	
	public AudioClip clip;
	public float startTime;
	public float clipLength;
	
	
}

/// <summary>
/// Plays the ordered playlist on real time, so tracks keep advancing while the game is paused; it
/// starts over after the last track only when repeat is set.
/// </summary>
public class MusicPlayer : MonoBehaviour 
{
	//list of tracks
	public List<MusicInfo> playlist;
	/// <summary>
	/// Filled once in Start; PlayLoop indexes it by songIndex and expects at least one entry.
	/// </summary>
	List<MusicInfo> orderedPlaylist;
	
	//choose start track
	private int songIndex;
	
	//Flag for actual is doing something else
	private bool isPlaying;
	
	public bool repeat = true;
	public bool playOnAwake, shuffle, introMode = true;
	
	//reference to the AudioSource control
	public AudioSource player;
	
	public bool showSongTitle = true;
	
	public float showTitleLength = 3f;
	
	
	public GameObject nowPlayingRoot;
	
	public TextMesh nowPlayingText;
	
	void Start () 
	{
		orderedPlaylist = new List<MusicInfo>();
		
		if(shuffle)
			Shuffle();
		else if(playlist != null)
			orderedPlaylist.AddRange(playlist);
		
		if(playOnAwake)
			StartCoroutine(PlayLoop());
		
	}
	
	private void Shuffle()
	{
		// Draws uniformly without replacement from a copy, so the public playlist keeps its order.
		List<MusicInfo> unsortedPlaylist = new List<MusicInfo>(playlist);
		orderedPlaylist.Clear();
		
		while(unsortedPlaylist.Count > 0)
		{
			int choice = Random.Range(0, unsortedPlaylist.Count);
			orderedPlaylist.Add( unsortedPlaylist[choice] );
			unsortedPlaylist.RemoveAt(choice);
		}
	}
	
	
	private IEnumerator YieldRealtime(float yieldTime)
	{
	    // Uses real time because pausing drops Time.timeScale to almost zero, which would stretch
	    // scaled waits.
	    float endTime = Time.realtimeSinceStartup + yieldTime;
	    while (Time.realtimeSinceStartup < endTime) 
		{
	        yield return 0;
	    }
	}
	
	
	private IEnumerator PlayLoop()
	{
		
		isPlaying = true;
		
		while(isPlaying)
		{		
			player.Stop();
			player.clip = orderedPlaylist[songIndex].clip;
			// Playback starts at this offset, but the schedule below is timed from clipLength
			// alone.
			player.time = orderedPlaylist[songIndex].startTime;
			player.Play();
			
			// Fades are skipped while time is nearly stopped, such as during pause.
			if(Time.timeScale > 0.1f)	
				animation.Play("MusicFadeIn");
			
			if(introMode)
				yield return StartCoroutine(YieldRealtime(10));
				
			nowPlayingText.text = orderedPlaylist[songIndex].title;
			nowPlayingRoot.animation.Play("NowPlayingAnimation");
				
			// For clipLength 180 in intro mode: 10 s before the title, then 180 - 10 - 10 = 160,
			// then the 10 s fade, 180 s in all; later tracks wait 170 then 10.
			yield return StartCoroutine(YieldRealtime(orderedPlaylist[songIndex].clipLength - 10 - (introMode ? 10 : 0) ));
			
			introMode = false;
			
			nowPlayingRoot.animation.Play("NowPlayingAnimation");
			
			if(Time.timeScale > 0.1f)
				animation.Play("MusicFadeOut");
			
			yield return StartCoroutine(YieldRealtime(10));
			
			songIndex++;
			// After the last track the index wraps to 0 and the loop continues only if repeat is
			// set.
			if(songIndex == orderedPlaylist.Count)
			{
				songIndex = 0;
				isPlaying = repeat;
			}
		}
	}
	
	
	private void Stop ()
	{
		if(player)
			player.Stop();
		
		// The loop checks this flag only at its top, so the current track's remaining waits still
		// run.
		isPlaying = false;
	}
	
	private void BuySong()
	{
		// Uses whichever track songIndex points at now, which may already be the next one during a
		// fade-out.
		Debug.Log("Opening song purchase link:" + orderedPlaylist[songIndex].buyURL);
		Application.OpenURL(orderedPlaylist[songIndex].buyURL);
	}
	
	IEnumerator BuySongThread()
	{
		Debug.Log ("Open URL Thread");
		yield return null;
		Application.OpenURL("http://engadget.com");
		yield return null;
	}
}
