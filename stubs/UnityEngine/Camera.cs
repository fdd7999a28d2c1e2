// Stand-in for the Unity engine: Camera, projection between the world and the screen (full-screen viewport).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;   // vertical, degrees
		public bool orthographic;
		public float orthographicSize = 5f;   // half the view height in world units
		public float nearClipPlane = 0.3f;

		// The first live, enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.Live<Camera>())
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		[Obsolete("use Camera.main")]
		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		// Half extents of the view at distance depth along the camera's forward.
		Vector2 HalfView(float depth)
		{
			float h = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		// Screen pixels (x, y from the bottom left) and z = depth along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(local.z);
			return new Vector3((local.x / half.x + 1f) * 0.5f * pixelWidth, (local.y / half.y + 1f) * 0.5f * pixelHeight, local.z);
		}

		// Viewport x, y in 0..1 from the bottom left, z = distance along the camera's forward.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		// The ray from the near plane through a screen pixel.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}
}
