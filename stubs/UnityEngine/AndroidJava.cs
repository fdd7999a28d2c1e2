// Stand-in for the Android host: AndroidJavaObject and AndroidJavaClass - no Java here; each call is logged, object results are new stand-in objects.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			Log(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log(methodName, args);
			return Result<T>(methodName + "()");
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("AndroidJava: " + className + "." + fieldName);
			return Result<T>(fieldName);
		}

		public override string ToString() { return className; }

		void Log(string methodName, object[] args)
		{
			Debug.Log("AndroidJava: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
		}

		// An object result stands for what the member returned.
		T Result<T>(string member)
		{
			return (T)(object)new AndroidJavaObject(className + "." + member);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
