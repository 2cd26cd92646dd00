// Stand-in for the engine's built-in components: the transform, the camera's projection, sprite
// and text renderers that hand their vertices and texts to the draw device, and rigid bodies with
// circle shapes whose overlaps raise the collision events.
using System;
using System.Collections.Generic;
using System.Linq;
using Duality.Drawing;
using Duality.Resources;

namespace Duality.Components
{
	/// <summary>
	/// Positions are kept relative to the parent object; Pos reads and writes the world position.
	/// </summary>
	public class Transform : Component
	{
		private Vector3 relativePos;

		public float Angle { get; set; }
		public float Scale { get; set; } = 1.0f;

		public Vector3 RelativePos
		{
			get { return relativePos; }
			set { relativePos = value; }
		}

		public Vector3 Pos
		{
			get { return ParentTransform != null ? ParentTransform.Pos + relativePos : relativePos; }
			set { relativePos = ParentTransform != null ? value - ParentTransform.Pos : value; }
		}

		private Transform ParentTransform
		{
			get { return GameObj?.Parent?.Transform; }
		}

		public void MoveBy(Vector2 value)
		{
			relativePos.Xy += value;
		}

		public void MoveBy(Vector3 value)
		{
			relativePos += value;
		}
	}

	/// <summary>
	/// Looks along +Z. Something at depth z is scaled by FocusDist / (z - the camera's z), and the
	/// camera's position is at the centre of the screen.
	/// </summary>
	public class Camera : Component
	{
		public float FocusDist { get; set; } = 500.0f;
		public VisibilityFlag VisibilityMask { get; set; } = VisibilityFlag.All;

		public float GetScaleAtZ(float z)
		{
			return FocusDist / Math.Max(z - GameObj.Transform.Pos.Z, 0.001f);
		}

		public Vector3 GetScreenCoord(Vector3 spacePos)
		{
			Vector3 camPos = GameObj.Transform.Pos;
			float scale = GetScaleAtZ(spacePos.Z);
			Vector2 screen = (spacePos.Xy - camPos.Xy) * scale + DualityApp.TargetResolution / 2;
			return new Vector3(screen, spacePos.Z);
		}
	}

	/// <summary>
	/// Draws for cameras whose mask shares a group with its own; with the screen overlay flag it is
	/// drawn in the overlay pass and its position is in screen pixels.
	/// </summary>
	public abstract class Renderer : Component, ICmpRenderer
	{
		public VisibilityFlag VisibilityGroup { get; set; } = VisibilityFlag.Group1;

		public bool IsInOverlay
		{
			get { return (VisibilityGroup & VisibilityFlag.ScreenOverlay) != 0; }
		}

		public virtual float BoundRadius
		{
			get { return 0; }
		}

		public virtual bool IsVisible(IDrawDevice device)
		{
			return (device.VisibilityMask & VisibilityGroup & VisibilityFlag.AllGroups) != 0
				&& ((device.VisibilityMask & VisibilityFlag.ScreenOverlay) != 0) == IsInOverlay;
		}

		public abstract void Draw(IDrawDevice device);

		/// <summary>
		/// Where the object appears on the screen, in pixels.
		/// </summary>
		public Vector3 GetScreenPos(Camera camera)
		{
			return IsInOverlay ? GameObj.Transform.Pos : camera.GetScreenCoord(GameObj.Transform.Pos);
		}
	}
}

namespace Duality.Components.Renderers
{
	public class SpriteRenderer : Renderer
	{
		public Rect Rect { get; set; } = Rect.Align(Alignment.Center, 0, 0, 32, 32);
		public ColorRgba ColorTint { get; set; } = ColorRgba.White;
		public ContentRef<Material> SharedMaterial { get; set; }

		public override void Draw(IDrawDevice device)
		{
			device.AddVertices(SharedMaterial, VertexMode.Quads, new VertexC1P3T2[4]);
		}
	}

	public class AnimSpriteRenderer : SpriteRenderer
	{
		public int AnimFirstFrame { get; set; }
	}

	public class TextRenderer : Renderer
	{
		public FormattedText Text { get; set; } = new FormattedText();
		public ColorRgba ColorTint { get; set; } = ColorRgba.White;

		public override void Draw(IDrawDevice device)
		{
			Vector3 pos = IsInOverlay ? GameObj.Transform.Pos : device.GetScreenCoord(GameObj.Transform.Pos);
			DrawDevice.RecordText(pos.X, pos.Y, ColorTint, Text.SourceText);
		}
	}
}

namespace Duality.Components.Physics
{
	public enum BodyType
	{
		Dynamic,
		Static
	}

	public abstract class ShapeInfo
	{
		public bool IsSensor { get; set; }
	}

	public class CircleShapeInfo : ShapeInfo
	{
		public float Radius { get; set; }
		public Vector2 Position { get; set; }

		public CircleShapeInfo(float radius, Vector2 position)
		{
			Radius = radius;
			Position = position;
		}
	}

	/// <summary>
	/// A dynamic body moves by its velocity, in units per 1/60 s, every frame.
	/// </summary>
	public class RigidBody : Component
	{
		private static int lastId;
		[DontSerialize]
		internal readonly int id = ++lastId;
		private List<ShapeInfo> shapes = new List<ShapeInfo>();

		public BodyType BodyType { get; set; }
		public Vector2 LinearVelocity { get; set; }

		public IEnumerable<ShapeInfo> Shapes
		{
			get { return shapes; }
		}

		public void AddShape(ShapeInfo shape)
		{
			shapes.Add(shape);
		}
	}

	/// <summary>
	/// Moves the dynamic bodies, then finds the overlapping pairs of circle shapes. A pair that
	/// starts or stops overlapping raises OnCollisionBegin or OnCollisionEnd on every collision
	/// listener of both objects, each told of its own body and of the other object. A dynamic body
	/// overlapping a static one where neither shape is a sensor is pushed out and bounces off.
	/// </summary>
	internal static class Physics
	{
		private static HashSet<(RigidBody, RigidBody)> contacts = new HashSet<(RigidBody, RigidBody)>();

		internal static void Reset()
		{
			contacts = new HashSet<(RigidBody, RigidBody)>();
		}

		internal static void Step(Scene scene)
		{
			List<RigidBody> bodies = scene.FindComponents<RigidBody>().Where(b => b.Active).OrderBy(b => b.id).ToList();
			foreach (RigidBody body in bodies.Where(b => b.BodyType == BodyType.Dynamic))
				body.GameObj.Transform.MoveBy(body.LinearVelocity * Time.TimeMult);

			var touching = new HashSet<(RigidBody, RigidBody)>();
			for (int i = 0; i < bodies.Count; i++)
			{
				for (int j = i + 1; j < bodies.Count; j++)
				{
					if (Overlap(bodies[i], bodies[j])) touching.Add((bodies[i], bodies[j]));
				}
			}
			foreach (var pair in touching.Except(contacts)) Notify(pair, true);
			foreach (var pair in contacts.Except(touching)) Notify(pair, false);
			contacts = touching;
		}

		private static bool Overlap(RigidBody a, RigidBody b)
		{
			bool overlap = false;
			foreach (CircleShapeInfo sa in a.Shapes.OfType<CircleShapeInfo>())
			{
				foreach (CircleShapeInfo sb in b.Shapes.OfType<CircleShapeInfo>())
				{
					Vector2 ca = a.GameObj.Transform.Pos.Xy + sa.Position;
					Vector2 cb = b.GameObj.Transform.Pos.Xy + sb.Position;
					float depth = sa.Radius + sb.Radius - (ca - cb).Length;
					if (depth <= 0) continue;
					overlap = true;
					if (!sa.IsSensor && !sb.IsSensor && a.BodyType != b.BodyType)
					{
						RigidBody moving = a.BodyType == BodyType.Dynamic ? a : b;
						Vector2 normal = (moving == a ? ca - cb : cb - ca).Normalized;
						moving.GameObj.Transform.MoveBy(normal * depth);
						float along = moving.LinearVelocity.X * normal.X + moving.LinearVelocity.Y * normal.Y;
						if (along < 0) moving.LinearVelocity -= normal * (2 * along);
					}
				}
			}
			return overlap;
		}

		private static void Notify((RigidBody, RigidBody) pair, bool begin)
		{
			foreach (var (own, other) in new[] { pair, (pair.Item2, pair.Item1) })
			{
				foreach (ICmpCollisionListener listener in own.GameObj.GetComponents<ICmpCollisionListener>().ToList())
				{
					var args = new CollisionEventArgs(other.GameObj);
					if (begin) listener.OnCollisionBegin(own, args);
					else listener.OnCollisionEnd(own, args);
				}
			}
		}
	}
}
