// Stand-in for the Unity engine: MonoBehaviour, the base of every game script (coroutines, print).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		// The first step runs at once; later steps in the frame loop.
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.Invoke(this, methodName, value), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this && c.name == methodName)
					c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this)
					c.done = true;
		}
	}
}
