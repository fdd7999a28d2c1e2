// Stand-in for the Unity engine: CharacterController (moves through everything, then reports what it touches) and ControllerColliderHit.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		Vector3 lastVelocity;
		public Vector3 velocity { get { return lastVelocity; } }

		// Triggers each controller is inside, kept outside the fields so a clone starts with none.
		static readonly ConditionalWeakTable<CharacterController, HashSet<Collider>> inside = new ConditionalWeakTable<CharacterController, HashSet<Collider>>();

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			Box(Vector3.zero, new Vector3(2f * radius, height, 2f * radius), out min, out max);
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
					gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = other, moveDirection = motion.normalized }, SendMessageOptions.DontRequireReceiver);
			}
			foreach (Collider other in before.Where(c => c != null && !now.Contains(c)))
			{
				gameObject.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
				other.gameObject.SendMessage("OnTriggerExit", this, SendMessageOptions.DontRequireReceiver);
			}
			inside.AddOrUpdate(this, now);
		}
	}
}
