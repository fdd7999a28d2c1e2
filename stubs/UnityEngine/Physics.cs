// Stand-in for the Unity engine: Physics (axis-aligned boxes only: raycasts, sphere overlap, rigidbody steps), RaycastHit, ForceMode.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
		// Where the ray met the face it hit, 0..1 across that face of the box.
		public Vector2 lightmapCoord;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Called by the frame loop before Update: moves every live, non-kinematic body by its velocity.
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.Live<Rigidbody>().ToList())
				body.Step(dt);
		}

		internal static void ResetState()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		// The nearest box the ray enters within distance; a box holding the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return false;
			bool found = false;
			float nearest = 0f;
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				c.GetBox(out min, out max);
				float t;
				int axis;
				if (!Slab(origin, dir, min, max, out t, out axis) || t > distance || (found && t >= nearest))
					continue;
				found = true;
				nearest = t;
				Vector3 p = origin + dir * t;
				float[] n = new float[3];
				n[axis] = Get(dir, axis) > 0f ? -1f : 1f;
				// The face's two other axes, as u and v: x and z on a top face, z and y on a side, x and y at the front.
				int u = axis == 0 ? 2 : 0, v = axis == 1 ? 2 : 1;
				hitInfo = new RaycastHit
				{
					point = p, collider = c,
					normal = new Vector3(n[0], n[1], n[2]),
					lightmapCoord = new Vector2(Fraction(p, min, max, u), Fraction(p, min, max, v)),
				};
			}
			return found;
		}

		// Colliders in the layer mask whose box comes within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 min, max;
				c.GetBox(out min, out max);
				float d2 = 0f;
				for (int i = 0; i < 3; i++)
				{
					float p = Get(position, i), d = p < Get(min, i) ? Get(min, i) - p : p > Get(max, i) ? p - Get(max, i) : 0f;
					d2 += d * d;
				}
				if (d2 <= radius * radius)
					result.Add(c);
			}
			return result.ToArray();
		}

		// Live, enabled colliders whose layer is in the mask.
		internal static List<Collider> Colliders(int layerMask)
		{
			return Host.Live<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
		}

		internal static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
		{
			for (int i = 0; i < 3; i++)
				if (Get(maxA, i) <= Get(minB, i) || Get(minA, i) >= Get(maxB, i))
					return false;
			return true;
		}

		internal static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		// Slab test: where a ray from outside enters the box, and across which axis.
		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out int axis)
		{
			tEnter = float.NegativeInfinity;
			axis = 0;
			float tExit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = Get(o, i), di = Get(d, i), lo = Get(min, i), hi = Get(max, i);
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi)
						return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tEnter) { tEnter = t1; axis = i; }
				if (t2 < tExit) tExit = t2;
			}
			return tEnter >= 0f && tEnter <= tExit;
		}

		static float Fraction(Vector3 p, Vector3 min, Vector3 max, int axis)
		{
			float size = Get(max, axis) - Get(min, axis);
			return size > 0f ? Mathf.Clamp01((Get(p, axis) - Get(min, axis)) / size) : 0f;
		}
	}
}
