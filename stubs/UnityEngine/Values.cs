// Stand-in for the Unity engine's value types: Vector3, Vector2, Quaternion (arithmetic by
// System.Numerics, Euler angles in Unity's Z-X-Y order), Color, Mathf and Random. Not Unity's code.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this / magnitude : zero; }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		// Equal within Unity's tolerance.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static float Angle (Vector3 from, Vector3 to) {
			float dot = from.x * to.x + from.y * to.y + from.z * to.z;
			float lengths = from.magnitude * to.magnitude;
			return lengths < 1e-10f ? 0 : (float)(Math.Acos (Mathf.Clamp (dot / lengths, -1f, 1f)) * 180 / Math.PI);
		}

		public override string ToString () {
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static float Distance (Vector2 a, Vector2 b) {
			return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		Quaternion (N.Quaternion q) {
			x = q.X;
			y = q.Y;
			z = q.Z;
			w = q.W;
		}

		N.Quaternion Numerics {
			get { return new N.Quaternion (x, y, z, w); }
		}

		public static Quaternion identity {
			get { return new Quaternion (N.Quaternion.Identity); }
		}

		static N.Quaternion Axis (float x, float y, float z, float degrees) {
			return N.Quaternion.CreateFromAxisAngle (new N.Vector3 (x, y, z), degrees * (float)Math.PI / 180);
		}

		/// <summary>
		/// Turns z degrees about z, then x about x, then y about y, as Unity does.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion (Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z));
		}

		public static Quaternion Euler (Vector3 euler) {
			return Euler (euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles {
			get {
				Vector3 right = this * Vector3.right, up = this * Vector3.up, forward = this * Vector3.forward;
				float pitch = (float)Math.Asin (Mathf.Clamp (-forward.y, -1f, 1f));
				bool locked = Math.Abs (forward.y) > 0.9999f;
				float yaw = locked ? (float)Math.Atan2 (-right.z, right.x) : (float)Math.Atan2 (forward.x, forward.z);
				float roll = locked ? 0 : (float)Math.Atan2 (right.y, up.y);
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (roll));
			}
		}

		static float Degrees (float radians) {
			float degrees = radians * 180 / (float)Math.PI % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		/// <summary>
		/// Faces the direction with the world up kept up; a zero direction gives identity.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward) {
			// A zero direction gives identity silently here, where Unity also logs that the
			// viewing vector is zero.
			if (forward.magnitude < 1e-5f) {
				return identity;
			}
			forward = forward.normalized;
			return Euler ((float)(Math.Asin (-forward.y) * 180 / Math.PI), (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), 0);
		}

		public static float Angle (Quaternion a, Quaternion b) {
			float dot = Math.Min (Math.Abs (N.Quaternion.Dot (a.Numerics, b.Numerics)), 1f);
			return (float)(Math.Acos (dot) * 2 * 180 / Math.PI);
		}

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle (from, to);
			return angle < 1e-3f ? to : new Quaternion (N.Quaternion.Slerp (from.Numerics, to.Numerics, Math.Min (1f, maxDegreesDelta / angle)));
		}

		public static Quaternion Inverse (Quaternion rotation) {
			return new Quaternion (N.Quaternion.Inverse (rotation.Numerics));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.Numerics * b.Numerics);
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			N.Vector3 turned = N.Vector3.Transform (new N.Vector3 (point.x, point.y, point.z), rotation.Numerics);
			return new Vector3 (turned.X, turned.Y, turned.Z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		public static int Clamp (int value, int min, int max) {
			return value < min ? min : value > max ? max : value;
		}

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp (t, 0f, 1f);
		}

		public static float MoveTowards (float current, float target, float maxDelta) {
			return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}

		public static float Abs (float value) {
			return Math.Abs (value);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		// The maximum is excluded for whole numbers, as in Unity.
		public static int Range (int min, int max) {
			return max <= min ? min : generator.Next (min, max);
		}

		public static float Range (float min, float max) {
			// The maximum itself is never returned here, while Unity's float Range includes it.
			return min + (float)generator.NextDouble () * (max - min);
		}
	}
}
