/*
 * Checks BrokenGalaxy right after it starts and the data its default mod ships with. It covers the
 * menu scene and its active buttons, the fallback material for unknown content, star classes,
 * planet types and modifiers, translations, and the planet image atlas.
 */
using System.Linq;
using BrokenGalaxy.Components;
using BrokenGalaxy.Data;
using BrokenGalaxy.Gameplay;
using Duality;
using Duality.Resources;
using Xunit;

namespace GamePlugin.Tests
{
	public class StartTests
	{
		[Fact]
		public void PluginsStartOnTheMainMenuWithItsFourButtons()
		{
			var host = Games.Start("BrokenGalaxy");
			host.Frames(10);

			// The game plug-in's resolve handler answers content nobody registered.
			Assert.Same(Material.Checkerboard.Res, ContentProvider.RequestContent<Material>("missing").Res);
			Assert.Equal("MainMenu", Scene.Current.Name);
			// Only active buttons are listed, in scene order.
			Assert.Equal(new[] { "UI/MainMenu/NewGame", "UI/MainMenu/LoadGame", "UI/MainMenu/Options", "UI/MainMenu/Quit" },
				Scene.Current.FindComponents<HexagonalButton>().Where(b => b.Active).Select(b => b.GameObj.FullName));
		}

		[Fact]
		public void TheDefaultModLoadsItsShippedData()
		{
			Mod mod = Mod.DEFAULT_MOD;

			// The mod ships 80 distinct system names.
			Assert.Equal(80, mod.SystemNames.Distinct().Count());
			StarClass first = mod.StarClasses.Values.First();
			Assert.Equal("Yellow", first.Name);
			Assert.All(first.Slots, slot => Assert.NotEmpty(slot.Chances));
			// Every Gas-type planet class that any slot chance of any star class can produce.
			var gas = mod.StarClasses.Values.SelectMany(s => s.Slots).SelectMany(s => s.Chances).Select(c => c.Class).Where(c => c.Type.Name == "Gas").Distinct().ToList();
			// All these classes share one PlanetType object, and one of them is a giant.
			Assert.Single(gas.Select(c => c.Type).Distinct());
			Assert.Contains(PlanetSize.Giant, gas.Select(c => c.Size));
			Assert.Equal(1.5f, mod.PlanetModifiers["Fertile"].Population);
			Assert.Equal("Yellow dwarf", mod.GetTranslation("starClasses.Yellow"));

			// After PrepareAtlas, an image's atlas index is its position in AtlasKeys, and its
			// frame is the 64×64 square at the image's origin.
			mod.PrepareAtlas();
			Vector2 origin = gas[0].Images[0];
			mod.Material.Res.MainTexture.Res.BasePixmap.Res.LookupAtlas(mod.AtlasKeys.IndexOf(origin), out Rect frame);
			Assert.Equal(new Rect(origin.X, origin.Y, 64, 64), frame);
		}
	}
}
