// Stand-in for the Unity engine: Light, plain state.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
