// Stand-in for the Unity engine: ParticleEmitter - no particles, only whether it emits and how often a burst was asked for.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 worldVelocity;
		// Bursts asked for by Emit(), for the host to read.
		public int emitCount;

		public void Emit()
		{
			emitCount++;
		}
	}
}
