// Stand-in for the Unity engine: Collider and BoxCollider, as axis-aligned world boxes (no rotation).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// The world box: a unit box at the transform, scaled.
		internal virtual void GetBox(out Vector3 min, out Vector3 max)
		{
			Box(Vector3.zero, Vector3.one, out min, out max);
		}

		// A local box (center, size) in world space: scaled by the scale chain, moved to the position.
		internal void Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Vector3 scale = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent)
				scale = Vector3.Scale(scale, t.localScale);
			Vector3 c = transform.position + Vector3.Scale(center, scale);
			Vector3 half = Vector3.Scale(size, scale) * 0.5f;
			half = new Vector3(System.Math.Abs(half.x), System.Math.Abs(half.y), System.Math.Abs(half.z));
			min = c - half;
			max = c + half;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			Box(center, size, out min, out max);
		}
	}
}
