/*
 * Registers the blip sound and the scene, then places the camera, the green attractor at x -300,
 * the red repulsor at x 300, the ball at (0, 200) and four walls.
 */
using Duality;
using Duality.Components;
using Duality.Components.Physics;
using Duality.Components.Renderers;
using Duality.Resources;
using Duality_;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.FX.Components;
using static Launcher.Build;

namespace Launcher
{
	/// <summary>
	/// The physics sample: a ball between an attractor and a repulsor, in a box whose four walls
	/// are the edges of large static circles, and the blip it plays on each collision.
	/// </summary>
	public static class SampleScene
	{
		private const float WALL_RADIUS = 10000;

		public static Scene Build()
		{
			Register(@"Data\PongBlipF4.Sound.res", new Sound());
			Scene scene = Register(@"Data\Sample.Scene.res", new Scene());
			Object("Camera", scene, 0, 0, -500).With<Camera>();
			Marker(scene, "Attractor", -300, Colors.Green);
			Marker(scene, "Repulsor", 300, Colors.Red);

			GameObject ball = Object("Ball", scene, 0, 200);
			ball.With<ProximityManager>(p =>
			{
				p.AffectingDistance = 250;
				p.StrengthMultiplier = 0.02f;
			});
			// The ball's RigidBody and SpriteRenderer are read here, not added, so they must come
			// with the component added before. The circle of radius 16 matches the 32-unit sprite.
			ball.GetComponent<RigidBody>().AddShape(new CircleShapeInfo(16, Vector2.Zero));
			ball.GetComponent<SpriteRenderer>().Rect = Rect.Align(Alignment.Center, 0, 0, 32, 32);
			ball.With<RandomVelocity>();

			// Each wall's center lies WALL_RADIUS beyond the box edge, so its inner edge touches x
			// = ±600 or y = ±330. For example, WallLeft is centered at -10600 and reaches -600.
			Wall(scene, "WallLeft", -600 - WALL_RADIUS, 0);
			Wall(scene, "WallRight", 600 + WALL_RADIUS, 0);
			Wall(scene, "WallTop", 0, -330 - WALL_RADIUS);
			Wall(scene, "WallBottom", 0, 330 + WALL_RADIUS);
			return scene;
		}

		private static void Marker(Scene scene, string name, float x, Duality.Drawing.ColorRgba color)
		{
			GameObject marker = Object(name, scene, x, 0);
			marker.With<FXArea>();
			marker.With<SpriteRenderer>(s => s.ColorTint = color);
		}

		private static void Wall(Scene scene, string name, float x, float y)
		{
			Object(name, scene, x, y).With<RigidBody>(b =>
			{
				b.BodyType = BodyType.Static;
				b.AddShape(new CircleShapeInfo(WALL_RADIUS, Vector2.Zero));
			});
		}
	}
}
