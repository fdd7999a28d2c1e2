// Stand-in for the Unity engine: GUITexture, a screen-space picture hit-tested by its pixel rectangle.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = Color.gray;
		public Texture texture;

		// Whether a screen point lies in pixelInset.
		public bool HitTest(Vector3 screenPosition)
		{
			return pixelInset.Contains(screenPosition);
		}
	}
}
