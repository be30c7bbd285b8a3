// Stand-in for Unity's engine (UnityEngine): vectors, colours, rectangles, bounds, Mathf, Random, rays. Plain working replacement, not Unity's code.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		/// t clamped to [0,1].
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Abs(Vector3 a) { return new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
		public static Color cyan { get { return new Color(0f, 1f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	/// Points along +z, the way the cameras look.
	public struct Ray
	{
		/// <summary>
		/// Unity's Ray also stores a direction vector; this one holds only the origin.
		/// </summary>
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Unity's RaycastHit also reports the point, normal, distance and collider of a hit; this
		/// one carries only the Transform.
		/// </summary>
		public Transform transform { get; internal set; }
	}

	public struct LayerMask
	{
		public int value { get; set; }
		/// <summary>
		/// Only the int-to-LayerMask conversion exists here; Unity also converts a LayerMask back
		/// to int implicitly.
		/// </summary>
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		/// t clamped to [0,1].
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		/// Clamped to [0,1]; 0 when a == b.
		public static float InverseLerp(float a, float b, float v) { return a == b ? 0f : Clamp01((v - a) / (b - a)); }
	}

	/// Seeded by Engine.Seed (0 after Engine.Reset).
	public static class Random
	{
		/// <summary>
		/// The fixed seed repeats the same sequence on every run, unlike Unity, which seeds its
		/// generator randomly at startup.
		/// </summary>
		internal static System.Random rng = new System.Random(0);
		/// max exclusive.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max is never returned here (and value never gives 1),
		/// unlike Unity, where both float bounds are inclusive.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}
	}
}
