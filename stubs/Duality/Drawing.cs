// Stand-in for the engine's drawing: colours, vertices, pixel sizes and a draw device that draws
// nothing on screen but loads and records each material it is given and records each text with
// its screen position and colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Duality.Components;
using Duality.Resources;
using StbImageSharp;

namespace Duality.Drawing
{
	public struct ColorRgba : IEquatable<ColorRgba>
	{
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public static readonly ColorRgba White = new ColorRgba(255, 255, 255, 255);

		public ColorRgba(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public ColorRgba WithAlpha(float alpha)
		{
			return new ColorRgba(R, G, B, ToByte(alpha * 255));
		}

		/// <summary>
		/// Components in the 0 to 255 range.
		/// </summary>
		public Vector4 ToVector4()
		{
			return new Vector4(R, G, B, A);
		}

		public static ColorRgba operator *(ColorRgba c, float f)
		{
			return new ColorRgba(ToByte(c.R * f), ToByte(c.G * f), ToByte(c.B * f), ToByte(c.A * f));
		}

		public static bool operator ==(ColorRgba a, ColorRgba b) => a.Equals(b);
		public static bool operator !=(ColorRgba a, ColorRgba b) => !a.Equals(b);
		public bool Equals(ColorRgba other) => R == other.R && G == other.G && B == other.B && A == other.A;
		public override bool Equals(object obj) => obj is ColorRgba c && Equals(c);
		public override int GetHashCode() => (R << 24) | (G << 16) | (B << 8) | A;
		public override string ToString() => $"#{R:X2}{G:X2}{B:X2}{A:X2}";

		internal static byte ToByte(float f)
		{
			return (byte)Math.Max(0, Math.Min(255, Math.Round(f)));
		}
	}

	public struct VertexC1P3T2
	{
		public Vector3 Pos;
		public ColorRgba Color;
		public Vector2 TexCoord;
	}

	public struct VertexC1P3
	{
		public Vector3 Pos;
		public ColorRgba Color;
	}

	public enum VertexMode
	{
		Quads
	}

	public interface IDrawDevice
	{
		VisibilityFlag VisibilityMask { get; }
		void PreprocessCoords(ref Vector3 pos, ref float scale);
		Vector3 GetScreenCoord(Vector3 spacePos);
		void AddVertices<T>(ContentRef<Material> material, VertexMode mode, T[] vertices) where T : struct;
		void AddVertices<T>(BatchInfo batch, VertexMode mode, T[] vertices) where T : struct;
	}

	/// <summary>
	/// A text drawn in the last frame, at its screen position.
	/// </summary>
	public struct DrawnText
	{
		public float X;
		public float Y;
		public ColorRgba Color;
		public string Text;
	}

	/// <summary>
	/// A material drawn in the last frame: its content path (null for one made in code) and its
	/// main texture.
	/// </summary>
	public struct DrawnMaterial
	{
		public string Path;
		public Texture Texture;
	}

	/// <summary>
	/// Each frame every active camera draws the world pass, then the screen overlay pass.
	/// </summary>
	public class DrawDevice : IDrawDevice
	{
		private static List<DrawnText> texts = new List<DrawnText>();
		private static List<DrawnMaterial> materials = new List<DrawnMaterial>();
		private readonly Camera camera;

		public static IReadOnlyList<DrawnText> LastFrameTexts { get; private set; } = new List<DrawnText>();
		public static IReadOnlyList<DrawnMaterial> LastFrameMaterials { get; private set; } = new List<DrawnMaterial>();

		public VisibilityFlag VisibilityMask { get; private set; }

		private DrawDevice(Camera camera, VisibilityFlag mask)
		{
			this.camera = camera;
			VisibilityMask = mask;
		}

		internal static void RenderScene(Scene scene)
		{
			texts = new List<DrawnText>();
			materials = new List<DrawnMaterial>();
			List<ICmpRenderer> renderers = scene.FindComponents<ICmpRenderer>().Where(r => ((Component)r).Active).ToList();
			foreach (Camera camera in scene.Cameras.Where(c => c.Active))
			{
				VisibilityFlag groups = camera.VisibilityMask & VisibilityFlag.AllGroups;
				foreach (VisibilityFlag mask in new[] { groups, groups | VisibilityFlag.ScreenOverlay })
				{
					var device = new DrawDevice(camera, mask);
					foreach (ICmpRenderer renderer in renderers)
					{
						if (renderer.IsVisible(device)) renderer.Draw(device);
					}
				}
			}
			LastFrameTexts = texts;
			LastFrameMaterials = materials;
		}

		internal static void RecordText(float x, float y, ColorRgba color, string text)
		{
			texts.Add(new DrawnText { X = x, Y = y, Color = color, Text = text });
		}

		/// <summary>
		/// Turns a world position into screen pixels and multiplies the scale by the perspective
		/// scale at its depth.
		/// </summary>
		public void PreprocessCoords(ref Vector3 pos, ref float scale)
		{
			scale *= camera.GetScaleAtZ(pos.Z);
			pos = camera.GetScreenCoord(pos);
		}

		public Vector3 GetScreenCoord(Vector3 spacePos)
		{
			return camera.GetScreenCoord(spacePos);
		}

		/// <summary>
		/// Loads the material to draw with, so an unregistered path goes through ResourceResolve.
		/// </summary>
		public void AddVertices<T>(ContentRef<Material> material, VertexMode mode, T[] vertices) where T : struct
		{
			Material res = material.Res;
			if (res != null) RecordMaterial(material.Path, res.MainTexture.Res);
		}

		public void AddVertices<T>(BatchInfo batch, VertexMode mode, T[] vertices) where T : struct
		{
			RecordMaterial(null, batch.MainTexture.Res);
		}

		private static void RecordMaterial(string path, Texture texture)
		{
			var drawn = new DrawnMaterial { Path = path, Texture = texture };
			if (!materials.Contains(drawn)) materials.Add(drawn);
		}
	}

	public class CanvasState
	{
		public ColorRgba ColorTint { get; set; } = ColorRgba.White;
	}

	/// <summary>
	/// Draws in screen pixels.
	/// </summary>
	public class Canvas
	{
		private readonly IDrawDevice device;

		public CanvasState State { get; private set; } = new CanvasState();

		public Canvas(IDrawDevice device)
		{
			this.device = device;
		}

		public void DrawText(FormattedText text, float x, float y, float z, BatchInfo icons, Alignment align, bool drawBackground)
		{
			DrawDevice.RecordText(x, y, State.ColorTint, text.SourceText);
		}
	}

	public class FormattedText
	{
		public struct Icon
		{
			public Icon(Rect uvRect, Vector2 size, Vector2 offset)
			{
			}
		}

		public string SourceText { get; set; } = string.Empty;
		public int MaxWidth { get; set; }
		public Alignment LineAlign { get; set; }
		public ContentRef<Font>[] Fonts { get; set; }
		public Icon[] Icons { get; set; }

		public override string ToString()
		{
			return SourceText;
		}
	}

	public class BatchInfo
	{
		public ContentRef<Texture> MainTexture { get; private set; }

		public BatchInfo(ContentRef<DrawTechnique> technique, ColorRgba mainColor, ContentRef<Texture> mainTexture)
		{
			MainTexture = mainTexture;
		}

		public BatchInfo(Material material)
		{
			MainTexture = material.MainTexture;
		}
	}

	public class PixelData
	{
		public int Width { get; private set; }
		public int Height { get; private set; }

		public PixelData(int width, int height, ColorRgba[] data)
		{
			Width = width;
			Height = height;
		}
	}

	public interface IImageCodec
	{
		PixelData Read(Stream stream);
	}

	/// <summary>
	/// PNG reading, handed on to StbImageSharp.
	/// </summary>
	public static class ImageCodec
	{
		private class PngCodec : IImageCodec
		{
			public PixelData Read(Stream stream)
			{
				ImageResult image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
				return new PixelData(image.Width, image.Height, null);
			}
		}

		public static IImageCodec GetRead(string mimeType)
		{
			return mimeType == "image/png" ? new PngCodec() : null;
		}
	}
}
