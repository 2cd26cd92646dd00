/*
 * Plays whole games through the launcher's host with simulated mouse and keyboard input, and
 * checks the results in the scene and in the process-wide GameData.Instance. Each test starts with
 * Games.NewGame, which clicks from the main menu to the Game scene on a 10 by 10 map. The tests
 * then act by widget paths or object names, run frames, and read state back through the Games
 * helpers. The areas checked are camera panning and zoom, turn speed, fleet orders from clicks and
 * dragged routes, the system form, and the game menu.
 */
using System.Linq;
using BrokenGalaxy;
using BrokenGalaxy.Components;
using BrokenGalaxy.Controllers;
using BrokenGalaxy.Entities;
using Duality;
using Duality.Components;
using Duality.Input;
using Duality.Resources;
using Launcher;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using Xunit;

namespace GamePlugin.Tests
{
	public class ControlsTests
	{
		/// <summary>
		/// Looked up on every call, because each test, and each restart or new map, can put a new
		/// Game scene in Scene.Current.
		/// </summary>
		private static GameController Controller()
		{
			return Scene.Current.FindComponent<GameController>();
		}

		[Fact]
		public void DraggingEmptySpaceGlidesTheCameraAndTheWheelZooms()
		{
			var host = Games.NewGame();
			// The GameController's own object stands for the camera here; its Z rises as the wheel
			// zooms.
			Transform camera = Controller().GameObj.Transform;
			Vector3 start = camera.Pos;
			Vector2 spot = Games.EmptySpot(host);

			host.MouseTo(spot);
			host.Press(MouseButton.Left);
			host.MouseTo(spot + new Vector2(40, 20));
			host.Release(MouseButton.Left);
			host.Frames(30);
			// Panning runs against the drag. A drag right and down by (40, 20) leaves the camera
			// lower in both X and Y once the glide has had 30 frames.
			Assert.True(camera.Pos.X < start.X && camera.Pos.Y < start.Y, $"{start} to {camera.Pos}");

			host.Wheel(1);
			host.Frames(30);
			Assert.True(camera.Pos.Z > start.Z);

			// Far drags and wheel turns stop at the map's edges and the zoom limits.
			host.MouseTo(spot);
			host.Press(MouseButton.Left);
			host.MouseTo(spot + new Vector2(-2000, -2000));
			host.Release(MouseButton.Left);
			for (int i = 0; i < 10; i++) host.Wheel(10);
			host.Frames(60);
			Vector2 limits = GameData.Instance.MapLimits;
			// A drag up-left by 2000 pixels pushes X and Y upward until they meet MapLimits. A
			// hundred wheel steps stop exactly at MaxZ.
			Assert.Equal(new Vector3(limits.X, limits.Y, Controller().MaxZ), camera.Pos);
		}

		[Fact]
		public void SpeedButtonsAndSpaceSetHowFastTurnsGo()
		{
			var host = Games.NewGame();
			StarSystem home = Games.Home().SystemRef;
			host.Frames(120);
			// A new game starts paused, so 120 frames pass no turns.
			Assert.Equal(0, Games.Turns(home));

			host.Click("#UI/GameInfo/Play");
			Assert.Equal(GameSpeed.Normal, GameData.Instance.GameSpeed);
			host.Frames(319);
			// Turns are read from mine output, a tenth per turn, so 5 here means five turns in 319
			// frames at Normal.
			Assert.Equal(5, Games.Turns(home));

			host.Hold(Key.Space, 1);
			// Space also checks the Pause radio button, which is found through its Widget
			// component.
			Assert.True(((RadioButton)host.Find("#UI/GameInfo/Pause").GetComponent<Widget>()).IsChecked);
			host.Frames(120);
			Assert.Equal(5, Games.Turns(home));

			host.Click("#UI/GameInfo/Fast");
			Assert.Equal(GameSpeed.Double, GameData.Instance.GameSpeed);
			host.Frames(299);
			// Double speed halves the frames per turn: 299 frames add ten turns, where 319 frames
			// gave five at Normal.
			Assert.Equal(15, Games.Turns(home));

			host.Hold(Key.Space, 1);
			// Space toggles between Pause and Normal, so leaving the pause does not bring back
			// Double.
			Assert.Equal(GameSpeed.Pause, GameData.Instance.GameSpeed);
			host.Hold(Key.Space, 1);
			Assert.Equal(GameSpeed.Normal, GameData.Instance.GameSpeed);
		}

		[Fact]
		public void ClickingAnOwnSystemThenANeighbourSendsItsShips()
		{
			var host = Games.NewGame();
			StarSystemWidget home = Games.Home();
			// This may hand an AI home next door to a farther system, so that the target is
			// unowned.
			StarSystemWidget target = Games.UnownedNeighbour(home);

			host.Click(home.GameObj.Name);
			host.Click(target.GameObj.Name);

			FleetComponent fleet = Games.Fleets().Single();
			// The whole garrison of five leaves, and home is left with 0.
			Assert.Equal((home, target, 5, 0), (fleet.Source, fleet.Target, fleet.FleetRef.Ships, home.SystemRef.Ships));
		}

		[Fact]
		public void AnUnreachableTargetSendsNothingAndClearsTheSelection()
		{
			var host = Games.NewGame();
			StarSystemWidget home = Games.Home();
			StarSystemWidget far = Games.Systems().First(w => w != home && !Games.Neighbours(home).Contains(w));

			host.Click(home.GameObj.Name);
			host.Click(far.GameObj.Name);
			// The failed order cleared the selection, so this click on a true neighbour only
			// selects it and sends nothing.
			host.Click(Games.Neighbours(home).First().GameObj.Name);

			Assert.Empty(Games.Fleets());
			Assert.Equal(5, home.SystemRef.Ships);
		}

		[Fact]
		public void ADraggedRouteSendsAFleetEachTurnAboveFourShipsUntilDraggedOntoItself()
		{
			var host = Games.NewGame();
			StarSystemWidget home = Games.Home();
			StarSystemWidget[] neighbours = Games.Neighbours(home);
			host.Drag(home.GameObj.Name, neighbours[0].GameObj.Name);
			if (neighbours.Length > 1) host.Drag(home.GameObj.Name, neighbours[1].GameObj.Name);
			// A second drag from the same source replaces its route, so the last neighbour dragged
			// to is the target.
			StarSystemWidget target = neighbours.Length > 1 ? neighbours[1] : neighbours[0];
			// Without colonies the home produces nothing, so its ships stay as set.
			foreach (Planet planet in home.SystemRef.Planets.Where(p => p != null)) planet.Reset();

			host.Click("#UI/GameInfo/Play");
			host.RunUntil(() => Games.Fleets().Length == 1, 100);
			Assert.Equal(target, Games.Fleets()[0].Target);

			// With four ships the route sends nothing. With nine, all nine go as one fleet.
			home.SystemRef.Ships = 4;
			FleetComponent[] before = Games.Fleets();
			host.Frames(120);
			Assert.DoesNotContain(Games.Fleets(), f => f.Source == home && !before.Contains(f));
			home.SystemRef.Ships = 9;
			host.RunUntil(() => home.SystemRef.Ships == 0, 100);
			Assert.Contains(Games.Fleets(), f => f.Source == home && f.FleetRef.Ships == 9);

			// Dragging a system onto itself removes its route, so its nine ships stay home.
			host.Drag(home.GameObj.Name, home.GameObj.Name);
			home.SystemRef.Ships = 9;
			host.Frames(120);
			Assert.Equal(9, home.SystemRef.Ships);
		}

		[Fact]
		public void RightClickOpensTheSystemFormAndColonizeTakesFiveShips()
		{
			var host = Games.NewGame();
			StarSystemWidget home = Games.Home();
			StarSystem system = home.SystemRef;

			host.Click(home.GameObj.Name, MouseButton.Right);
			string[] texts = Games.Texts(host);
			// Texts are matched as drawn, markup included.
			Assert.Contains($"{system.Name}/n/f[1]{system.StarClass.Name}", texts);
			Assert.Contains("Ships/n/f[1]5", texts);
			Assert.Contains("Mines/n/f[1]0//0", texts);
			for (int i = 0; i < 5; i++)
			{
				Planet planet = system.Planets[i];
				// Each of the five slots has a form row that is active only where a planet exists.
				Assert.Equal(planet != null, host.Find("#UI/SystemForm/" + i).Active);
				if (planet == null) continue;
				Assert.Contains(planet.Class.Type.Name, texts);
				Assert.Equal(!planet.IsColonized, host.Find($"#UI/SystemForm/{i}/Colonize").Active);
			}

			int free = System.Array.FindIndex(system.Planets, p => p != null && !p.IsColonized);
			host.Click($"#UI/SystemForm/{free}/Colonize");
			Assert.True(system.Planets[free].IsColonized);
			Assert.Equal(0, system.Ships);
			// The Colonize button hides only after a frame has run.
			host.Frames(1);
			Assert.False(host.Find($"#UI/SystemForm/{free}/Colonize").Active);
			// Below five ships the button of another free planet is hidden and a colonization is refused.
			int other = System.Array.FindIndex(system.Planets, p => p != null && !p.IsColonized);
			if (other >= 0)
			{
				Assert.Equal(Widget.WidgetStatus.Invisible, host.Find($"#UI/SystemForm/{other}/Colonize").GetComponent<Widget>().Status);
				// The call goes past the hidden button to check that the controller itself
				// refuses.
				Controller().ColonizePlanet(system, system.Planets[other]);
				Assert.False(system.Planets[other].IsColonized);
			}

			// A right click on empty space closes the form.
			host.MouseTo(Games.EmptySpot(host));
			host.Press(MouseButton.Right);
			host.Release(MouseButton.Right);
			Assert.False(host.Find("#UI/SystemForm").Active);
		}

		[Fact]
		public void EscapeOpensTheGameMenuPausedAndRestoresTheSpeedOnClosing()
		{
			var host = Games.NewGame();
			host.Click("#UI/GameInfo/Fast");

			host.Hold(Key.Escape, 1);
			Assert.True(host.Find("#UI/GameMenu/Main").Active);
			// Escape pauses, and the second Escape restores the speed from before, here Double.
			Assert.Equal(GameSpeed.Pause, GameData.Instance.GameSpeed);
			host.Hold(Key.Escape, 1);
			Assert.False(host.Find("#UI/GameMenu").Active);
			Assert.Equal(GameSpeed.Double, GameData.Instance.GameSpeed);
		}

		[Fact]
		public void TheGameMenuRestartsTheMapStartsANewOneOrQuits()
		{
			var host = Games.NewGame();
			var original = Games.Systems().Select(w => (w.SystemRef.Name, w.SystemRef.Owner.PlayerName, w.SystemRef.Ships)).ToArray();
			// A fleet is sent first, so that the restart has something to clear.
			host.Click(Games.Home().GameObj.Name);
			host.Click(Games.Neighbours(Games.Home()).First().GameObj.Name);

			host.Hold(Key.Escape, 1);
			host.Click("#UI/GameMenu/Main/Restart");
			host.Click("#UI/GameMenu/RestartConfirm/No");
			Assert.True(host.Find("#UI/GameMenu/Main").Active);
			host.Click("#UI/GameMenu/Main/Restart");
			host.Click("#UI/GameMenu/RestartConfirm/Yes");
			// The restart takes effect after one frame.
			host.Frames(1);
			Assert.Equal(original, Games.Systems().Select(w => (w.SystemRef.Name, w.SystemRef.Owner.PlayerName, w.SystemRef.Ships)));
			Assert.Empty(Games.Fleets());
			Assert.False(host.Find("#UI/GameMenu").Active);

			host.Hold(Key.Escape, 1);
			host.Click("#UI/GameMenu/Main/NewMap");
			host.Click("#UI/GameMenu/NewMapConfirm/Yes");
			// A new map switches to the Loading scene at once; RunUntil keeps running frames until
			// the generator hands over to Game.
			Assert.Equal("Loading", Scene.Current.Name);
			host.RunUntil(() => Scene.Current.Name == "Game");
			Assert.NotEqual(original.Select(s => s.Name), Games.Systems().Select(w => w.SystemRef.Name));

			host.Hold(Key.Escape, 1);
			host.Click("#UI/GameMenu/Main/Quit");
			host.Click("#UI/GameMenu/QuitConfirm/Yes");
			Assert.Equal("MainMenu", Scene.Current.Name);
		}
	}
}
