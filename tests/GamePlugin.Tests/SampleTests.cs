/*
 * Checks the Duality sample scene: a ball with a random starting speed, and attractor and repulsor
 * markers that pull or push it while a lightning effect points at the nearer one. A speed cap also
 * tints the ball, and hitting a wall plays a sound. BallAt sets a position and velocity and runs
 * one frame, so each check reads the result of one update from a known state.
 */
using System.Collections.Generic;
using Duality;
using Duality.Components.Physics;
using Duality.Components.Renderers;
using Launcher;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.FX.Components;
using Xunit;

namespace GamePlugin.Tests
{
	public class SampleTests
	{
		/// <summary>
		/// Puts the ball at a place, still, and runs one frame.
		/// </summary>
		private static RigidBody BallAt(Host host, float x, float y, Vector2 velocity)
		{
			GameObject ball = host.Find("Ball");
			ball.Transform.Pos = new Vector3(x, y, 0);
			ball.RigidBody.LinearVelocity = velocity;
			// After this frame the returned body's velocity already includes any pull, push or
			// cap.
			host.Frames(1);
			return ball.RigidBody;
		}

		[Fact]
		public void TheBallStartsWithARandomVelocityOfFive()
		{
			var host = Games.Start("Duality_");
			Vector2 first = host.Find("Ball").RigidBody.LinearVelocity;
			Assert.Equal(5, first.Length, 3);
			// A second start gives a different velocity, so the direction is chosen per start.
			Assert.NotEqual(first, Games.Start("Duality_").Find("Ball").RigidBody.LinearVelocity);
		}

		[Fact]
		public void TheNearerMarkerPullsOrPushesTheBallAndTheLightningPointsAtIt()
		{
			var host = Games.Start("Duality_");
			Lightning lightning = host.Find("Ball").GetComponent<Lightning>();

			RigidBody body = BallAt(host, -200, 0, Vector2.Zero);
			// 100 from the attractor, 500 from the repulsor: a fall-off of 1 - 100 / 250.
			Assert.True(lightning.Active);
			Assert.Same(host.Find("Attractor").GetComponent<FXArea>(), lightning.FXTarget);
			Assert.Equal(Colors.Green, lightning.Color);
			// The thickness is 5 scaled by the fall-off of 0.6.
			Assert.Equal(5 * 0.6f, lightning.Thickness, 4);
			// The expected X velocity works out to -100 × 0.6 × 0.02 / 60 = -0.02.
			Assert.Equal(-100 * 0.6f * 0.02f / 60, body.LinearVelocity.X, 4);

			body = BallAt(host, 250, 50, Vector2.Zero);
			Assert.Same(host.Find("Repulsor").GetComponent<FXArea>(), lightning.FXTarget);
			// Near the repulsor the ball is pushed toward -x and +y.
			Assert.True(body.LinearVelocity.X < 0 && body.LinearVelocity.Y > 0);

			BallAt(host, 0, 300, Vector2.Zero);
			// At (0, 300) neither marker acts, so the lightning is switched off.
			Assert.False(lightning.Active);
		}

		[Fact]
		public void SpeedIsCappedAtTwentyAndTintsTheBallYellow()
		{
			var host = Games.Start("Duality_");
			// (30, -40) has length 50, and the cap scales it down to 20 in the same direction:
			// (12, -16).
			RigidBody body = BallAt(host, 0, 300, new Vector2(30, -40));
			Assert.Equal(20, body.LinearVelocity.Length, 3);
			Assert.Equal(new Vector2(12, -16), body.LinearVelocity);
			Assert.Equal(Colors.Yellow, host.Find("Ball").GetComponent<SpriteRenderer>().ColorTint);

			BallAt(host, 0, 300, new Vector2(0, 10));
			// At speed 10, half the cap, the tint is half-strength yellow: red and green 128.
			Assert.Equal(new Duality.Drawing.ColorRgba(128, 128, 0, 255), host.Find("Ball").GetComponent<SpriteRenderer>().ColorTint);
		}

		[Fact]
		public void HittingAWallPlaysTheBlip()
		{
			var host = Games.Start("Duality_");
			var played = new List<string>();
			// Records each sound path that is played.
			DualityApp.Sound.Played += (sender, path) => played.Add(path);

			// Starts the ball next to the wall at x 570, moving right at 10; three frames should
			// play exactly one blip.
			BallAt(host, 570, 0, new Vector2(10, 0));
			host.Frames(3);
			Assert.Equal(new[] { @"Data\PongBlipF4.Sound.res" }, played);
		}
	}
}
