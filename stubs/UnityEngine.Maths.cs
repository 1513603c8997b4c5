// Stand-in for the Unity engine's maths and Transform, with Unity's conventions (left-handed, y up,
// z forward, angles in degrees); the quaternion arithmetic is handed on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		internal SN.Vector3 N { get { return new SN.Vector3(x, y, z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		/// t is clamped to 0..1.
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x; this.y = y; this.z = z; this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		SN.Quaternion N { get { return new SN.Quaternion(x, y, z, w); } }
		static Quaternion From(SN.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		/// b first, then a.
		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.N * b.N); }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			SN.Vector3 r = SN.Vector3.Transform(v.N, q.N);
			return new Vector3(r.X, r.Y, r.Z);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			return From(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis.N), angle * Mathf.Deg2Rad));
		}

		/// Turns z degrees about z, then x about x, then y about y.
		public static Quaternion Euler(Vector3 euler)
		{
			return From(SN.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad));
		}

		/// Faces forward with y kept up.
		internal static Quaternion LookRotation(Vector3 forward)
		{
			SN.Vector3 z = SN.Vector3.Normalize(forward.N);
			SN.Vector3 x = SN.Vector3.Normalize(SN.Vector3.Cross(SN.Vector3.UnitY, z));
			SN.Vector3 y = SN.Vector3.Cross(z, x);
			return From(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}

		/// The angles that Euler turns back into this rotation, each in 0..360.
		public Vector3 eulerAngles
		{
			get {
				float m12 = 2 * (y * z - w * x);
				Vector3 e = new Vector3(MathF.Asin(Math.Clamp(-m12, -1f, 1f)), 0, 0);
				if (Mathf.Abs(m12) < 0.99999f) {
					e.y = Mathf.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					e.z = Mathf.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					e.y = Mathf.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
				}
				return new Vector3(Degrees360(e.x), Degrees360(e.y), Degrees360(e.z));
			}
		}

		static float Degrees360(float radians)
		{
			return ((radians / Mathf.Deg2Rad) % 360 + 360) % 360;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;

		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	/// Position, rotation and scale in world space; objects have no parents here.
	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		/// Self turns about the object's own axes, World about the scene's.
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}
	}
}
