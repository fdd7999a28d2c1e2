// Stand-in for the Unity engine: Application (levels registered with Host.AddLevel; Quit and OpenURL recorded for the host).
namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static void LoadLevel(string name) { Host.LoadLevel(Host.LevelIndex(name)); }

		// Loads at the start of the next frame.
		public static void LoadLevelAsync(int index) { Host.pendingLevel = index; }
		public static void LoadLevelAsync(string name) { Host.pendingLevel = Host.LevelIndex(name); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			Host.OpenedUrls.Add(url);
		}
	}
}
