// Stand-in for the Unity engine: Quaternion, a rotation (Euler angles in degrees, applied Z, X, then Y).
// The components may be written directly (src sets rotation.y); every use works on the normalised value.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		static Quaternion Norm(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			return m < 1e-9f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		public static Quaternion Inverse(Quaternion q)
		{
			q = Norm(q);
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotation matrix entry m[row, col] of the normalised quaternion (in double: Euler angles near
		// straight up or down need the precision).
		float M(int row, int col)
		{
			double X = x, Y = y, Z = z, W = w, n = X * X + Y * Y + Z * Z + W * W, s = n > 0 ? 2 / n : 0;
			switch (row * 3 + col)
			{
				case 0: return (float)(1 - s * (Y * Y + Z * Z));
				case 1: return (float)(s * (X * Y - W * Z));
				case 2: return (float)(s * (X * Z + W * Y));
				case 3: return (float)(s * (X * Y + W * Z));
				case 4: return (float)(1 - s * (X * X + Z * Z));
				case 5: return (float)(s * (Y * Z - W * X));
				case 6: return (float)(s * (X * Z - W * Y));
				case 7: return (float)(s * (Y * Z + W * X));
				default: return (float)(1 - s * (X * X + Y * Y));
			}
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			return new Vector3(
				q.M(0, 0) * v.x + q.M(0, 1) * v.y + q.M(0, 2) * v.z,
				q.M(1, 0) * v.x + q.M(1, 1) * v.y + q.M(1, 2) * v.z,
				q.M(2, 0) * v.x + q.M(2, 1) * v.y + q.M(2, 2) * v.z);
		}

		// Degrees 0..360. The matrix is Ry * Rx * Rz: m12 = -sin(x), m10, m11 = cos(x) * (sin(z), cos(z)).
		public Vector3 eulerAngles
		{
			get
			{
				float cx = Mathf.Sqrt(M(1, 0) * M(1, 0) + M(1, 1) * M(1, 1)), ey, ez = 0f;
				if (cx > 1e-6f)
				{
					ey = Mathf.Atan2(M(0, 2), M(2, 2));
					ez = Mathf.Atan2(M(1, 0), M(1, 1));
				}
				else
					ey = Mathf.Atan2(-M(2, 0), M(0, 0));   // straight up or down: no z left
				return new Vector3(Wrap(Mathf.Atan2(-M(1, 2), cx)), Wrap(ey), Wrap(ez));
			}
			set { this = Euler(value); }
		}

		static float Wrap(float rad)
		{
			float a = rad * Mathf.Rad2Deg % 360f;
			if (a <= 0f) a += 360f;
			return a >= 360f ? 0f : a;
		}

		// Rotation with its forward (Z) along forward and its Y as near to up as possible.
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r == Vector3.zero) return FromToRotation(Vector3.forward, f);
			Vector3 u = Vector3.Cross(f, r);
			// Matrix with columns r, u, f to quaternion.
			float t = r.x + u.y + f.z;
			Quaternion q;
			if (t > 0f)
			{
				float s = (float)Math.Sqrt(t + 1f) * 2f;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			}
			else if (r.x > u.y && r.x > f.z)
			{
				float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (u.y > f.z)
			{
				float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return Norm(q);
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// The shortest rotation turning direction from into direction to.
		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Norm(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		// Angle in degrees between two rotations, 0..180; as close as == counts as 0.
		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Math.Min(Math.Abs(Dot(Norm(a), Norm(b))), 1f);
			return d > 0.999999f ? 0f : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		// Spherical interpolation along the short way, t clamped to 0..1.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Norm(a);
			b = Norm(b);
			float d = Dot(a, b);
			if (d < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				d = -d;
			}
			float wa = 1f - t, wb = t;
			if (d < 0.9995f)
			{
				double th = Math.Acos(d), s = Math.Sin(th);
				wa = (float)(Math.Sin((1 - t) * th) / s);
				wb = (float)(Math.Sin(t * th) / s);
			}
			return Norm(new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w));
		}

		// Turns from towards to by at most maxDegreesDelta.
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f) return Norm(to);
			return Slerp(from, to, Math.Min(1f, maxDegreesDelta / angle));
		}

		// Unity's rule: rotations this close are equal.
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ", " + w.ToString("F1") + ")";
		}
	}
}
