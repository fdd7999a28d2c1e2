// Stand-in for the Unity engine: Texture and Texture2D - a size and pixels the host sets, sampled for real.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		// Row by row from the bottom, as Unity stores them; made on first write (clear until then).
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
		}

		public Color GetPixel(int x, int y)
		{
			if (pixels == null || w == 0 || h == 0)
				return Color.clear;
			x = x < 0 ? 0 : x >= w ? w - 1 : x;
			y = y < 0 ? 0 : y >= h ? h - 1 : y;
			return pixels[y * w + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h)
				return;
			if (pixels == null)
				pixels = new Color[w * h];
			pixels[y * w + x] = color;
		}

		// u, v in 0..1 over the texture, clamped at its edges; blends the four nearest pixel centres.
		public Color GetPixelBilinear(float u, float v)
		{
			float x = Mathf.Clamp01(u) * w - 0.5f, y = Mathf.Clamp01(v) * h - 0.5f;
			int x0 = (int)Mathf.Floor(x), y0 = (int)Mathf.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(bottom, top, fy);
		}
	}
}
