using System;
using System.IO;
using System.Linq;
using BrokenGalaxy;
using BrokenGalaxy.Components;
using BrokenGalaxy.Data;
using BrokenGalaxy.Entities;
using Duality;
using Duality.Drawing;
using Duality.Resources;
using Launcher;
using Xunit;

// The engine stand-in and the game data are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GamePlugin.Tests
{
	/// <summary>
	/// Starts games through the launcher's host, without real-time pacing.
	/// </summary>
	internal static class Games
	{
		internal static Host Start(string game)
		{
			return new Host(game, TextWriter.Null, false);
		}

		/// <summary>
		/// From the main menu's Start button to the Game scene, on a map of the given size.
		/// </summary>
		internal static Host NewGame(int width = 10, int height = 10, int aiPlayers = 1)
		{
			Host host = Start("BrokenGalaxy");
			// A map another test generated directly is not taken for the new one.
			GameData.Instance.GameMap.MarkAsLoaded();
			GameData.Instance.MapParameters = new MapParameters { Width = width, Height = height, AIPlayers = aiPlayers, Systems = width * height * 15 / 100 };
			host.Click("UI/MainMenu/NewGame");
			host.Click("UI/NewGameMenu/Start");
			host.RunUntil(() => Scene.Current.Name == "Game");
			return host;
		}

		/// <summary>
		/// A map generated directly, without the scenes.
		/// </summary>
		internal static GameMap Generate(int width, int height, int aiPlayers)
		{
			GameData.Instance.MapParameters = new MapParameters { Width = width, Height = height, AIPlayers = aiPlayers, Systems = width * height * 15 / 100 };
			GameData.Instance.UseMod(Mod.DEFAULT_MOD);
			GameData.Instance.GameMap.GenerateMap();
			return GameData.Instance.GameMap;
		}

		/// <summary>
		/// The texts drawn in a frame run for it.
		/// </summary>
		internal static string[] Texts(Host host)
		{
			host.Frames(1);
			return DrawDevice.LastFrameTexts.Select(t => t.Text).ToArray();
		}

		/// <summary>
		/// Runs frames until the condition holds, waiting for the map generator's thread while the
		/// Loading scene is on.
		/// </summary>
		internal static void RunUntil(this Host host, Func<bool> condition, int maxFrames = 3000)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; (i < maxFrames || Scene.Current.Name == "Loading") && clock.Elapsed.TotalSeconds < 60 && !condition(); i++)
			{
				host.Frames(1);
				if (Scene.Current.Name == "Loading") System.Threading.Thread.Sleep(1);
			}
			Assert.True(condition(), "condition not reached");
		}

		internal static StarSystemWidget[] Systems()
		{
			return Scene.Current.FindComponents<StarSystemWidget>().ToArray();
		}

		internal static StarSystemWidget Home(Player player = null)
		{
			return Systems().Single(w => w.SystemRef.Owner == (player ?? GameData.Instance.HumanPlayer));
		}

		internal static StarSystemWidget[] Neighbours(StarSystemWidget system)
		{
			var reachable = GameData.Instance.GameMap.GetNodesReachableFrom(system.SystemRef).ToList();
			return Systems().Where(w => reachable.Contains(w.SystemRef)).ToArray();
		}

		/// <summary>
		/// A neighbour nobody owns. Where only AI homes are next to the system, one of them moves
		/// to a system further away.
		/// </summary>
		internal static StarSystemWidget UnownedNeighbour(StarSystemWidget system)
		{
			StarSystemWidget[] neighbours = Neighbours(system);
			StarSystemWidget neighbour = neighbours.FirstOrDefault(w => w.SystemRef.Owner == Player.UNASSIGNED) ?? neighbours[0];
			Player owner = neighbour.SystemRef.Owner;
			if (owner != Player.UNASSIGNED)
			{
				neighbour.SystemRef.Owner = Player.UNASSIGNED;
				Systems().First(w => w.SystemRef.Owner == Player.UNASSIGNED && w != system && !neighbours.Contains(w)).SystemRef.Owner = owner;
			}
			return neighbour;
		}

		internal static FleetComponent[] Fleets()
		{
			return Scene.Current.FindComponents<FleetComponent>().ToArray();
		}

		/// <summary>
		/// The turns a system has been through, from its mine production of a tenth a turn.
		/// </summary>
		internal static int Turns(StarSystem system)
		{
			return (int)Math.Round((system.Mines + system.MinesProduction) * 10);
		}

		/// <summary>
		/// A point of the screen with no widget under it.
		/// </summary>
		internal static Vector2 EmptySpot(Host host)
		{
			Vector2[] taken = Systems().Select(w => host.ScreenPos(w.GameObj)).ToArray();
			for (int y = 200; y < 700; y += 20)
			{
				for (int x = 20; x < 1260; x += 20)
				{
					var spot = new Vector2(x, y);
					if (taken.All(t => (t - spot).Length > 120)) return spot;
				}
			}
			throw new InvalidOperationException("no empty spot on screen");
		}
	}
}
