/*
 * Checks a freshly started BrokenGalaxy game. The generated map's graph is expected to be mirrored
 * in the scene by one widget per system, one link renderer per link, drawn system labels and
 * generated backdrop textures. Map generation is expected to place spaced, connected systems with
 * default-mod names and one home per player. Games.NewGame starts the game scene, while
 * Games.Generate builds a map straight from width, height and AI count.
 */
using System.Collections.Generic;
using System.Linq;
using BrokenGalaxy;
using BrokenGalaxy.Components;
using BrokenGalaxy.Data;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Generators;
using Duality;
using Duality.Drawing;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Procedural;
using Xunit;

namespace GamePlugin.Tests
{
	public class NewGameTests
	{
		[Fact]
		public void StartLoadsAMapAndBuildsItInTheGameScene()
		{
			var host = Games.NewGame();
			// One frame lets the scene draw before DrawDevice.LastFrameTexts and
			// LastFrameMaterials are read.
			host.Frames(1);

			Graph<StarSystem> graph = GameData.Instance.GameMap.Graph;
			// One widget per graph node, in the same order.
			Assert.Equal(graph.Nodes, Games.Systems().Select(w => w.SystemRef));
			Assert.Equal(graph.Links.Count, Scene.Current.FindComponents<LinkRenderer>().Count());
			Assert.All(graph.Nodes, s => Assert.Contains(DrawDevice.LastFrameTexts, t => t.Text.StartsWith(s.Name + "/n" + s.Ships)));
			// Each of these materials drawn last frame must use the very pixmap the generator
			// holds under that name.
			Assert.All(new[] { "#Gen#Nebula1", "#Gen#Starfield1", "#Gen#Dark1" }, name =>
				Assert.Same(GeneratedPixmaps.Instance.GetPixmap(name), DrawDevice.LastFrameMaterials.Single(m => m.Path == name).Texture.BasePixmap.Res));
		}

		[Fact]
		public void GenerationPlacesSpacedConnectedSystemsAndOneHomePerPlayer()
		{
			// A 14×10 map with 2 AI players; 21 systems is 0.15 per cell, the same density the
			// menu keeps.
			GameMap map = Games.Generate(14, 10, 2);

			List<StarSystem> systems = map.Graph.Nodes;
			Assert.Equal(21, systems.Count);
			Assert.All(systems, a => Assert.All(systems.Where(b => b != a), b =>
				Assert.True((a.Position - b.Position).Length > 1.5f, $"{a.Position} next to {b.Position}")));
			Assert.True(Graph<StarSystem>.IsGraphConnected(map.Graph.Links, systems.Count));
			Assert.All(systems, s => Assert.Contains(s.Name, Mod.DEFAULT_MOD.SystemNames));
			// Many shuffles must keep the same multiset of names, so a shuffle neither loses nor
			// duplicates a name.
			for (int i = 0; i < 20000; i++) GameData.Instance.ShuffleNames();
			Assert.Equal(Mod.DEFAULT_MOD.SystemNames.OrderBy(n => n), GameData.Instance.ShuffledSystemNames.OrderBy(n => n));

			// Exactly three homes are expected: two AI players and the human. Each has at least
			// three planets, five ships and one colonized planet.
			var homes = systems.Where(s => s.Owner != Player.UNASSIGNED).ToList();
			Assert.Equal(new[] { "AI_0", "AI_1", "HUMAN" }, homes.Select(s => s.Owner.PlayerName).OrderBy(n => n));
			Assert.All(homes, home =>
			{
				Assert.True(home.Planets.Count(p => p != null) >= 3);
				Assert.Equal(5, home.Ships);
				Assert.Equal(1, home.Planets.Count(p => p != null && p.IsColonized));
			});
		}
	}
}
