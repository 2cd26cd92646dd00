using System;
using System.IO;
using System.Linq;
using BrokenGalaxy;
using BrokenGalaxy.Components;
using Duality;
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
			GameData.Instance.MapParameters = new MapParameters { Width = width, Height = height, AIPlayers = aiPlayers, Systems = width * height * 15 / 100 };
			host.Click("UI/MainMenu/NewGame");
			host.Click("UI/NewGameMenu/Start");
			host.RunUntil(() => Scene.Current.Name == "Game");
			return host;
		}

		/// <summary>
		/// Runs frames until the condition holds, waiting for the map generator's thread.
		/// </summary>
		internal static void RunUntil(this Host host, Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames && !condition(); i++)
			{
				host.Frames(1);
				System.Threading.Thread.Sleep(1);
			}
			Assert.True(condition(), "condition not reached");
		}

		internal static StarSystemWidget[] Systems()
		{
			return Scene.Current.FindComponents<StarSystemWidget>().ToArray();
		}
	}
}
