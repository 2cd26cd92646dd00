// Replacement of the library's procedural generation: graphs of positioned nodes with their
// Delaunay triangulation, and fractal simplex noise turned into pixel data.
using System;
using MathF = Duality.MathF;
using System.Collections.Generic;
using System.Linq;
using Duality;
using Duality.Drawing;
using SnowyPeak.Duality.Plugin.Frozen.Core.Data;

namespace SnowyPeak.Duality.Plugin.Frozen.Procedural
{
	public interface INode
	{
		Vector2 Position { get; }
	}

	public class Link<T>
	{
		public T From { get; private set; }
		public T To { get; private set; }
		public double Weight { get; set; }

		public Link(T from, T to)
		{
			From = from;
			To = to;
		}
	}

	public class Graph<T> where T : INode
	{
		public List<T> Nodes { get; private set; } = new List<T>();
		public List<Link<T>> Links { get; private set; } = new List<Link<T>>();

		/// <summary>
		/// Replaces the links with the edges of a Delaunay triangulation of the nodes' positions,
		/// one link each, weight 0. Points are added one at a time inside a triangle far around
		/// them (Bowyer-Watson); the tests are exact for positions on a whole-number grid, so
		/// points in a line or on one circle are handled.
		/// </summary>
		public void Triangulate()
		{
			Links = new List<Link<T>>();
			int n = Nodes.Count;
			if (n < 2) return;
			var points = Nodes.Select(node => (X: (double)node.Position.X, Y: (double)node.Position.Y)).ToList();
			double minX = points.Min(p => p.X), minY = points.Min(p => p.Y);
			double span = Math.Max(points.Max(p => p.X) - minX, points.Max(p => p.Y) - minY) + 1;
			points.Add((minX - 100 * span, minY - 100 * span));
			points.Add((minX + 200 * span, minY - 100 * span));
			points.Add((minX - 100 * span, minY + 200 * span));

			var triangles = new List<int[]> { new[] { n, n + 1, n + 2 } };
			for (int i = 0; i < n; i++)
			{
				List<int[]> broken = triangles.Where(t => InCircumcircle(points, t, points[i])).ToList();
				var edges = broken.SelectMany(t => new[] { (t[0], t[1]), (t[1], t[2]), (t[2], t[0]) }).ToList();
				triangles.RemoveAll(broken.Contains);
				foreach (var edge in edges)
				{
					if (edges.Count(e => e == edge || e == (edge.Item2, edge.Item1)) == 1)
						triangles.Add(new[] { edge.Item1, edge.Item2, i });
				}
			}

			var links = new HashSet<(int, int)>();
			foreach (int[] t in triangles)
			{
				for (int k = 0; k < 3; k++)
				{
					int a = t[k], b = t[(k + 1) % 3];
					if (a < n && b < n) links.Add((Math.Min(a, b), Math.Max(a, b)));
				}
			}
			Links.AddRange(links.Select(l => new Link<T>(Nodes[l.Item1], Nodes[l.Item2])));
		}

		private static bool InCircumcircle(List<(double X, double Y)> points, int[] t, (double X, double Y) p)
		{
			var a = points[t[0]];
			var b = points[t[1]];
			var c = points[t[2]];
			double adx = a.X - p.X, ady = a.Y - p.Y, bdx = b.X - p.X, bdy = b.Y - p.Y, cdx = c.X - p.X, cdy = c.Y - p.Y;
			double det = (adx * adx + ady * ady) * (bdx * cdy - cdx * bdy)
				- (bdx * bdx + bdy * bdy) * (adx * cdy - cdx * ady)
				+ (cdx * cdx + cdy * cdy) * (adx * bdy - bdx * ady);
			double orientation = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
			return orientation > 0 ? det > 0 : det < 0;
		}

		/// <summary>
		/// True when the links touch exactly nodeCount nodes and join them all into one piece.
		/// </summary>
		public static bool IsGraphConnected(IEnumerable<Link<T>> links, int nodeCount)
		{
			var root = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			int pieces = 0;
			object Find(object node)
			{
				while (root[node] != node) node = root[node] = root[root[node]];
				return node;
			}
			foreach (Link<T> link in links)
			{
				foreach (object node in new object[] { link.From, link.To })
				{
					if (!root.ContainsKey(node))
					{
						root[node] = node;
						pieces++;
					}
				}
				object a = Find(link.From), b = Find(link.To);
				if (a != b)
				{
					root[a] = b;
					pieces--;
				}
			}
			return root.Count == nodeCount && pieces == 1;
		}
	}
}

namespace SnowyPeak.Duality.Plugin.Frozen.Procedural.Noise
{
	/// <summary>
	/// A value for each point of the plane, about -1 to 1 unless a module rescales it.
	/// </summary>
	public abstract class NoiseModule
	{
		public abstract float GetValue(float x, float y);

		/// <summary>
		/// Samples the unit square, x / width and y / height, and colours each pixel from the range
		/// at its value clamped to 0..1.
		/// </summary>
		public PixelData ToPixelData(int width, int height, ColorRange range)
		{
			var data = new ColorRgba[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
					data[y * width + x] = range.GetColor(Math.Clamp(GetValue((float)x / width, (float)y / height), 0f, 1f));
			}
			return new PixelData(width, height, data);
		}
	}

	/// <summary>
	/// Fractal simplex noise: each octave has the frequency times the lacunarity and the amplitude
	/// times the gain of the one before. The sum is divided by the octaves' total amplitude and
	/// multiplied by the amplitude given.
	/// </summary>
	public class SimplexNoise : NoiseModule
	{
		private static readonly float F2 = 0.5f * (MathF.Sqrt(3) - 1);
		private static readonly float G2 = (3 - MathF.Sqrt(3)) / 6;
		private static readonly int[] GRADIENT_X = { 1, -1, 1, -1, 1, -1, 0, 0 };
		private static readonly int[] GRADIENT_Y = { 1, 1, -1, -1, 0, 0, 1, -1 };

		private readonly int[] _permutation = new int[512];
		private readonly int _octaves;
		private readonly float _gain;
		private readonly float _lacunarity;
		private readonly float _startFrequency;
		private readonly float _amplitude;

		public SimplexNoise(int octaves, float gain, float lacunarity, float startFrequency, float amplitude)
		{
			_octaves = octaves;
			_gain = gain;
			_lacunarity = lacunarity;
			_startFrequency = startFrequency;
			_amplitude = amplitude;
			int[] shuffled = Enumerable.Range(0, 256).OrderBy(i => Random.Shared.Next()).ToArray();
			for (int i = 0; i < 512; i++) _permutation[i] = shuffled[i & 255];
		}

		public override float GetValue(float x, float y)
		{
			float sum = 0, total = 0, amplitude = 1, frequency = _startFrequency;
			for (int o = 0; o < _octaves; o++)
			{
				sum += amplitude * Simplex(x * frequency, y * frequency);
				total += amplitude;
				amplitude *= _gain;
				frequency *= _lacunarity;
			}
			return sum / total * _amplitude;
		}

		private float Simplex(float x, float y)
		{
			float skew = (x + y) * F2;
			int i = (int)Math.Floor(x + skew), j = (int)Math.Floor(y + skew);
			float unskew = (i + j) * G2;
			float x0 = x - (i - unskew), y0 = y - (j - unskew);
			int i1 = x0 > y0 ? 1 : 0, j1 = 1 - i1;
			return Corner(x0, y0, i, j) + Corner(x0 - i1 + G2, y0 - j1 + G2, i + i1, j + j1) + Corner(x0 - 1 + 2 * G2, y0 - 1 + 2 * G2, i + 1, j + 1);
		}

		private float Corner(float x, float y, int i, int j)
		{
			float t = 0.5f - x * x - y * y;
			if (t < 0) return 0;
			int g = _permutation[(i & 255) + _permutation[j & 255]] & 7;
			t *= t;
			return 70 * t * t * (GRADIENT_X[g] * x + GRADIENT_Y[g] * y);
		}
	}

	/// <summary>
	/// Maps the source's -1..1 onto min..max.
	/// </summary>
	public class Normalize : NoiseModule
	{
		private readonly NoiseModule _source;
		private readonly float _min;
		private readonly float _max;

		public Normalize(NoiseModule source, float min, float max)
		{
			_source = source;
			_min = min;
			_max = max;
		}

		public override float GetValue(float x, float y)
		{
			return _min + (_source.GetValue(x, y) + 1) / 2 * (_max - _min);
		}
	}
}
