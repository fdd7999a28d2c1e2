// Stand-in for the Unity engine: Rigidbody (velocity integration, forces, gravity; no rotation, no solver) and Collision.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public bool freezeRotation;

		// A Force waits for the next step, which applies it over its time; an Impulse changes the velocity at once (mass 1).
		Vector3 pendingAcceleration;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse)
				velocity = velocity + force;
			else
				pendingAcceleration = pendingAcceleration + force;
		}

		// With no rotation the position only matters for where the force comes from, not what it does.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
		}

		// A push away from the explosion (its centre moved down by upwardsModifier, which lifts the body), falling off linearly to nothing at radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 position = transform.position;
			float distance = Vector3.Distance(position, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 direction = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(direction * (explosionForce * scale), mode);
		}

		internal void Step(float dt)
		{
			Vector3 acceleration = pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero);
			pendingAcceleration = Vector3.zero;
			velocity = velocity + acceleration * dt;
			transform.position = transform.position + velocity * dt;
		}
	}

	// What OnCollisionEnter receives (nothing raises it here: there is no solver).
	public class Collision
	{
		public Collider collider;
	}
}
