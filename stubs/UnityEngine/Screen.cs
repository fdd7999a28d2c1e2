// Stand-in for the Unity engine: Screen (size set by the host with Host.SetScreen; 480x320 by default).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
		public static int sleepTimeout { get; set; } = -2;
	}
}
