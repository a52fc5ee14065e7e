// Stand-in for Unity's value types: Vector2, Vector3, Quaternion, Color, Rect, Matrix4x4, Mathf, Ray,
// RaycastHit and Random (only the members the game calls, plus what the stand-ins need).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && this == v; }

		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public struct Rect
	{
		public Rect(float left, float top, float width, float height)
		{
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// Returns the all-zero matrix whatever position, rotation and scale are passed, where
		/// Unity builds the translation-rotation-scale matrix from them.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); }
	}

	public struct Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		internal Collider hit;

		public Collider collider { get { return hit; } }

		public Transform transform { get { return hit == null ? null : hit.transform; } }
	}

	/// <summary>Unity's Random on one seeded generator (Engine.Reset restarts it), so runs repeat.</summary>
	public sealed class Random
	{
		public static float value { get { return (float)StandIn.Engine.random.NextDouble(); } }

		public static int Range(int min, int max) { return max <= min ? min : StandIn.Engine.random.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)StandIn.Engine.random.NextDouble() * (max - min); }
	}
}
