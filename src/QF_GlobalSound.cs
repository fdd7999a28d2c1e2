using UnityEngine;

/// <summary>
/// The loaded sound library: one clip per SoundLibrary entry, played through this object's
/// AudioSource.
/// </summary>
public class QF_GlobalSound : MonoBehaviour
{
	// PlayOver starts the sound over whatever plays; DontPlay skips it while it is still playing.
	public enum PlayMode { PlayOver, DontPlay }

	public AudioClip[] sounds;
	static QF_GlobalSound instance;
	AudioSource source;

	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
		if(!source)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
	}

	public static void Play(SoundLibrary sound)
	{
		Play(sound, PlayMode.PlayOver);
	}

	public static void Play(SoundLibrary sound, PlayMode mode)
	{
		if(!instance)
		{
			return;
		}
		AudioClip clip = instance.sounds[(int)sound];
		AudioSource source = instance.source;
		if(mode == PlayMode.DontPlay && source.isPlaying && source.clip == clip)
		{
			return;
		}
		source.clip = clip;
		source.Play();
	}
}
