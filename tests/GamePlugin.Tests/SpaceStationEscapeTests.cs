/*
 * Plays the Space Station Escape scene by holding keys. A Rogue moved with WASD casts a bomb
 * block, poison gas and a camera visibility change on E, Q and R, each after a cooldown. A Player
 * moved with the arrow keys picks up a key, opens a door and heals at a pack. Both characters move
 * 7 units per held frame. Object counts, disposal and the health field are read straight after the
 * frames run.
 */
using System.Linq;
using Duality;
using Duality.Components;
using Duality.Components.Physics;
using Duality.Input;
using Duality.Resources;
using Launcher;
using Space_Station_Escape;
using Xunit;

namespace GamePlugin.Tests
{
	public class SpaceStationEscapeTests
	{
		private static int Count(string name)
		{
			// Counts only root objects, so spawned powers are expected at the scene root.
			return Scene.Current.RootObjects.Count(o => o.Name == name);
		}

		/// <summary>
		/// Holds a key, then lets go for a frame, so the character stops before the next move.
		/// </summary>
		private static void Walk(Host host, Key key, int frames)
		{
			host.Hold(key, frames);
			host.Frames(1);
		}

		private static VisibilityFlag[] Masks()
		{
			// One element in the result means every camera shares the same mask.
			return Scene.Current.Cameras.Select(c => c.VisibilityMask).Distinct().ToArray();
		}

		[Fact]
		public void TheRogueMovesWithWasdAndCastsEachPowerAfterItsCooldown()
		{
			var host = Games.Start("SpaceStationEscape");
			Transform rogue = host.Find("Rogue").Transform;
			Walk(host, Key.D, 30);
			Walk(host, Key.S, 10);
			// The Rogue starts at (300, 0): 30 frames right and 10 frames down at 7 units each
			// give (510, 70).
			Assert.Equal(new Vector3(300 + 30 * 7, 10 * 7, 0), rogue.Pos);

			host.Hold(Key.E, 1);
			// E pressed at the start is still on cooldown, so no block appears.
			Assert.Equal(0, Count("BombBlock"));
			host.Frames(180);
			// After 180 frames E casts once, and the press straight after is on cooldown again, so
			// one block stands at the Rogue's position.
			host.Hold(Key.E, 1);
			host.Hold(Key.E, 1);
			Assert.Equal(1, Count("BombBlock"));
			Assert.Equal(rogue.Pos, host.Find("BombBlock").Transform.Pos);

			host.Frames(120);
			host.Hold(Key.Q, 1);
			Assert.Equal(1, Count("PoisonGas"));

			host.Frames(300);
			host.Hold(Key.R, 1);
			// R switches every camera to Group2 for 180 frames, then back to All.
			Assert.Equal(new[] { VisibilityFlag.Group2 }, Masks());
			host.Frames(180);
			Assert.Equal(new[] { VisibilityFlag.All }, Masks());
		}

		[Fact]
		public void TheBombBlockLastsTenSecondsAndTheGasHurtsOncePerSecondForAHundred()
		{
			var host = Games.Start("SpaceStationEscape");
			Player player = host.Find("Player").GetComponent<Player>();
			// Puts the Rogue at (-300, 50), where the gas cast below reaches the Player; the 300
			// frames let the cooldowns pass.
			host.Find("Rogue").Transform.Pos = new Vector3(-300, 50, 0);
			host.Frames(300);
			host.Hold(Key.E, 1);
			GameObject bomb = host.Find("BombBlock");
			// A block lasts 600 frames, ten seconds at 60 frames per second: it is still there
			// after 598 frames and gone after 600.
			host.Frames(598);
			Assert.False(bomb.Disposed);
			host.Frames(2);
			Assert.True(bomb.Disposed);

			host.Hold(Key.Q, 1);
			GameObject gas = host.Find("PoisonGas");
			Assert.Equal(100, player.health);
			host.Frames(1);
			// The first hit lands on the next frame (100 to 90). The next lands 60 frames later,
			// so 59 frames in it is still 90 and 64 frames in it is 80.
			Assert.Equal(90, player.health);
			host.Frames(58);
			Assert.Equal(90, player.health);
			host.Frames(5);
			Assert.Equal(80, player.health);
			// The gas lasts a hundred seconds' worth of frames.
			host.Frames(100 * 60);
			Assert.True(gas.Disposed);
		}

		[Fact]
		public void ThePlayerPicksTheKeyOpensTheDoorAndHealsAtThePack()
		{
			var host = Games.Start("SpaceStationEscape");
			Player player = host.Find("Player").GetComponent<Player>();
			GameObject key = host.Find("Key"), door = host.Find("Door");

			Walk(host, Key.Right, 10);
			// Ten frames right reach the key, and twenty more reach the door, which opens because
			// the player holds the key.
			Assert.True(player.hasKey);
			Assert.True(key.Disposed);
			Walk(host, Key.Right, 20);
			Assert.True(door.Disposed);

			Walk(host, Key.Left, 30);
			Walk(host, Key.Up, 20);
			// Each step onto the pack adds 30, past the starting 100: first 130, then 160.
			Assert.Equal(130, player.health);
			Walk(host, Key.Down, 20);
			Walk(host, Key.Up, 20);
			Assert.Equal(160, player.health);
		}

		[Fact]
		public void TheDoorStaysShutForAPlayerWithoutTheKey()
		{
			var host = Games.Start("SpaceStationEscape");
			GameObject player = host.Find("Player"), door = host.Find("Door");
			player.Transform.Pos = new Vector3(-160, 0, 0);

			Walk(host, Key.Right, 20);
			Assert.False(door.Disposed);
		}

		[Fact]
		public void TheGasHurtsOnlyTheFirstPlayerInside()
		{
			var host = Games.Start("SpaceStationEscape");
			Player first = host.Find("Player").GetComponent<Player>();
			// A second Player with a radius-16 circle shape, placed at (-300, 200), outside the
			// gas.
			var other = new GameObject("Player2");
			other.AddComponent<Player>();
			other.RigidBody.AddShape(new CircleShapeInfo(16, Vector2.Zero));
			other.Transform.Pos = new Vector3(-300, 200, 0);
			Scene.Current.AddObject(other);
			host.Find("Rogue").Transform.Pos = new Vector3(-300, 60, 0);
			host.Frames(300);

			host.Hold(Key.Q, 1);
			// Moved into the gas only after it has been cast.
			other.Transform.Pos = new Vector3(-300, 90, 0);
			host.Frames(125);
			// 125 frames give the first player three hits (100 to 70), while the second player
			// takes none.
			Assert.Equal(70, first.health);
			Assert.Equal(100, other.GetComponent<Player>().health);
			Walk(host, Key.D, 30);
			host.Frames(60);
			// After the Rogue walks away the gas keeps hurting the first player: one more hit in
			// the next 91 frames, 70 to 60.
			Assert.Equal(60, first.health);
		}

		[Fact]
		public void EachCameraFollowsItsCharacter()
		{
			var host = Games.Start("SpaceStationEscape");
			Walk(host, Key.Down, 10);
			Walk(host, Key.A, 10);

			// Camera follows the Player at z -700 (10 frames down give y 70). RogueCamera follows
			// the Rogue (10 frames left move it from 300 to 230).
			Assert.Equal(new Vector3(-300, 70, -700), host.Find("Camera").Transform.Pos);
			Assert.Equal(new Vector3(230, 0, -700), host.Find("RogueCamera").Transform.Pos);
		}
	}
}
