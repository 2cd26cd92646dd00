// Stand-in for the engine's maths types: vectors, rects and the float helpers the plug-ins call.
using System;

namespace Duality
{
	public struct Vector2 : IEquatable<Vector2>
	{
		public float X;
		public float Y;

		public static readonly Vector2 Zero = new Vector2(0, 0);
		public static readonly Vector2 One = new Vector2(1, 1);
		public static readonly Vector2 UnitX = new Vector2(1, 0);
		public static readonly Vector2 UnitY = new Vector2(0, 1);

		public Vector2(float x, float y) { X = x; Y = y; }

		public float Length => (float)Math.Sqrt(X * X + Y * Y);
		public Vector2 Normalized { get { float l = Length; return l > 0 ? this / l : Zero; } }
		/// <summary>
		/// Clockwise from up: 0 for (0, -1), a quarter turn for (1, 0), within [0, 2π).
		/// </summary>
		public float Angle { get { float a = (float)Math.Atan2(X, -Y); return a < 0 ? a + MathF.TwoPi : a; } }

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
		public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.X * f, a.Y * f);
		public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.X * b.X, a.Y * b.Y);
		public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.X / f, a.Y / f);
		public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.X / b.X, a.Y / b.Y);
		public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

		public bool Equals(Vector2 other) => this == other;
		public override bool Equals(object obj) => obj is Vector2 v && this == v;
		public override int GetHashCode() => HashCode.Combine(X, Y);
		public override string ToString() => $"({X:0.##}, {Y:0.##})";
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public static readonly Vector3 Zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
		public Vector3(Vector2 xy, float z) : this(xy.X, xy.Y, z) { }

		public Vector2 Xy { get => new Vector2(X, Y); set { X = value.X; Y = value.Y; } }
		public float Length => (float)Math.Sqrt(LengthSquared);
		public float LengthSquared => X * X + Y * Y + Z * Z;
		public Vector3 Normalized { get { float l = Length; return l > 0 ? this / l : Zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.X * f, a.Y * f, a.Z * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.X / f, a.Y / f, a.Z / f);

		public override string ToString() => $"({X:0.##}, {Y:0.##}, {Z:0.##})";
	}

	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

		public static Vector4 operator +(Vector4 a, Vector4 b) => new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
		public static Vector4 operator *(Vector4 a, float f) => new Vector4(a.X * f, a.Y * f, a.Z * f, a.W * f);
		public static Vector4 operator /(Vector4 a, float f) => new Vector4(a.X / f, a.Y / f, a.Z / f, a.W / f);
	}

	public enum Alignment
	{
		Center,
		TopLeft,
		Top,
		Left
	}

	/// <summary>
	/// Renderers carry one or more groups; a camera draws the groups of its mask, and the screen
	/// overlay flag selects the pass drawn in screen pixels.
	/// </summary>
	[Flags]
	public enum VisibilityFlag : uint
	{
		Group1 = 1 << 1,
		Group2 = 1 << 2,
		AllGroups = 0x7FFFFFFF,
		ScreenOverlay = 0x80000000,
		All = 0xFFFFFFFF
	}

	public struct Rect
	{
		public float X;
		public float Y;
		public float W;
		public float H;

		public Rect(float x, float y, float w, float h) { X = x; Y = y; W = w; H = h; }
		public Rect(Vector2 size) : this(0, 0, size.X, size.Y) { }

		public Vector2 Size => new Vector2(W, H);
		public Vector2 TopLeft => new Vector2(X, Y);
		public Vector2 TopRight => new Vector2(X + W, Y);
		public Vector2 BottomLeft => new Vector2(X, Y + H);
		public Vector2 BottomRight => new Vector2(X + W, Y + H);

		/// <summary>
		/// A rect of the given size whose anchor named by the alignment lies at (x, y).
		/// </summary>
		public static Rect Align(Alignment align, float x, float y, float w, float h)
		{
			switch (align)
			{
				case Alignment.Center: return new Rect(x - w / 2, y - h / 2, w, h);
				case Alignment.Top: return new Rect(x - w / 2, y, w, h);
				case Alignment.Left: return new Rect(x, y - h / 2, w, h);
				default: return new Rect(x, y, w, h);
			}
		}

		public Rect Scaled(float xScale, float yScale) => new Rect(X * xScale, Y * yScale, W * xScale, H * yScale);
		public Rect Transformed(float xScale, float yScale) => Scaled(xScale, yScale);
		public Rect Divide(Vector2 v) => new Rect(X / v.X, Y / v.Y, W / v.X, H / v.Y);
		public Rect Expand(float a) => new Rect(X - a, Y - a, W + 2 * a, H + 2 * a);
		public bool Contains(Vector2 p) => p.X >= X && p.X <= X + W && p.Y >= Y && p.Y <= Y + H;

		public static bool operator ==(Rect a, Rect b) => a.X == b.X && a.Y == b.Y && a.W == b.W && a.H == b.H;
		public static bool operator !=(Rect a, Rect b) => !(a == b);
		public override bool Equals(object obj) => obj is Rect r && this == r;
		public override int GetHashCode() => HashCode.Combine(X, Y, W, H);
		public override string ToString() => $"({X:0.##}, {Y:0.##}, {W:0.##}, {H:0.##})";
	}

	public static class MathF
	{
		public const float PI = (float)Math.PI;
		public const float TwoPi = PI * 2;
		public const float RadAngle45 = PI / 4;
		public const float RadAngle90 = PI / 2;
		public const float RadAngle360 = TwoPi;

		public static Random Rnd = new Random();

		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float e) => (float)Math.Pow(f, e);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Cos(float a) => (float)Math.Cos(a);
		public static float Sin(float a) => (float)Math.Sin(a);

		/// <summary>
		/// The two rows of a rotation by the angle combined with a uniform scale.
		/// </summary>
		public static void GetTransformDotVec(float angle, float scale, out Vector2 xDot, out Vector2 yDot)
		{
			float sin = Sin(angle) * scale;
			float cos = Cos(angle) * scale;
			xDot = new Vector2(cos, -sin);
			yDot = new Vector2(sin, cos);
		}

		public static void TransformDotVec(ref Vector3 v, ref Vector2 xDot, ref Vector2 yDot)
		{
			float x = v.X * xDot.X + v.Y * xDot.Y;
			v.Y = v.X * yDot.X + v.Y * yDot.Y;
			v.X = x;
		}
	}

	public static class RandomExtensions
	{
		public static float NextFloat(this Random r, float max) => (float)r.NextDouble() * max;
		public static float NextFloat(this Random r, float min, float max) => min + (float)r.NextDouble() * (max - min);

		/// <summary>
		/// A vector of the given length in a random direction.
		/// </summary>
		public static Vector2 NextVector2(this Random r, float radius)
		{
			float angle = r.NextFloat(MathF.TwoPi);
			return new Vector2(MathF.Cos(angle), MathF.Sin(angle)) * radius;
		}
	}
}
