// Stand-in for the Unity engine: TextMesh, its text.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text;
	}
}
