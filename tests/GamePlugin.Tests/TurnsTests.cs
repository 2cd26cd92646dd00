/*
 * Checks BrokenGalaxy's turn rules: one turn per second of play for owned systems, planet growth
 * and production, mines, the AI's choices, fleet battles with systems and other fleets, and how a
 * game ends. Some tests run a whole game through a host and the widgets that Games finds. Others
 * call StarSystem, Planet, Player.UpdateAI and the collision types directly. These use systems
 * built by TestSystem and handed out by Own. All of them share GameData.Instance for the human and
 * AI players.
 */
using System.Linq;
using BrokenGalaxy;
using BrokenGalaxy.AI;
using BrokenGalaxy.Components;
using BrokenGalaxy.Controllers;
using BrokenGalaxy.Data;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Gameplay;
using Duality;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Input;
using Duality.Resources;
using Launcher;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using Xunit;

namespace GamePlugin.Tests
{
	public class TurnsTests
	{
		private static Player Ai()
		{
			// The first AI player in the current GameData.
			return GameData.Instance.AIPlayers[0];
		}

		private static StarSystem TestSystem()
		{
			var system = new StarSystem();
			// A system of the default mod's first star class, drawing on the mod's planet
			// modifiers.
			system.PrepareSystem("Test", Mod.DEFAULT_MOD.StarClasses.Values.First(), Mod.DEFAULT_MOD.PlanetModifiers.Values);
			return system;
		}

		/// <summary>
		/// Gives a system to a player with all its planets colonized, so an AI sends its ships away.
		/// </summary>
		private static void Own(StarSystem system, Player owner, int ships)
		{
			system.Owner = owner;
			foreach (Planet planet in system.Planets.Where(p => p != null)) planet.Colonize();
			system.Ships = ships;
		}

		[Fact]
		public void EachSecondOfPlayIsATurnForOwnedSystemsOnly()
		{
			var host = Games.NewGame();
			StarSystem home = Games.Home().SystemRef;
			// Records each unowned system's ships before play, so they can be compared afterwards.
			var unowned = Games.Systems().Select(w => w.SystemRef).Where(s => s.Owner == Player.UNASSIGNED).Select(s => (System: s, s.Ships)).ToArray();

			host.Click("#UI/GameInfo/Play");
			// 600 frames at play speed are ten seconds, which should give ten turns.
			host.Frames(600);

			Assert.Equal(10, Games.Turns(home));
			// Ten turns bring the first mine, and ships grow past the starting five.
			Assert.Equal(1, home.Mines);
			Assert.True(home.Ships > 5);
			Planet colony = home.Planets.Single(p => p != null && p.IsColonized);
			// The colony has either grown past 1 or already reached its cap.
			Assert.True(colony.Population > 1 || colony.Population == colony.MaxPopulation);
			Assert.Contains(string.Format("{0:0}", GameData.Instance.HumanPlayer.TechPoints), DrawDevice.LastFrameTexts.Select(t => t.Text));
			// Systems still unowned after play keep their ships and have no mines.
			Assert.All(unowned.Where(u => u.System.Owner == Player.UNASSIGNED), u => Assert.Equal((u.Ships, 0), (u.System.Ships, u.System.Mines)));
		}

		[Fact]
		public void PlanetsProduceByPopulationModifiersAndFocusAndGrowToTheirCap()
		{
			var type = new PlanetType { BaseProduction = new Production { Ships = 2, Tech = 1 }, BasePopulation = 10 };
			var planetClass = new PlanetClass { Type = type, Size = PlanetSize.Medium };
			planetClass.Images.Add(Vector2.Zero);
			var rich = new PlanetModifier { Production = new Production { Ships = 1.5f, Tech = 2 }, Population = 1.2f, Growth = 5 };
			var planet = new Planet(planetClass, new StarSystem(), new[] { rich });

			planet.ChangeOwner();
			// MaxPopulation 18 follows from base population 10, the medium size and the modifier's
			// 1.2.
			Assert.Equal(18, planet.MaxPopulation);
			planet.Colonize();
			planet.Update(1);
			planet.Update(2);
			Assert.Equal(3, planet.Population, 3);
			// Ships 4.5 and tech 3 are the bases 2 and 1 times the modifier's 1.5 and 2, each
			// times the same factor of 1.5 at population 3.
			Assert.Equal((4.5f, 3f), (planet.GetProduction().Ships, planet.GetProduction().Tech));

			planet.Update(10);
			// A long step stops at the cap of 18.
			Assert.Equal(18, planet.Population);
		}

		[Fact]
		public void AnOwnedSystemBuildsAMineEveryTenTurnsUpToTen()
		{
			StarSystem system = TestSystem();
			Own(system, GameData.Instance.HumanPlayer, 0);
			// 19 one-turn updates give one mine. 219 turns would give 21, but mines stop at 10.
			for (int turn = 0; turn < 19; turn++) system.Update(1);
			Assert.Equal(1, system.Mines);
			for (int turn = 0; turn < 200; turn++) system.Update(1);
			Assert.Equal(10, system.Mines);

			// An unowned system gains no ships from updates.
			system.Owner = Player.UNASSIGNED;
			int ships = system.Ships;
			system.Update(5);
			Assert.Equal(ships, system.Ships);
		}

		[Fact]
		public void TheAiColonizesAndThenSendsOneFleetARoute()
		{
			var host = Games.NewGame();
			StarSystemWidget aiHome = Games.Home(Ai());
			host.Click("#UI/GameInfo/Fast");
			// Fast speed; waits until the AI home has a second colonized planet.
			host.RunUntil(() => aiHome.SystemRef.Planets.Count(p => p != null && p.IsColonized) == 2, 600);

			// With every planet colonized the AI sends its ships out, one fleet on each route.
			Own(aiHome.SystemRef, Ai(), 20);
			host.RunUntil(() => Games.Fleets().Any(f => f.Source == aiHome), 60);
			// Twenty ships are refilled each of three times, yet only one fleet from the AI home
			// is expected.
			for (int turn = 0; turn < 3; turn++)
			{
				aiHome.SystemRef.Ships = 20;
				host.Frames(30);
			}
			FleetComponent fleet = Games.Fleets().Single(f => f.Source == aiHome);
			Assert.Contains(fleet.Target.SystemRef, GameData.Instance.GameMap.GetNodesReachableFrom(aiHome.SystemRef));
		}

		[Fact]
		public void TheAiColonizesFromAHomeWithAFreePlanetAndAttacksTheWeakestEnemyWhenSurrounded()
		{
			GameMap map = Games.Generate(10, 10, 1);
			Player ai = Ai();
			StarSystem home = map.Graph.Nodes.Single(s => s.Owner == ai);
			// The planet the AI is expected to pick: among uncolonized ones, the lowest base ship
			// production, then the lowest tech.
			Planet free = home.Planets.Where(p => p != null && !p.IsColonized).OrderBy(p => p.Class.Type.BaseProduction.Ships).ThenBy(p => p.Class.Type.BaseProduction.Tech).First();

			// The AI does nothing at 4 ships and colonizes at 5, so 5 ships is where colonizing
			// starts.
			home.Ships = 4;
			ai.UpdateAI(1);
			Assert.Empty(ai.AI.GetActions());
			home.Ships = 5;
			ai.UpdateAI(1);
			var colonize = Assert.IsType<Colonize>(Assert.Single(ai.AI.GetActions()));
			Assert.Equal((home, free), (colonize.System, colonize.Planet));

			// Clears every owner and makes a system with at least two neighbours the AI's only
			// system. Every neighbour goes to the human with 9, 8, ... ships, so the last
			// neighbour is the weakest and is expected to be attacked.
			foreach (StarSystem s in map.Graph.Nodes) s.Owner = Player.UNASSIGNED;
			StarSystem surrounded = map.Graph.Nodes.First(s => map.GetNodesReachableFrom(s).Count() >= 2);
			Own(surrounded, ai, 10);
			StarSystem[] enemies = map.GetNodesReachableFrom(surrounded).ToArray();
			for (int i = 0; i < enemies.Length; i++) Own(enemies[i], GameData.Instance.HumanPlayer, 9 - i);
			ai.UpdateAI(1);
			var attack = Assert.IsType<SendShipsIfNotAlreadyEnRoute>(Assert.Single(ai.AI.GetActions()));
			Assert.Equal((surrounded, enemies.Last()), (attack.Source, attack.Destination));
		}

		[Fact]
		public void FleetsMergeIntoOwnSystemsAndFightMinesThenTheGarrison()
		{
			Player human = GameData.Instance.HumanPlayer, ai = new Player("AI", Colors.Red);
			// Solves the collision of a new fleet with the system and returns the outcome.
			CollisionResult Hit(int fleetShips, Player owner, StarSystem system) =>
				new FleetSystemCollision { A = new Fleet { Owner = owner, Ships = fleetShips }, B = system }.Solve();
			StarSystem system = TestSystem();
			Own(system, ai, 6);
			system.Mines = 5;

			// A fleet of the system's own owner merges into it: 6 + 4 = 10 ships.
			Assert.Equal(CollisionResult.None, Hit(4, ai, system));
			Assert.Equal(10, system.Ships);
			// Each mine trades with one attacking ship before the garrison fights. 3 ships leave 2
			// of 5 mines and the 10 ships untouched. 7 ships clear the 2 mines, and their other 5
			// cut the garrison to 5.
			Assert.Equal(CollisionResult.AttackingFleetDestroyed, Hit(3, human, system));
			Assert.Equal((2, 10), (system.Mines, system.Ships));
			Assert.Equal(CollisionResult.AttackingFleetDestroyed, Hit(7, human, system));
			Assert.Equal((0, 5), (system.Mines, system.Ships));
			// 8 ships against no mines and 5 ships capture the system with 3 left, and the
			// system's planets lose their colonies and population.
			Assert.Equal(CollisionResult.StarSystemCaptured, Hit(8, human, system));
			Assert.Equal((human, 3), (system.Owner, system.Ships));
			Assert.All(system.Planets.Where(p => p != null), p => Assert.Equal((false, 0f), (p.IsColonized, p.Population)));
		}

		[Fact]
		public void FleetsMeetingHeadOnDestroyTheWeakerOrBoth()
		{
			CollisionResult Fight(int a, int b) =>
				new FleetFleetCollision { A = new Fleet { Ships = a }, B = new Fleet { Ships = b } }.Solve();

			// The larger fleet wins, and equal fleets destroy each other.
			Assert.Equal(CollisionResult.DefendingFleetDestroyed, Fight(10, 4));
			Assert.Equal(CollisionResult.AttackingFleetDestroyed, Fight(4, 10));
			Assert.Equal(CollisionResult.AttackingFleetDestroyed | CollisionResult.DefendingFleetDestroyed, Fight(5, 5));
			var x = new FleetFleetCollision { A = new Fleet(), B = new Fleet() };
			// A collision is expected to equal the one with its fleets swapped.
			Assert.Equal(x, new FleetFleetCollision { A = (Fleet)x.B, B = x.A });
		}

		[Fact]
		public void AFleetArrivingTakesAWeakerSystem()
		{
			var host = Games.NewGame();
			StarSystemWidget weak = AttackFromHome(host, 1);

			// Five ships against one leaves the human owning the system with 4.
			Assert.Equal((GameData.Instance.HumanPlayer, 4), (weak.SystemRef.Owner, weak.SystemRef.Ships));
			host.Frames(1);
			// After a frame the captured system's label is drawn in CornflowerBlue.
			Assert.Contains(DrawDevice.LastFrameTexts, t => t.Text.StartsWith(weak.SystemRef.Name) && t.Color == Colors.CornflowerBlue);
		}

		[Fact]
		public void AFleetArrivingAtAStrongerSystemExplodesAndTheExplosionFadesAway()
		{
			var host = Games.NewGame();
			StarSystemWidget strong = AttackFromHome(host, 50);

			// Five against fifty leaves 45 and the system unowned. An Explosion appears, grows and
			// fades within 30 frames, and is gone within 70.
			Assert.Equal((Player.UNASSIGNED, 45), (strong.SystemRef.Owner, strong.SystemRef.Ships));
			GameObject explosion = Assert.Single(Scene.Current.RootObjects, o => o.Name == "Explosion");
			host.Frames(30);
			Assert.True(explosion.Transform.Scale > 0.5f && explosion.GetComponent<SpriteRenderer>().ColorTint.A < 255);
			host.Frames(40);
			Assert.True(explosion.Disposed);
		}

		/// <summary>
		/// Sends the human home's five ships at an unowned neighbour with the given garrison, on
		/// fast speed, until the fleet is gone.
		/// </summary>
		private static StarSystemWidget AttackFromHome(Host host, int garrison)
		{
			StarSystemWidget home = Games.Home();
			StarSystemWidget target = Games.UnownedNeighbour(home);
			target.SystemRef.Ships = garrison;
			// Clicking the home and then the target sends a fleet, and exactly one fleet is
			// expected.
			host.Click(home.GameObj.Name);
			host.Click(target.GameObj.Name);
			GameObject fleet = Games.Fleets().Single().GameObj;
			host.Click("#UI/GameInfo/Fast");
			host.RunUntil(() => fleet.Disposed);
			return target;
		}

		[Fact]
		public void EnemyFleetsMeetingOnARouteFight()
		{
			var host = Games.NewGame();
			StarSystemWidget home = Games.Home();
			StarSystemWidget other = Games.Neighbours(home).First();
			// The AI's only system, so it attacks the human home, its one enemy neighbour.
			Games.Home(Ai()).SystemRef.Owner = Player.UNASSIGNED;
			Own(other.SystemRef, Ai(), 0);
			foreach (Planet planet in home.SystemRef.Planets.Where(p => p != null)) planet.Colonize();
			home.SystemRef.Ships = 20;
			host.Click(home.GameObj.Name);
			host.Click(other.GameObj.Name);
			// Set after the clicks, so the human fleet has already left with the home's 20 ships
			// and the AI has 5 to send back.
			other.SystemRef.Ships = 5;
			host.Click("#UI/GameInfo/Fast");
			host.RunUntil(() => Games.Fleets().Length == 2, 60);
			// The AI fleet's size is read once both fleets are on the route, before they meet.
			int attackers = Games.Fleets().Single(f => f.FleetRef.Owner == Ai()).FleetRef.Ships;
			host.RunUntil(() => Scene.Current.RootObjects.Any(o => o.Name == "Explosion"), 600);
			FleetComponent survivor = Assert.Single(Games.Fleets());
			// The human fleet survives with its 20 minus the AI fleet's ships.
			Assert.Equal((GameData.Instance.HumanPlayer, 20 - attackers), (survivor.FleetRef.Owner, survivor.FleetRef.Ships));
		}

		[Fact]
		public void TheGameEndsWhenOneSideHasNoSystemsOrFleetsWhateverIsLeftUnowned()
		{
			var host = Games.NewGame();
			Games.Home(Ai()).SystemRef.Owner = Player.UNASSIGNED;
			// With no system left to the AI, one frame is enough to show Victory.
			host.Frames(1);
			Assert.Equal("Victory", host.Find("#EndGame").GetComponent<TextRenderer>().Text.SourceText);

			host = Games.NewGame();
			host.Click("#UI/GameInfo/Play");
			host.Frames(60);
			TextRenderer indicator = host.Find("#EndGame").GetComponent<TextRenderer>();
			// During normal play the end text is empty and the game menu is hidden.
			Assert.Equal("", indicator.Text.SourceText);
			Assert.False(host.Find("#UI/GameMenu").Active);
			Games.Home().SystemRef.Owner = Player.UNASSIGNED;
			host.Frames(120);
			// Once the human home is unowned, Defeat shows in red and the game menu opens with
			// Resume enabled.
			Assert.Equal(("Defeat", Colors.Red), (indicator.Text.SourceText, indicator.ColorTint));
			Assert.True(host.Find("#UI/GameMenu/Main").Active);
			Assert.Equal(Widget.WidgetStatus.Normal, host.Find("#UI/GameMenu/Main/Resume").GetComponent<Widget>().Status);
			// Escape and then Play leave the menu open and the game paused after the end.
			host.Hold(Key.Escape, 1);
			host.Click("#UI/GameInfo/Play");
			Assert.True(host.Find("#UI/GameMenu").Active);
			Assert.Equal(GameSpeed.Pause, GameData.Instance.GameSpeed);
		}
	}
}
