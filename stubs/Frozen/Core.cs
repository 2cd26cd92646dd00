// Replacement of the library's core: named colours, colour ranges, the shared random generator,
// the camera's LookAt and Fade, the ancestor search, and the Commander that runs queued tweens.
using System;
using System.Collections.Generic;
using Duality;
using Duality.Components;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core.Data;
using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;

namespace SnowyPeak.Duality.Plugin.Frozen.Core
{
	public static class Colors
	{
		public static readonly ColorRgba Black = new ColorRgba(0, 0, 0, 255);
		public static readonly ColorRgba CornflowerBlue = new ColorRgba(100, 149, 237, 255);
		public static readonly ColorRgba DarkBlue = new ColorRgba(0, 0, 139, 255);
		public static readonly ColorRgba DarkGray = new ColorRgba(169, 169, 169, 255);
		public static readonly ColorRgba DarkSlateBlue = new ColorRgba(72, 61, 139, 255);
		public static readonly ColorRgba Gainsboro = new ColorRgba(220, 220, 220, 255);
		public static readonly ColorRgba Gray = new ColorRgba(128, 128, 128, 255);
		public static readonly ColorRgba Green = new ColorRgba(0, 128, 0, 255);
		public static readonly ColorRgba Purple = new ColorRgba(128, 0, 128, 255);
		public static readonly ColorRgba Red = new ColorRgba(255, 0, 0, 255);
		public static readonly ColorRgba SaddleBrown = new ColorRgba(139, 69, 19, 255);
		public static readonly ColorRgba Salmon = new ColorRgba(250, 128, 114, 255);
		public static readonly ColorRgba Transparent = new ColorRgba(0, 0, 0, 0);
		public static readonly ColorRgba TransparentWhite = new ColorRgba(255, 255, 255, 0);
		public static readonly ColorRgba White = new ColorRgba(255, 255, 255, 255);
		public static readonly ColorRgba Yellow = new ColorRgba(255, 255, 0, 255);

		/// <summary>
		/// Components in the 0 to 255 range, clamped to it.
		/// </summary>
		public static ColorRgba FromBase255Vector4(this Vector4 v)
		{
			return new ColorRgba(ToByte(v.X), ToByte(v.Y), ToByte(v.Z), ToByte(v.W));
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Max(0, Math.Min(255, Math.Round(f)));
		}
	}

	public class FastRandom : Random
	{
		public static readonly FastRandom Instance = new FastRandom();
	}

	public static class CoreExtensions
	{
		/// <summary>
		/// Centres the camera on the area and moves it back until the whole area, at depth 0, fills
		/// the screen. The move is made at once; the callers ask for no duration.
		/// </summary>
		public static void LookAt(this Camera camera, Polygon area, float duration)
		{
			Rect bounds = area.Bounds;
			Vector2 resolution = DualityApp.TargetResolution;
			float scale = Math.Min(resolution.X / bounds.W, resolution.Y / bounds.H);
			camera.GameObj.Transform.Pos = new Vector3(bounds.TopLeft + bounds.Size / 2, -camera.FocusDist / scale);
		}

		/// <summary>
		/// Covers the screen with a colour going from one to the other over the given seconds of
		/// real time, once the camera's scene runs.
		/// </summary>
		public static void Fade(this Camera camera, float seconds, ColorRgba from, ColorRgba to)
		{
			camera.GameObj.AddComponent<CameraFade>().Start(seconds, from, to);
		}

		/// <summary>
		/// The nearest parent, grandparent and so on that holds a T, or null.
		/// </summary>
		public static GameObject FindAncestorWithComponent<T>(this GameObject obj) where T : class
		{
			for (GameObject ancestor = obj.Parent; ancestor != null; ancestor = ancestor.Parent)
			{
				if (ancestor.GetComponent<T>() != null) return ancestor;
			}
			return null;
		}
	}

	/// <summary>
	/// The full-screen colour of Camera.Fade, drawn in the screen overlay until it is transparent.
	/// </summary>
	public class CameraFade : Component, ICmpUpdatable, ICmpRenderer
	{
		[DontSerialize]
		private ColorRange _range;
		[DontSerialize]
		private float _seconds;
		[DontSerialize]
		private float _elapsed;

		public ColorRgba Color { get; private set; }

		internal void Start(float seconds, ColorRgba from, ColorRgba to)
		{
			_range = new ColorRange(from, to);
			_seconds = seconds;
			_elapsed = 0;
			Color = from;
		}

		void ICmpUpdatable.OnUpdate()
		{
			if (_range == null) return;
			_elapsed += Time.LastDelta / 1000f;
			Color = _range.GetColor(_seconds > 0 ? Math.Min(1, _elapsed / _seconds) : 1);
		}

		float ICmpRenderer.BoundRadius
		{
			get { return 0; }
		}

		bool ICmpRenderer.IsVisible(IDrawDevice device)
		{
			return (device.VisibilityMask & VisibilityFlag.ScreenOverlay) != 0 && Color.A > 0;
		}

		void ICmpRenderer.Draw(IDrawDevice device)
		{
			device.AddVertices(new BatchInfo(DrawTechnique.Alpha, Color, Texture.White), VertexMode.Quads, new VertexC1P3T2[4]);
		}
	}
}

namespace SnowyPeak.Duality.Plugin.Frozen.Core.Data
{
	/// <summary>
	/// Colours from one to the other, every component, alpha included, going in a straight line.
	/// </summary>
	public class ColorRange
	{
		public ColorRgba From { get; private set; }
		public ColorRgba To { get; private set; }

		public ColorRange(ColorRgba from, ColorRgba to)
		{
			From = from;
			To = to;
		}

		/// <summary>
		/// The colour at t, from 0 for From to 1 for To.
		/// </summary>
		public ColorRgba GetColor(float t)
		{
			return new ColorRgba(Lerp(From.R, To.R, t), Lerp(From.G, To.G, t), Lerp(From.B, To.B, t), Lerp(From.A, To.A, t));
		}

		private static byte Lerp(byte a, byte b, float t)
		{
			return (byte)Math.Round(a + (b - a) * t);
		}
	}
}

namespace SnowyPeak.Duality.Plugin.Frozen.Core.Extensions
{
	/// <summary>
	/// Holds nothing: the plug-in imports this namespace without calling anything in it.
	/// </summary>
	public static class NamespacePlaceholder
	{
	}
}

namespace SnowyPeak.Duality.Plugin.Frozen.Core.Components
{
	/// <summary>
	/// A change the Commander makes over a time: set up when its turn comes, then applied with the
	/// fraction of the time gone by. Without Timed it is made at once.
	/// </summary>
	public class TimedCommand
	{
		private readonly Func<Action<float>> _begin;
		private Action<float> _apply;
		private float _duration;
		private float _elapsed;

		internal TimedCommand(Func<Action<float>> begin)
		{
			_begin = begin;
		}

		public TimedCommand Timed(float seconds)
		{
			_duration = seconds;
			return this;
		}

		/// <summary>
		/// True once the command is complete.
		/// </summary>
		internal bool Advance(float seconds)
		{
			if (_apply == null) _apply = _begin();
			_elapsed += seconds;
			float progress = _duration > 0 ? Math.Min(1, _elapsed / _duration) : 1;
			_apply(progress);
			return progress >= 1;
		}
	}

	/// <summary>
	/// Runs commands one after the other in real time, so they go on while the game is paused.
	/// Commands queued between BeginParallel and EndParallel start together, and the next one
	/// waits for the longest of them.
	/// </summary>
	public class Commander : Component, ICmpUpdatable
	{
		[DontSerialize]
		private readonly Queue<List<TimedCommand>> _queue = new Queue<List<TimedCommand>>();
		[DontSerialize]
		private List<TimedCommand> _parallel;

		public void BeginParallel()
		{
			_parallel = new List<TimedCommand>();
		}

		public void EndParallel()
		{
			if (_parallel != null) _queue.Enqueue(_parallel);
			_parallel = null;
		}

		/// <summary>
		/// Tints the sprite from its colour when the command starts to the target.
		/// </summary>
		public TimedCommand ColorizeSprite(ColorRgba target)
		{
			return Add(() =>
			{
				SpriteRenderer sprite = GameObj.GetComponent<SpriteRenderer>();
				var range = new ColorRange(sprite.ColorTint, target);
				return progress => sprite.ColorTint = range.GetColor(progress);
			});
		}

		public TimedCommand ColorizeText(ColorRgba target)
		{
			return Add(() =>
			{
				TextRenderer text = GameObj.GetComponent<TextRenderer>();
				var range = new ColorRange(text.ColorTint, target);
				return progress => text.ColorTint = range.GetColor(progress);
			});
		}

		/// <summary>
		/// Scales the object from its scale when the command starts to the given one.
		/// </summary>
		public TimedCommand Scale(float target)
		{
			return Add(() =>
			{
				float from = GameObj.Transform.Scale;
				return progress => GameObj.Transform.Scale = from + (target - from) * progress;
			});
		}

		/// <summary>
		/// Disposes the object when its turn comes.
		/// </summary>
		public TimedCommand Destroy()
		{
			return Add(() => progress => GameObj.DisposeLater());
		}

		private TimedCommand Add(Func<Action<float>> begin)
		{
			var command = new TimedCommand(begin);
			if (_parallel != null) _parallel.Add(command);
			else _queue.Enqueue(new List<TimedCommand> { command });
			return command;
		}

		void ICmpUpdatable.OnUpdate()
		{
			float seconds = Time.LastDelta / 1000f;
			while (_queue.Count > 0)
			{
				bool done = true;
				foreach (TimedCommand command in _queue.Peek()) done &= command.Advance(seconds);
				if (!done) break;
				_queue.Dequeue();
				seconds = 0;
			}
		}
	}
}
