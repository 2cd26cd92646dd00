/*
 * Runs one game scene of a strategy game. Each update it glides and clamps the camera, resolves
 * the queued collisions, disposes of fleets with no ships, checks for victory or defeat, and turns
 * elapsed seconds into whole turns that advance the map, the AI players and the persistent links.
 * Mouse handlers fill a shared source/target selection. Dragging from one of the human player's
 * systems onto a reachable system creates a persistent link, and a later click on a target sends a
 * single fleet. ResetGame rebuilds the scene from GameData's map, and OnInit must have created the
 * lists and selection before any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Duality;
using Duality.Drawing;
using Duality.Input;
using Duality.Resources;
using Duality.Components;
using Duality.Components.Renderers;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.Core.Components;
using SnowyPeak.Duality.Plugin.Frozen.Procedural;
using BrokenGalaxy.Gameplay;
using BrokenGalaxy.Components;
using BrokenGalaxy.Entities;
using BrokenGalaxy.AI;
using BrokenGalaxy.Data;

namespace BrokenGalaxy.Controllers
{
	[RequiredComponent(typeof (Camera))]
	public class GameController : WidgetController, ICmpUpdatable
	{
		/// <summary>
		/// A standing order: on every turn in which From holds more than 4 ships,
		/// ManagePersistentLinks sends a fleet to To.
		/// </summary>
		private class PersistentLink
		{
			public StarSystemWidget From { get; set; }
			public StarSystemWidget To { get; set; }
		}

		/// <summary>
		/// The player's current pick, shared by the mouse handlers and UpdateChildren; Source is
		/// only set to a system owned by the human player.
		/// </summary>
		private class SystemSelection
		{
			public StarSystemWidget Source { get; set; }
			public StarSystemWidget Target { get; set; }

			public void Clear()
			{
				Source = Target = null;
			}

			/// <summary>
			/// Also true when both are null, so callers test Target for null first.
			/// </summary>
			public bool SameSystems
			{
				get
				{
					return Source == Target;
				}
			}
		}

		/// <summary>
		/// Actions gathered from every AI player for the turns being advanced; AdvanceTurns clears
		/// the list once they have run.
		/// </summary>
		[DontSerialize]
		private List<AIAction> _aiActions;

		[DontSerialize]
		private Camera _camera;

		/// <summary>
		/// Camera velocity: X and Y are fed by map dragging, Z by the mouse wheel, and MoveCamera
		/// decays it every frame.
		/// </summary>
		[DontSerialize]
		private Vector3 _cameraSpeed;

		/// <summary>
		/// Once set, OnUpdate forces the game into Pause every frame and Escape no longer toggles
		/// the menu.
		/// </summary>
		[DontSerialize]
		private bool _gameOver;


		[DontSerialize]
		private bool _mapGrabbed;

		[DontSerialize]
		private List<PersistentLink> _persistentLinks;

		[DontSerialize]
		private SystemSelection _selection;

		/// <summary>
		/// True only between a left press on an owned source and the release; it makes the release
		/// create a link rather than send a fleet.
		/// </summary>
		[DontSerialize]
		private bool _sourceDragging;

		[DontSerialize]
		private StarSystemForm _systemForm;

		/// <summary>
		/// Fractional remainder of elapsed time not yet used as a whole turn.
		/// </summary>
		[DontSerialize]
		private float _turnsSinceLastUpdate;

		/// <summary>
		/// Speed saved when Escape opens the menu, restored when it closes.
		/// </summary>
		[DontSerialize]
		private GameSpeed _currentSpeed;

		[DontSerialize]
		private static Vector2 STARFIELD_SOURCE = new Vector2 (0.25f, 0.25f);

		public GameObject Cursor { get; set; }
		public GameObject GameMenu { get; set; }
		public ContentRef<Prefab> ExplosionPrefab { get; set; }
		public ContentRef<Prefab> FleetPrefab { get; set; }
		public GameInfoPanel GameInfoPanel { get; set; }
		public ContentRef<Prefab> LinkPrefab { get; set; }

		public float MaxZ { get; set; }

		public float MinZ { get; set; }
		public ContentRef<SpritesAtlas> CursorAtlas { get; set; }
		public ContentRef<Prefab> StarSystemPrefab { get; set; }
		public GameObject SystemOverlay { get; set; }
		public StarSystemForm SystemForm { get; set; }
		public HexagonalButton ResumeButton { get; set; }
		public TextRenderer EndGameIndicator { get; set; }
		public MenuComponent MainGameMenu { get; set; }

		/// <summary>
		/// Looks up the Camera component once and caches it.
		/// </summary>
		private Camera Camera
		{
			get
			{
				if (_camera == null)
				{
					_camera = GameObj.GetComponent<Camera>();
				}
				return _camera;
			}
		}

		/// <summary>
		/// The order matters: the camera is moved before it is clamped, and collisions are solved
		/// before empty fleets are disposed and survivors are counted.
		/// </summary>
		void ICmpUpdatable.OnUpdate()
		{
			MoveCamera();
			CheckCameraPosition();
			SolveCollisions();
			// Automatically delete "dead" fleets.
			foreach (var fleetComponent in GameObj.ParentScene.FindComponents<FleetComponent>().Where(f => f.FleetRef.Ships <= 0))
				fleetComponent.GameObj.DisposeLater();

			// Unassigned systems are not counted, so the player wins once no AI-owned system or AI
			// fleet remains.
			int AISystemsAlive = GameObj.ParentScene.FindComponents<StarSystemWidget>().Where( ssw => ssw.SystemRef.Owner != GameData.Instance.HumanPlayer && ssw.SystemRef.Owner != Player.UNASSIGNED).Count();
			int AIFleetsAlive = GameObj.ParentScene.FindComponents<FleetComponent>().Where(f => f.FleetRef.Owner != GameData.Instance.HumanPlayer).Count();

			int playerSystemsAlive = GameObj.ParentScene.FindComponents<StarSystemWidget>().Where( ssw => ssw.SystemRef.Owner == GameData.Instance.HumanPlayer).Count();
			int playerFleetsAlive = GameObj.ParentScene.FindComponents<FleetComponent>().Where(f => f.FleetRef.Owner == GameData.Instance.HumanPlayer).Count();
			
			// Player lost
			if (playerSystemsAlive == 0 && playerFleetsAlive == 0)
			{
				// The flag keeps GameOver from running again on later frames.
				if (!_gameOver)
					GameOver(false);
			}
			// Player won
			else if (AISystemsAlive == 0 && AIFleetsAlive == 0)
			{
				if (!_gameOver)
					GameOver(true);
			}

			if (_gameOver)
			{
				GameData.Instance.GameSpeed = GameSpeed.Pause;
			}

			if (GameData.Instance.GameSpeed != GameSpeed.Pause)
			{
				// Example: a remainder of 0.7 plus 0.5 gives 1.2, so one turn is advanced and 0.2
				// is carried over.
				_turnsSinceLastUpdate += GameData.Instance.LastDeltaSec;
				int turnsElapsed = (int) _turnsSinceLastUpdate;
				if (turnsElapsed > 0)
				{
					AdvanceTurns(turnsElapsed);
					_turnsSinceLastUpdate -= turnsElapsed;
				}
			}

			UpdateChildren();
		}

		internal void ColonizePlanet(StarSystem inSystem, Planet inPlanet)
		{
			// Colonization happens only if the system can spare SHIPS_TO_COLONIZE ships; otherwise
			// the call does nothing.
			if (inSystem.CouldRemoveShips(Constants.SHIPS_TO_COLONIZE))
			{
				inPlanet.Colonize();
			}
		}

		internal void ResetGame()
		{
			GameData.Instance.CurrentMod.PrepareAtlas();

			GameMap map = GameData.Instance.GameMap;
			MapParameters mapParams = GameData.Instance.MapParameters;
			// Example: a map 10 wide and 8 high gives limits of (9, 7.5) times MAP_SCALE.
			// CheckCameraPosition clamps to these limits.
			GameData.Instance.MapLimits = new Vector2((mapParams.Width - 1), (mapParams.Height - 0.5f)) * Constants.MAP_SCALE;

			map.MarkAsLoaded();

			Scene currentScene = GameObj.ParentScene;
			// Root objects whose names start with "#" survive the reset. ToArray snapshots the
			// list so the scene can be changed inside the loop.
			foreach (GameObject rootObject in currentScene.RootObjects.Where(go => !go.Name.StartsWith("#")).ToArray())
			{
				rootObject.DisposeLater();
				currentScene.RemoveObject(rootObject);
			}

			// System visuals
			foreach (StarSystem system in map.Graph.Nodes)
			{
				// Instantiate
				GameObject systemVisual = StarSystemPrefab.Res.Instantiate();
				// Breaking the prefab link lets each instance be changed without tying it to the
				// prefab.
				systemVisual.BreakPrefabLink();

				// Set parameters
				currentScene.AddObject(systemVisual);

				systemVisual.Name = system.Name;
				// Systems sit at Z 0; links below use Z 0.05.
				systemVisual.Transform.Pos = new Vector3(GameMap.PositionToMap(system.Position), 0);
				systemVisual.GetComponent<StarSystemWidget>().AssignSystem(system);
			}

			// Links
			foreach (Link<StarSystem> link in map.Graph.Links)
			{
				// Instantiate
				GameObject linkGO = LinkPrefab.Res.Instantiate();
				linkGO.BreakPrefabLink();

				// Set parameters
				// Compute the average position of the two systems
				Vector3 from = new Vector3(GameMap.PositionToMap(link.From.Position), 0);
				Vector3 to = new Vector3(GameMap.PositionToMap(link.To.Position), 0);

				float dx = (to.X - from.X);
				float dy = (to.Y - from.Y);

				// The link sprite sits at the midpoint and is rotated to the direction between the
				// systems. Example: from (0,0) to (30,40) gives position (15,20) and angle
				// atan2(40,30).
				var pos = (to + from) / 2;
				pos.Z = 0.05f;
				linkGO.Transform.Pos = pos;
				linkGO.Transform.Angle = MathF.Atan2(dy, dx);

				// Scale the sprite to the two systems position
				var link_renderer = linkGO.GetComponent<LinkRenderer>();
				// The length is the distance minus SYSTEM_SIZE, so the sprite stops short of the
				// system graphics; for the example above that is 50 minus SYSTEM_SIZE, with a
				// height of 5.
				link_renderer.Rect = Rect.Align(Alignment.Center, 0, 0, MathF.Sqrt(MathF.Pow(dx, 2) + MathF.Pow(dy, 2)) - Constants.SYSTEM_SIZE, 5);
				link_renderer.AssignLink(link);
				// Add the object to the scene
				currentScene.AddObject(linkGO);
			}

			// Setup the game
			GameData.Instance.GameSpeed = GameSpeed.Pause;

			// Frames the whole map, expanded by one MAP_SCALE, and the new game starts paused
			// behind the main menu with Resume disabled.
			Camera.LookAt(new Polygon(new Rect(GameData.Instance.MapLimits).Expand(Constants.MAP_SCALE)), 0);
			MainGameMenu.Activate();
			ResumeButton.Status = Widget.WidgetStatus.Disabled;
			EndGameIndicator.ColorTint = Colors.Transparent;
			GameMenu.Active = false;
			SystemOverlay.Active = false;
			_systemForm = null;

			_turnsSinceLastUpdate = 0;

			_gameOver = false;

			Scene.SwitchTo(currentScene);
			Camera.Fade(2, Colors.Black, Colors.Transparent);
		}


		protected override void Keyboard_KeyDown(object sender, KeyboardKeyEventArgs e)
		{
			base.Keyboard_KeyDown(sender, e);

			if (e.Key == Key.Space)
			{
				// Space switches between Pause and Normal. Any other speed counts as not paused,
				// so Space pauses it.
				GameInfoPanel.SpeedChange(GameData.Instance.GameSpeed == GameSpeed.Pause ? GameSpeed.Normal : GameSpeed.Pause);
			}
			if (e.Key == Key.Escape && !_gameOver)
			{
				GameMenu.Active = !GameMenu.Active;
				if (GameMenu.Active)
				{
					// The current speed is saved before pausing, so closing the menu restores it.
					_currentSpeed = GameData.Instance.GameSpeed;
					GameInfoPanel.SpeedChange(GameSpeed.Pause);
				}
				else
				{
					GameInfoPanel.SpeedChange(_currentSpeed);
				}
			}
		}

		protected override void Mouse_ButtonDown(object sender, MouseButtonEventArgs e)
		{
			base.Mouse_ButtonDown(sender, e);
			if (!GameMenu.Active)
			{
				if (e.Button == MouseButton.Left)
				{
					// If there's nothing underneath the mouse cursor, grab the map.
					if (FocusedElement == null)
					{
						// A press on empty space starts map panning, which Mouse_Move turns into
						// camera velocity.
						_mapGrabbed = true;
					}
					// If the widget is a system owned by the player, 
					else if (FocusedElement is StarSystemWidget)
					{
						// With no source yet, the press can only pick an owned system and starts a
						// drag. With a source already chosen, the press on any system picks the
						// target for a one-off send.
						if (_selection.Source == null)
						{
							StarSystem system = (FocusedElement as StarSystemWidget).SystemRef;
							if (system.Owner == GameData.Instance.HumanPlayer)
							{
								_selection.Source = FocusedElement as StarSystemWidget;
								_selection.Target = null;
								_sourceDragging = true;
							}
						}
						else
						{
							_selection.Target = FocusedElement as StarSystemWidget;
						}
					}
				}
				else if (e.Button == MouseButton.Right)
				{
					// The form is found lazily, and ResetGame clears it so it is looked up again
					// in the rebuilt scene.
					if (_systemForm == null)
					{
						_systemForm = GameObj.ParentScene.FindComponent<StarSystemForm>();
					}

					if (HoveredElement is StarSystemWidget)
					{
						_systemForm.WidgetRef = HoveredElement as StarSystemWidget;
						_systemForm.GameObj.Active = true;
					}
					else
					{
						_systemForm.WidgetRef = null;
						_systemForm.GameObj.Active = false;
						// Right-clicking away from a system closes the form and drops the current
						// selection.
						_selection.Clear();
					}
				}
			}
		}

		protected override void Mouse_ButtonUp(object sender, MouseButtonEventArgs e)
		{
			base.Mouse_ButtonUp(sender, e);
			if (!GameMenu.Active)
			{
				if (e.Button == MouseButton.Left)
				{
					// Drag'n'dropping
					if (_selection.Target != null)
					{
						if (_selection.SameSystems)
						{
							// Releasing on the source itself removes that source's persistent
							// link.
							RemovePersistentLink(_selection.Source);
						}
						else
						{
							// Target must be reachable from the source in the map graph; otherwise
							// nothing is sent and the selection is still cleared.
							bool reachable = GameData.Instance.GameMap.GetNodesReachableFrom(_selection.Source.SystemRef).Contains(_selection.Target.SystemRef);
							if (reachable)
							{
								if (_sourceDragging)
								{
									CreatePersistentLink(_selection.Source, _selection.Target);
								} else if (!_selection.SameSystems)
								{
									SendShips(_selection.Source, _selection.Target);
								}
							}
						}
						_selection.Clear();
					}
					_mapGrabbed = false;
					_sourceDragging = false;
				}

			}
		}

		protected override void Mouse_Move(object sender, MouseMoveEventArgs e)
		{
			base.Mouse_Move(sender, e);
			// The cursor sprite follows the mouse even while the menu is open.
			SetCursorPosition(e.Position.X, e.Position.Y);
			if (!GameMenu.Active)
			{
				if (_mapGrabbed)
				{
					// The scale at Z 0 is negated, which also flips the drag direction, and the
					// result is doubled so the map follows the mouse with some momentum.
					float scaleAtZ = -Camera.GetScaleAtZ(0);
					_cameraSpeed.Xy += e.Delta / scaleAtZ * 2;
				}
				else if (_sourceDragging)
				{
					// While dragging, the target tracks whatever system is hovered and becomes
					// null over empty space.
					_selection.Target = HoveredElement as StarSystemWidget;
				}
			}
		}

		protected override void Mouse_WheelChanged(object sender, MouseWheelEventArgs e)
		{
			base.Mouse_WheelChanged(sender, e);
			if (!GameMenu.Active)
			{
				// Each wheel unit adds 200 to the zoom velocity; CheckCameraPosition keeps Z
				// between MinZ and MaxZ.
				_cameraSpeed.Z += e.WheelDelta * 200;
			}
		}

		protected override void OnInit(Component.InitContext context)
		{
			_aiActions = new List<AIAction>();
			_persistentLinks = new List<PersistentLink>();
			_selection = new SystemSelection();
		}

		/// <summary>
		/// Spawns an explosion tinted in the owner's color that fades to transparent and scales
		/// over one second, then destroys itself. A null fleet is ignored.
		/// </summary>
		private void AddExplosion(FleetComponent fleet)
		{
			if (fleet != null)
			{
				GameObject explosion = ExplosionPrefab.Res.Instantiate();
				explosion.BreakPrefabLink();
				explosion.Transform.Pos = fleet.GameObj.Transform.Pos;
				explosion.GetComponent<AnimSpriteRenderer>().ColorTint = fleet.FleetRef.Owner.PlayerColor;
				var exCmd = explosion.GetComponent<Commander>();
				exCmd.BeginParallel();
				exCmd.ColorizeSprite(Colors.TransparentWhite).Timed(1);
				exCmd.Scale(1).Timed(1);
				exCmd.EndParallel();
				exCmd.Destroy();
				GameObj.ParentScene.AddObject(explosion);
			}
		}

		/// <summary>
		/// The map updates first. AI decisions, their execution and persistent-link sends then run
		/// under the action-list lock, and the list is cleared so each action runs only once.
		/// </summary>
		private void AdvanceTurns(int inTurnsElapsed)
		{
			GameData.Instance.GameMap.Update(inTurnsElapsed);

			lock (_aiActions)
			{
				UpdateAI(inTurnsElapsed);
				ExecuteAIActions();
				ManagePersistentLinks();
				_aiActions.Clear();
			}
		}

		/// <summary>
		/// Clamps X and Y to between 0 and MapLimits, and Z to between MinZ and MaxZ. Velocity is
		/// zeroed on the clamped axis so the camera does not keep pushing against the edge.
		/// </summary>
		private void CheckCameraPosition()
		{
			var mapSize = GameData.Instance.MapLimits;
			if (GameObj.Transform.Pos.X < 0)
			{
				GameObj.Transform.MoveBy(new Vector2(-GameObj.Transform.Pos.X, 0));
				_cameraSpeed.X = 0;
			}
			else if (GameObj.Transform.Pos.X > mapSize.X)
			{
				GameObj.Transform.MoveBy(new Vector2(mapSize.X - GameObj.Transform.Pos.X, 0));
				_cameraSpeed.X = 0;
			}

			if (GameObj.Transform.Pos.Y < 0)
			{
				GameObj.Transform.MoveBy(new Vector2(0, -GameObj.Transform.Pos.Y));
				_cameraSpeed.Y = 0;
			}
			else if (GameObj.Transform.Pos.Y > mapSize.Y)
			{
				GameObj.Transform.MoveBy(new Vector2(0, mapSize.Y - GameObj.Transform.Pos.Y));
				_cameraSpeed.Y = 0;
			}

			if (GameObj.Transform.Pos.Z > MaxZ)
			{
				GameObj.Transform.MoveBy(new Vector3(0, 0, MaxZ - GameObj.Transform.Pos.Z));
				_cameraSpeed.Z = 0;
			}
			else if (GameObj.Transform.Pos.Z < MinZ)
			{
				GameObj.Transform.MoveBy(new Vector3(0, 0, MinZ - GameObj.Transform.Pos.Z));
				_cameraSpeed.Z = 0;
			}
		}

		/// <summary>
		/// Keeps at most one link per source: any existing link from inFrom is replaced, and
		/// LinkedTo is updated for the widget's display.
		/// </summary>
		private void CreatePersistentLink(StarSystemWidget inFrom, StarSystemWidget inTo)
		{
			lock (_persistentLinks)
			{
				inFrom.LinkedTo = null;
				PersistentLink pl = _persistentLinks.FirstOrDefault (p => p.From == inFrom);
				if (pl != null)
				{
					_persistentLinks.Remove(pl);
				}

				inFrom.LinkedTo = inTo.SystemRef;
				_persistentLinks.Add(new PersistentLink { From = inFrom, To = inTo });
			}
		}

		/// <summary>
		/// Writes selection, speed and camera state to the on-screen visual log. It reads _camera
		/// directly rather than through the Camera property.
		/// </summary>
		private void Debug()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("GameObjects: {0}", GameObj.ParentScene.AllObjects.Count()).AppendLine();
			sb.AppendFormat("-----").AppendLine();
			sb.AppendFormat("Source: {0}", _selection.Source).AppendLine();
			sb.AppendFormat("Target: {0}", _selection.Target).AppendLine();
			sb.AppendFormat("-----").AppendLine();
			sb.AppendFormat("Speed: {0}", GameData.Instance.GameSpeed).AppendLine();
			sb.AppendFormat("Camera: {0}", _camera.GameObj.Transform.Pos).AppendLine();
			sb.AppendFormat("MapGrabbed: {0}", _mapGrabbed).AppendLine();
			sb.AppendFormat("CameraSpeed: {0}", _cameraSpeed).AppendLine();
			VisualLog.Default.DrawText(0, 0, sb.ToString());
		}

		private void ExecuteAIActions()
		{
			foreach (var action in _aiActions)
			{
				// Dispatches on the concrete action type; types other than these three are
				// ignored.
				if (action is AI.SendShips)
				{
					AI.SendShips act = action as AI.SendShips;
					SendShips(act.Source, act.Destination);
				}
				else if (action is SendShipsIfNotAlreadyEnRoute)
				{
					SendShipsIfNotAlreadyEnRoute act = action as SendShipsIfNotAlreadyEnRoute;
					// A matching fleet must share the source widget, target widget and owner; if
					// one is found, no new fleet is sent.
					bool alreadyEnRoute = GameObj.ParentScene.FindComponents<FleetComponent>().Where(
						fc => fc.Source == GetSystemWidget(act.Source) &&
					fc.Target == GetSystemWidget(act.Destination) &&
					fc.FleetRef.Owner == act.Source.Owner)
						.FirstOrDefault() != null;
					if (!alreadyEnRoute)
					{
						SendShips(act.Source, act.Destination);
					}
				}
				else if (action is Colonize)
				{
					Colonize act = action as Colonize;
					ColonizePlanet(act.System, act.Planet);
				}
			}
		}

		/// <summary>
		/// Opens the menu with Resume enabled and fades the Victory or Defeat text in over 2
		/// seconds.
		/// </summary>
		private void GameOver(bool inWon)
		{
			GameMenu.Active = true;
			ResumeButton.Status = Widget.WidgetStatus.Normal;
			EndGameIndicator.Text.SourceText = inWon ? "Victory" : "Defeat";
			EndGameIndicator.GameObj.GetComponent<Commander>().ColorizeText(inWon ? Colors.White : Colors.Red).Timed(2);
			_gameOver = true;
		}

		/// <summary>
		/// Linear scan of the scene; returns null when no fleet wraps the container.
		/// </summary>
		private FleetComponent GetFleetComponent(ShipsContainer inContainer)
		{
			return GameObj.ParentScene.FindComponents<FleetComponent>().
				Where(c => c.FleetRef == inContainer).
				FirstOrDefault();
		}

		private StarSystemWidget GetSystemWidget(StarSystem inSystem)
		{
			return GameObj.ParentScene.FindComponents<StarSystemWidget>().
				Where(c => c.SystemRef == inSystem).
				FirstOrDefault();
		}

		/// <summary>
		/// Matches by reference on SystemRef, so a container that is not a system's gives null.
		/// </summary>
		private StarSystemWidget GetSystemWidget(ShipsContainer inContainer)
		{
			return GameObj.ParentScene.FindComponents<StarSystemWidget>().
				Where(c => c.SystemRef == inContainer).
				FirstOrDefault();
		}

		private bool IsValidTarget(StarSystem source, StarSystem target)
		{
			return GameData.Instance.GameMap.GetNodesReachableFrom(source).Contains(target);
		}

		/// <summary>
		/// The threshold of more than 4 ships is checked each time turns advance, not each frame.
		/// </summary>
		private void ManagePersistentLinks()
		{
			lock (_persistentLinks)
			{
				foreach (var pl in _persistentLinks)
				{
					if (pl.From.SystemRef.Ships > 4)
					{
						SendShips(pl.From, pl.To);
					}
				}
			}
		}

		/// <summary>
		/// Moves by velocity times frame seconds (LastDelta divided by 1000) and removes twice that
		/// step as braking. Example: 1000 at 16 ms moves 16 and leaves 968; below a length of 10
		/// the velocity snaps to zero.
		/// </summary>
		private void MoveCamera()
		{
			if (_cameraSpeed.LengthSquared > 0)
			{
				var speedForTimeStep = _cameraSpeed * (Time.LastDelta / 1000);
				var breakForce = speedForTimeStep * 2;
				GameObj.Transform.MoveBy(speedForTimeStep);
				_cameraSpeed -= breakForce;

				if (_cameraSpeed.LengthSquared < 100)
				{
					_cameraSpeed = Vector3.Zero;
				}
			}
		}

		/// <summary>
		/// Clears the widget's LinkedTo even when no link exists for it.
		/// </summary>
		private void RemovePersistentLink(StarSystemWidget inSystem)
		{
			lock (_persistentLinks)
			{
				inSystem.LinkedTo = null;
				PersistentLink pl = _persistentLinks.FirstOrDefault (p => p.From == inSystem);

				if (pl != null)
				{
					_persistentLinks.Remove(pl);
				}
			}
		}
		/// <summary>
		/// Instantiates a fleet and hands the mission to FleetComponent.SetMission; the numbers of
		/// ships and their travel are handled there.
		/// </summary>
		private void SendShips(StarSystemWidget inFrom, StarSystemWidget inTo)
		{
			// Create the fleet
			GameObject go = FleetPrefab.Res.Instantiate();
			go.BreakPrefabLink();
			FleetComponent fc = go.GetComponent<FleetComponent>();
			fc.SetMission(inFrom, inTo, 1f);
			GameObj.ParentScene.AddObject(go);
		}

		/// <summary>
		/// Variant used by AI actions, which refer to map systems, so the scene widgets are looked
		/// up first.
		/// </summary>
		private void SendShips(StarSystem inFrom, StarSystem inTo)
		{
			StarSystemWidget fromWidget = GetSystemWidget(inFrom);
			StarSystemWidget toWidget = GetSystemWidget(inTo);
			SendShips(fromWidget, toWidget);
		}

		private void SetCursorCursor(int inAtlasFrame)
		{
			Cursor.GetComponent<AnimSpriteRenderer>().AnimFirstFrame = inAtlasFrame;
		}

		private Vector3 _cursorPosition = Vector3.Zero;
		/// <summary>
		/// Reuses one vector field, with the raw mouse position and Z 0, for the cursor object.
		/// </summary>
		private void SetCursorPosition(float x, float y)
		{
			if (Cursor != null)
			{
				_cursorPosition.X = x;
				_cursorPosition.Y = y;
				_cursorPosition.Z = 0;
				Cursor.Transform.Pos = _cursorPosition;
			}
		}

		private void SolveCollisions()
		{
			// Distinct keeps a manager that was queued twice from being solved twice. The result
			// flags are tested separately, so both fleets may explode in one collision.
			foreach (ICollisionManager collision in GameData.Instance.Collisions.Distinct())
			{
				CollisionResult result = collision.Solve();

				if ((result & CollisionResult.AttackingFleetDestroyed) != 0)
				{
					AddExplosion(GetFleetComponent(collision.A));
				}

				if ((result & CollisionResult.DefendingFleetDestroyed) != 0)
				{
					AddExplosion(GetFleetComponent(collision.B));
				}

				if ((result & CollisionResult.StarSystemCaptured) != 0)
				{
					// A captured system loses any standing link it had, so it does not keep
					// sending ships for its new owner.
					RemovePersistentLink(GetSystemWidget(collision.B));
				}
			}

			// The queue is emptied so each collision is handled once.
			GameData.Instance.Collisions.Clear();
		}

		private void UpdateAI(int inTurnsElapsed)
		{
			// Each AI player advances by the same number of turns, and all their actions are
			// collected before any are executed.
			foreach (Player aiPlayer in GameData.Instance.AIPlayers)
			{
				aiPlayer.UpdateAI(inTurnsElapsed);
				_aiActions.AddRange(aiPlayer.AI.GetActions());
			}
		}

		private void UpdateChildren()
		{
			UpdateSystemOverlay(HoveredElement as StarSystemWidget);

			// Keeps the game menu centered on the target resolution at Z 3.
			GameMenu.Transform.Pos = new Vector3(DualityApp.TargetResolution / 2, 3);

			if (_mapGrabbed)
			{
				SetCursorCursor(CursorAtlas.Res.CursorMoveFrame);
			}
			else if (_selection.Source != null && HoveredElement is StarSystemWidget)
			{
				// Normal unless one of the cases below applies.
				SetCursorCursor(CursorAtlas.Res.CursorFrame);
				if (HoveredElement == _selection.Source && (_persistentLinks.FirstOrDefault( pl => pl.From == _selection.Source) != null))
				{
					// Remove link if hovering source
					SetCursorCursor(CursorAtlas.Res.CursorUnlinkFrame);
				}

				if (HoveredElement != _selection.Source && IsValidTarget(_selection.Source.SystemRef, (HoveredElement as StarSystemWidget).SystemRef))
				{
					// Persistent
					SetCursorCursor(_sourceDragging ? CursorAtlas.Res.CursorLinkFrame : CursorAtlas.Res.CursorSendFrame);
				}
			}
			else
			{
				SetCursorCursor(CursorAtlas.Res.CursorFrame);
			}
		}

		/// <summary>
		/// The overlay highlight follows the hovered system and is hidden when no system is
		/// hovered.
		/// </summary>
		private void UpdateSystemOverlay(Widget inWidget)
		{
			if (inWidget != null)
			{
				SystemOverlay.Active = true;
				SystemOverlay.Transform.Pos = inWidget.GameObj.Transform.Pos;
			}
			else
			{
				SystemOverlay.Active = false;
			}
		}
	}
}
