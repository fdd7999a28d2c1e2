// Stand-in for the Unity engine: scene-wide render settings (RenderSettings, LightmapSettings, LightmapData) and Terrain, plain state.
using System.Linq;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static Material skybox;

		internal static void ResetState()
		{
			ambientLight = new Color(0.2f, 0.2f, 0.2f);
			fogColor = Color.gray;
			skybox = null;
		}

		static RenderSettings() { ResetState(); }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		// Indexed by Renderer.lightmapIndex; set by the host.
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public class TerrainData : Object
	{
		public Color wavingGrassTint;
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;

		// The first live terrain; this game's scenes have none.
		public static Terrain activeTerrain { get { return Host.Live<Terrain>().FirstOrDefault(); } }
	}
}
