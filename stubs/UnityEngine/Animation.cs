// Stand-in for the Unity engine: Animation, AnimationState, WrapMode - named states and which of them play; time does not advance.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// A clip's state; `enabled` is whether it plays. The host sets `length` (seconds, 1 when not set).
	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public float time;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		// In the order they were made; the first is the default clip. A List, so a clone gets its own states.
		List<AnimationState> states = new List<AnimationState>();

		// A state is made on first use, as the host's way of adding a clip.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = states.Find(s => s.name == name);
				if (state == null)
				{
					state = new AnimationState { name = name, wrapMode = wrapMode };
					states.Add(state);
				}
				return state;
			}
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState state = states.Find(s => s.name == name);
			return state != null && state.enabled;
		}

		// Plays the default (first) clip; false when there is none.
		public bool Play()
		{
			return states.Count > 0 && Play(states[0].name);
		}

		// Plays the clip from its current time and stops the others on its layer.
		public bool Play(string name)
		{
			AnimationState state = this[name];
			foreach (AnimationState other in states)
				if (other != state && other.layer == state.layer)
					Stop(other);
			state.enabled = true;
			return true;
		}

		// No blending here: the fade ends at once.
		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			Play(name);
		}

		// Stops and rewinds every clip.
		public void Stop()
		{
			foreach (AnimationState state in states)
				Stop(state);
		}

		static void Stop(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
		}
	}
}
