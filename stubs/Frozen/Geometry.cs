// Replacement of the library's geometry: polygons for hit areas and rotated quads.
using System;
using MathF = Duality.MathF;
using System.Linq;
using Duality;

namespace SnowyPeak.Duality.Plugin.Frozen.Core.Geometry
{
	public class Polygon
	{
		public Vector2[] Vertices;

		public Polygon(int vertexCount)
		{
			Vertices = new Vector2[vertexCount];
		}

		/// <summary>
		/// A regular polygon: vertex k lies at the start angle plus k n-ths of a turn, where an
		/// angle of a quarter turn points down the screen.
		/// </summary>
		public Polygon(Vector2 center, float radius, float startAngle, int vertexCount) : this(vertexCount)
		{
			for (int k = 0; k < vertexCount; k++)
			{
				float angle = startAngle + MathF.TwoPi * k / vertexCount;
				Vertices[k] = center + new Vector2(MathF.Cos(angle), MathF.Sin(angle)) * radius;
			}
		}

		/// <summary>
		/// The rect's corners clockwise from the top-left one.
		/// </summary>
		public Polygon(Rect rect)
		{
			Vertices = new[] { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft };
		}

		public Rect Bounds
		{
			get
			{
				float minX = Vertices.Min(v => v.X), minY = Vertices.Min(v => v.Y);
				return new Rect(minX, minY, Vertices.Max(v => v.X) - minX, Vertices.Max(v => v.Y) - minY);
			}
		}

		/// <summary>
		/// Turns the vertices clockwise on the screen by the angle, in radians, the way an object's
		/// angle turns it: about the polygon's centre, or else about the origin.
		/// </summary>
		public void Rotate(float angle, bool aroundCenter)
		{
			Vector2 pivot = aroundCenter ? Vertices.Aggregate(Vector2.Zero, (sum, v) => sum + v) / Vertices.Length : Vector2.Zero;
			float cos = MathF.Cos(angle), sin = MathF.Sin(angle);
			for (int i = 0; i < Vertices.Length; i++)
			{
				Vector2 d = Vertices[i] - pivot;
				Vertices[i] = pivot + new Vector2(d.X * cos - d.Y * sin, d.X * sin + d.Y * cos);
			}
		}

		/// <summary>
		/// Whether the point is inside, whichever way the vertices wind.
		/// </summary>
		public bool Contains(Vector2 point)
		{
			bool inside = false;
			for (int i = 0, j = Vertices.Length - 1; i < Vertices.Length; j = i++)
			{
				Vector2 a = Vertices[i], b = Vertices[j];
				if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
					inside = !inside;
			}
			return inside;
		}
	}
}
