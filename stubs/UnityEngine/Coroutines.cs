// Stand-in for the Unity engine: the coroutine handle and WaitForSeconds (scaled game time).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;                  // set when started by method name
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;                  // what the last step yielded
		internal float until;                  // end of a WaitForSeconds
		internal int frame;                    // frame of the last step
		internal bool done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
