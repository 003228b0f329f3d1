// Stand-in for Unity's value types and static helpers (Vector2/3/4, Quaternion, Color, Rect,
// Mathf, Random, Time, Screen, Debug): only what the game calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public Vector3(float x, float y) : this(x, y, 0) { }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }

		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal float zDegrees { get { return x == 0 && y == 0 && z == 0 ? 0 : (float)(2 * Math.Atan2(z, w) * 180 / Math.PI); } }

		internal static Quaternion AboutZ(float degrees)
		{
			double h = degrees * Math.PI / 360;
			return new Quaternion(0, 0, (float)Math.Sin(h), (float)Math.Cos(h));
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public Color(float r, float g, float b) : this(r, g, b, 1) { }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }

		public static int Abs(int i) { return Math.Abs(i); }

		public static float Floor(float f) { return (float)Math.Floor(f); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence, unlike Unity, which seeds from the
		/// clock at startup.
		/// </summary>
		static System.Random _random = new System.Random(0);
		static int _seed;

		public static int seed { get { return _seed; } set { _seed = value; _random = new System.Random(value); } }

		/// <summary>max excluded, as Unity's int Range.</summary>
		public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

		/// <summary>
		/// Never returns max, because NextDouble stays below 1, unlike Unity's float Range, which
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second, unlike Unity, which measures the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }

		public static float time { get; internal set; }
	}

	/// <summary>
	/// A fixed 640 by 1136 screen, unlike Unity, which reports the real one.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 640; } }

		public static int height { get { return 1136; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Logs only when GAME_LOG is "1", unlike Unity, which always logs.
		/// </summary>
		static readonly bool _on = Environment.GetEnvironmentVariable("GAME_LOG") == "1";

		public static void Log(object message)
		{
			if (_on)
				Console.WriteLine(message);
		}
	}
}
