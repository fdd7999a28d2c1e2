// Stand-in for the Unity engine: ParticleEmitter - no particles, only whether it emits.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 worldVelocity;

		public void Emit()
		{
		}
	}
}
