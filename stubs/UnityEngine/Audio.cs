// Stand-in for the Unity engine: AudioSource and AudioClip - no sound, only what plays and until when (scaled time).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds; set by the host.
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;
		public float pitch = 1f;
		public float volume = 1f;

		bool played;
		float playedAt;
		float oneShotEnds = float.NegativeInfinity;

		// The clip plays from `time` until its end at the current pitch (for ever at pitch 0).
		public bool isPlaying
		{
			get
			{
				if (Time.time < oneShotEnds)
					return true;
				if (!played || clip == null)
					return false;
				if (pitch == 0f)
					return true;
				return Time.time - playedAt < (clip.length - time) / System.Math.Abs(pitch);
			}
		}

		public void Play()
		{
			played = true;
			playedAt = Time.time;
		}

		public void Stop()
		{
			played = false;
			oneShotEnds = float.NegativeInfinity;
		}

		// Plays a clip over what plays, without changing `clip`.
		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null)
				oneShotEnds = System.Math.Max(oneShotEnds, Time.time + oneShot.length / (pitch != 0f ? System.Math.Abs(pitch) : 1f));
		}
	}
}
