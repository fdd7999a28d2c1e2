// Stand-in for the Unity engine: CharacterController (moves through everything, then reports what it touches) and ControllerColliderHit.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class ControllerColliderHit
	{
		public Collider collider;
		public CharacterController controller;
		public Vector3 point, normal, moveDirection;
		public float moveLength;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center = Vector3.zero;

		Vector3 lastVelocity;
		public Vector3 velocity { get { return lastVelocity; } }

		// Triggers each controller is inside, kept outside the fields so a clone starts with none.
		static readonly ConditionalWeakTable<CharacterController, HashSet<Collider>> inside = new ConditionalWeakTable<CharacterController, HashSet<Collider>>();

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			Box(center, new Vector3(2f * radius, height, 2f * radius), out min, out max);
		}

		// Horizontal speed in units per second; there is no ground response, so no gravity is added.
		public void SimpleMove(Vector3 speed)
		{
			Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
		}

		// Moves by motion, then reports the solid colliders it overlaps to itself and the triggers it enters, stays in and leaves to both sides.
		public void Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			float dt = Time.deltaTime;
			lastVelocity = dt > 0f ? motion / dt : Vector3.zero;

			Vector3 min, max;
			GetBox(out min, out max);
			Vector3 mid = (min + max) * 0.5f;
			HashSet<Collider> before = inside.GetValue(this, k => new HashSet<Collider>());
			HashSet<Collider> now = new HashSet<Collider>();
			foreach (Collider other in Physics.Colliders(Physics.AllLayers))
			{
				if (other == this || other.gameObject == gameObject)
					continue;
				Vector3 omin, omax;
				other.GetBox(out omin, out omax);
				if (!Physics.Overlap(min, max, omin, omax))
					continue;
				if (other.isTrigger)
				{
					now.Add(other);
					string message = before.Contains(other) ? "OnTriggerStay" : "OnTriggerEnter";
					gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
					other.gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
				}
				else
					gameObject.SendMessage("OnControllerColliderHit", Hit(other, mid, omin, omax, motion), SendMessageOptions.DontRequireReceiver);
			}
			foreach (Collider other in before.Where(c => c != null && !now.Contains(c)))
			{
				gameObject.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
				other.gameObject.SendMessage("OnTriggerExit", this, SendMessageOptions.DontRequireReceiver);
			}
			inside.AddOrUpdate(this, now);
		}

		// The contact: the point of the other box nearest this one's middle, the normal along the axis of least overlap, facing this controller.
		ControllerColliderHit Hit(Collider other, Vector3 mid, Vector3 omin, Vector3 omax, Vector3 motion)
		{
			float[] p = new float[3], n = new float[3];
			int axis = 0;
			float least = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float m = Physics.Get(mid, i), lo = Physics.Get(omin, i), hi = Physics.Get(omax, i);
				p[i] = Mathf.Clamp(m, lo, hi);
				float depth = System.Math.Min(System.Math.Abs(m - lo), System.Math.Abs(hi - m));
				if (depth < least) { least = depth; axis = i; }
			}
			n[axis] = Physics.Get(mid, axis) >= (Physics.Get(omin, axis) + Physics.Get(omax, axis)) * 0.5f ? 1f : -1f;
			return new ControllerColliderHit
			{
				collider = other, controller = this,
				point = new Vector3(p[0], p[1], p[2]), normal = new Vector3(n[0], n[1], n[2]),
				moveDirection = motion.normalized, moveLength = motion.magnitude,
			};
		}
	}
}
