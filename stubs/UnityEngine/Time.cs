// Stand-in for the Unity engine: Time, advanced by Host.Frame (deltaTime = dt * timeScale).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}
