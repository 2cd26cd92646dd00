/*
 * Turns mouse, wheel and keyboard input into camera motion, fleet dispatches and standing links
 * between star systems, and drives the game clock every frame. The input handlers fill a shared
 * SystemSelection and two drag flags. The left-button release reads them to create or remove a
 * persistent link or to send a fleet, then clears them. OnUpdate moves and clamps the camera,
 * resolves queued collisions, disposes empty fleets and checks for victory or defeat. It also
 * gathers elapsed time into whole turns that advance the map, the AI players and the persistent
 * links. OnInit must run before any handler or update, because it creates the lists, the selection
 * and the Children helper that the rest of the code dereferences.
 */
using BrokenGalaxy.AI;
using BrokenGalaxy.Data;
using BrokenGalaxy.Data.Framework;
using BrokenGalaxy.Entities;
using Duality;
using Duality.Components;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Input;
using Duality.Resources;
using GameRes.Data.Prefabs;
using OpenTK;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.Core.Commands;
using SnowyPeak.Duality.Plugin.Frozen.Core.Components;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace BrokenGalaxy.Components
{
    [Serializable]
    public class GameController : WidgetController, ICmpUpdatable
    {
        [NonSerialized]
        private static Vector2 STARFIELD_SOURCE = new Vector2(0.25f, 0.25f);
        /// <summary>
        /// Set when the left button goes down over empty space; while set, pointer motion feeds the
        /// camera speed and the cursor shows the move frame.
        /// </summary>
        [NonSerialized]
        private bool _mapGrabbed;
        /// <summary>
        /// Set when a human-owned system is picked as source; while set, hovering updates the
        /// target, and a valid release creates a persistent link instead of sending ships.
        /// </summary>
        [NonSerialized]
        private bool _sourceDragging;
        [NonSerialized]
        private SystemSelection _selection;
        [NonSerialized]
        private StarSystemForm _systemForm;
        [NonSerialized]
        private Children _children;
        /// <summary>
        /// Camera velocity, with XY for panning and Z for zoom. Dragging and the wheel add to it,
        /// MoveCamera integrates and damps it, and CheckCameraPosition zeroes any axis it clamps.
        /// </summary>
        [NonSerialized]
        private Vector3 _cameraSpeed;
        /// <summary>
        /// Fractional accumulator of elapsed seconds; its whole part is spent as turns and only the
        /// remainder is kept.
        /// </summary>
        [NonSerialized]
        private float _turnsSinceLastUpdate;
        /// <summary>
        /// Latches so the endgame overlay is shown only once; ResetGame clears it.
        /// </summary>
        [NonSerialized]
        private bool _gameOver;
        /// <summary>
        /// Buffer filled by UpdateAI and drained by ExecuteAIActions inside a single AdvanceTurns,
        /// under a lock on this list.
        /// </summary>
        [NonSerialized]
        private List<AIAction> _aiActions;
        /// <summary>
        /// Holds at most one link per From widget, because CreatePersistentLink removes an existing
        /// one before adding.
        /// </summary>
        [NonSerialized]
        private List<PersistentLink> _persistentLinks;

        /// <summary>
        /// Serialized zoom bounds enforced by CheckCameraPosition: a Z above _maxZ is pulled down,
        /// and a Z below _minZ is pushed up.
        /// </summary>
        private float _minZ;
        private float _maxZ;

        #region Properties

        public float MinZ
        {
            get { return _minZ; }
            set { _minZ = value; }
        }

        public float MaxZ
        {
            get { return _maxZ; }
            set { _maxZ = value; }
        }

        #endregion

        #region Hooks

        /// <summary>
        /// A left press on empty space grabs the map. A left press on a system either starts a
        /// selection from a human-owned source or sets the target of an existing one. A right press
        /// opens the system form for the hovered system, or hides it and drops the selection.
        /// </summary>
        protected override void Mouse_ButtonDown(object sender, OpenTK.Input.MouseButtonEventArgs e)
        {
            base.Mouse_ButtonDown(sender, e);

            if (e.Button == OpenTK.Input.MouseButton.Left) // Handle source setting.
            {
                if (FocusedElement == null) // Handle dragging.
                {
                    _mapGrabbed = true;
                }
                else if (FocusedElement is StarSystemWidget)
                {
                    StarSystemWidget temp = FocusedElement as StarSystemWidget;

                    // With no source yet, a press on a system the human player does not own does
                    // nothing.
                    if (_selection.Source == null)
                    {
                        if (temp.SystemRef.Owner == GameData.Instance.HumanPlayer)
                        {
                            _selection.Source = temp;
                            _selection.Target = null;
                            _sourceDragging = true;
                        }
                    }
                    else
                    {
                        // Once a source exists, any system is taken as target, including the
                        // source itself; the release decides what that means.
                        _selection.Target = FocusedElement as StarSystemWidget;
                    }
                }
            }
            else if (e.Button == OpenTK.Input.MouseButton.Right) // Handle system panel setting.
            {
                // Looked up lazily on first use, and looked up again after ResetGame nulls it.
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
                    _selection.Clear();
                }
            }
        }

        protected override void Mouse_ButtonUp(object sender, OpenTK.Input.MouseButtonEventArgs e)
        {
            base.Mouse_ButtonUp(sender, e);

            if (e.Button == OpenTK.Input.MouseButton.Left)
            {
                if (_selection.Target != null)
                {
                    // Releasing on the source itself unlinks it. Example: pressing on owned system
                    // A makes A the source and starts dragging, hovering back over A sets A as
                    // target, and releasing finds Source == Target and removes A's link.
                    if (_selection.SameSystems())
                    {
                        RemovePersistentLink(_selection.Source);
                    }
                    else
                    {
                        // The target must be among the nodes the map reports as reachable from the
                        // source; otherwise the release does nothing except clear the selection.
                        bool isValid = GameData.Instance.GameMap.GetNodesReachableFrom(_selection.Source.SystemRef).Contains(_selection.Target.SystemRef);

                        if (isValid)
                        {
                            // A drag release makes a standing link. A click on the source and then
                            // a click on the target sends one fleet.
                            if (_sourceDragging)
                            {
                                CreatePersistentLink(_selection.Source, _selection.Target);
                            }
                            else if (!_selection.SameSystems())
                            {
                                SendShips(_selection.Source, _selection.Target);
                            }
                        }
                    }

                    // The selection is cleared only when a target exists. Example: pressing and
                    // releasing on A without moving leaves Target null, so Source stays A. A later
                    // press on B sets Target B, and that release, with dragging now false, sends
                    // ships.
                    _selection.Clear();
                }

                // Both drag flags are always dropped on a left release, whatever happened above.
                _mapGrabbed = false;
                _sourceDragging = false;
            }
        }

        /// <summary>
        /// The cursor sprite follows the pointer. While the map is grabbed, the pixel delta is
        /// divided by the camera scale at Z = 0 and doubled before it is added to the XY speed; the
        /// negated scale reverses the direction of the motion.
        /// </summary>
        protected override void Mouse_Move(object sender, OpenTK.Input.MouseMoveEventArgs e)
        {
            base.Mouse_Move(sender, e);

            _children.SetCursorPosition(e.Position.X, e.Position.Y);

            if (_mapGrabbed)
            {
                float scale = -GameObj.Camera.GetScaleAtZ(0);
                _cameraSpeed.Xy += new Vector2(e.XDelta, e.YDelta) / scale * 2;
            }
            else if (_sourceDragging)
            {
                // While dragging, the target follows the hovered widget and becomes null over
                // anything that is not a system.
                _selection.Target = HoveredElement as StarSystemWidget;
            }
        }

        /// <summary>
        /// Same reachability test as the release path; UpdateChildren uses it to choose the link or
        /// send cursor.
        /// </summary>
        bool IsValidTarget(StarSystem source, StarSystem target)
        {
            return GameData.Instance.GameMap.GetNodesReachableFrom(source).Contains(target);
        }

        protected override void Mouse_WheelChanged(object sender, OpenTK.Input.MouseWheelEventArgs e)
        {
            base.Mouse_WheelChanged(sender, e);

            // Each wheel step adds 200 to the zoom speed, which MoveCamera then damps like the pan
            // speed.
            _cameraSpeed.Z += e.Delta * 200;
        }

        protected override void Keyboard_KeyDown(object sender, OpenTK.Input.KeyboardKeyEventArgs e)
        {
            base.Keyboard_KeyDown(sender, e);

            if (e.Key == OpenTK.Input.Key.Space)
            {
                // Space sets Pause from any other speed, and sets x1 from Pause.
                GameData.Instance.GameSpeed = GameData.Instance.GameSpeed != GameSpeed.Pause ? GameSpeed.Pause : GameSpeed.x1;
            }
        }

        /// <summary>
        /// Runs in a fixed order: camera, collisions, fleet cleanup, endgame check, turn advance,
        /// then cursor and debug text, which still run while paused.
        /// </summary>
        void ICmpUpdatable.OnUpdate()
        {
            MoveCamera();
            CheckCameraPosition();

            SolveCollisions();

            // Fleets with zero or fewer ships are disposed at the end of the frame rather than
            // during the scene query.
            foreach (FleetComponent item in GameObj
                .ParentScene
                .FindComponents<FleetComponent>()
                .Where(f => f.FleetRef.Ships <= 0))
            {
                item.GameObj.DisposeLater();
            }

            // Check endgame.
            int aiSystems = GameObj.ParentScene.FindComponents<StarSystemWidget>().Where(ssw => ssw.SystemRef.Owner != GameData.Instance.HumanPlayer && ssw.SystemRef.Owner != Player.UNASSIGNED).Count();
            // AI counts leave out unassigned systems. Defeat is tested first, so if both sides hit
            // zero in the same frame the human loses.
            int aiFleets = GameObj.ParentScene.FindComponents<FleetComponent>().Where(f => f.FleetRef.Owner != GameData.Instance.HumanPlayer).Count();

            int humanSystems = GameObj.ParentScene.FindComponents<StarSystemWidget>().Where(ssw => ssw.SystemRef.Owner == GameData.Instance.HumanPlayer).Count();
            int humanFleets = GameObj.ParentScene.FindComponents<FleetComponent>().Where(f => f.FleetRef.Owner == GameData.Instance.HumanPlayer).Count();

            if (humanSystems == 0 && humanFleets == 0)
            {
                if (!_gameOver) _children.GameOver(false);
                _gameOver = true;
            }
            else if (aiSystems == 0 && aiFleets == 0)
            {
                if (!_gameOver) _children.GameOver(true);
                _gameOver = true;
            }

            if (_gameOver)
            {
                // The pause is reapplied every frame once the game is over, so pressing Space
                // cannot resume play.
                GameData.Instance.GameSpeed = GameSpeed.Pause;
            }

            if (GameData.Instance.GameSpeed != GameSpeed.Pause)
            {
                _turnsSinceLastUpdate += GameData.Instance.LastDeltaSec;
                // Example: frames of 0.4 s accumulate 0.4, 0.8, then 1.2, which advances one turn
                // and leaves 0.2. Nothing accumulates while paused.
                int turnsElapsed = (int)_turnsSinceLastUpdate;

                if (turnsElapsed > 0)
                {
                    AdvanceTurns(turnsElapsed);

                    _turnsSinceLastUpdate -= turnsElapsed;
                }
            }

            UpdateChildren();
            Debug();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the system overlay on the hovered widget and chooses the cursor frame. Move takes
        /// priority when the map is grabbed. With a source and a hovered system, the frame starts
        /// as normal, becomes unlink over a linked source, and becomes link or send over another
        /// reachable system; the last call wins.
        /// </summary>
        private void UpdateChildren()
        {
            _children.UpdateSystemOverlay(HoveredElement as StarSystemWidget);

            if (_mapGrabbed)
            {
                _children.SetCursorCursor(SpritesAtlas.FRAME_CURSOR_MOVE);
            }
            else if (_selection.Source != null && HoveredElement is StarSystemWidget)
            {
                // Normal unless one of the cases below applies.
                _children.SetCursorCursor(SpritesAtlas.FRAME_CURSOR_NORMAL);

                if (HoveredElement == _selection.Source && _persistentLinks.FirstOrDefault(pl => pl.From == _selection.Source) != null)
                {
                    _children.SetCursorCursor(SpritesAtlas.FRAME_CURSOR_UNLINK);
                }

                if(HoveredElement != _selection.Source && IsValidTarget(_selection.Source.SystemRef, (HoveredElement as StarSystemWidget).SystemRef))
                {
                    _children.SetCursorCursor(_sourceDragging ? SpritesAtlas.FRAME_CURSOR_LINK : SpritesAtlas.FRAME_CURSOR_SEND);
                }
            }
            else
            {
                _children.SetCursorCursor(SpritesAtlas.FRAME_CURSOR_NORMAL);
            }
        }

        /// <summary>
        /// The map advances first, then the AI and the links act on its new state. All of this runs
        /// once per call, whatever the number of turns.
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
        /// Resets only the form lookup, the turn accumulator and the game-over latch.
        /// </summary>
        internal void ResetGame()
        {
            _systemForm = null;
            _turnsSinceLastUpdate = 0;
            _gameOver = false;
        }

        /// <summary>
        /// Each AI player is updated first, and its queued actions are appended to the shared
        /// buffer.
        /// </summary>
        private void UpdateAI(int inTurnsElapsed)
        {
            foreach (Player p in GameData.Instance.AIPlayers)
            {
                p.UpdateAI(inTurnsElapsed);
                _aiActions.AddRange(p.AI.GetActions());
            }
        }

        /// <summary>
        /// Dispatches each action on its runtime type. The en-route variant first searches the
        /// scene for a fleet with the same source widget, target widget and owner, and sends
        /// nothing if it finds one.
        /// </summary>
        private void ExecuteAIActions()
        {
            foreach (AIAction action in _aiActions)
            {
                if (action is SendShips)
                {
                    SendShips sendShips = action as SendShips;
                    SendShips(sendShips.Source, sendShips.Destination);
                }
                else if (action is SendShipsIfNotAlreadyEnRoute)
                {
                    SendShipsIfNotAlreadyEnRoute act = action as SendShipsIfNotAlreadyEnRoute;
                    bool sent = Resources.Scene.Current.FindComponents<FleetComponent>().Where(fc => fc.Source == GetSystemWidget(act.Source) && fc.Target == GetSystemWidget(act.Destination) && fc.FleetRef.Owner == act.Source.Owner).FirstOrDefault() != null; 

                    if (!sent)
                    {
                        SendShips(act.Source, act.Destination);
                    }
                }
                else if (action is Colonize)
                {
                    Colonize colonize = action as Colonize;
                    ColonizePlanet(colonize.System, colonize.Planet);
                }
            }
        }

        /// <summary>
        /// Runs once per turn advance. It drops links whose source the human no longer owns, then
        /// sends a fleet along each remaining link whose source holds more than 4 ships.
        /// </summary>
        private void ManagePersistentLinks()
        {
            lock (_persistentLinks)
            {
                // A link whose source the player has lost is removed, so the new owner does not
                // inherit it.
                foreach (PersistentLink lost in _persistentLinks.Where(pl => pl.From.SystemRef.Owner != GameData.Instance.HumanPlayer).ToList())
                {
                    RemovePersistentLink(lost.From);
                }

                foreach (PersistentLink item in _persistentLinks)
                {
                    if (item.From.SystemRef.Ships > 4)
                    {
                        SendShips(item.From, item.To);
                    }
                }
            }
        }

        /// <summary>
        /// Integrates the speed over the frame's LastDelta divided by 1000 and subtracts twice the
        /// displacement as damping. Example: X speed 1000 with a delta of 16 moves 16 and leaves
        /// 968. The speed snaps to zero once its length drops below 10 (squared 100).
        /// </summary>
        private void MoveCamera()
        {
            if (_cameraSpeed.LengthSquared != 0)
            {
                Vector3 displacement = _cameraSpeed * Time.LastDelta / 1000; //1 = 1px / sec
                Vector3 decay = displacement * 2;

                GameObj.Transform.MoveBy(displacement);
                _cameraSpeed -= decay;

                if (_cameraSpeed.LengthSquared < 100)
                {
                    _cameraSpeed = Vector3.Zero;
                }
            }
        }

        /// <summary>
        /// Clamps X and Y to the range from 0 to MapLimits, and Z to the zoom bounds, zeroing the
        /// speed on any clamped axis so the camera does not keep pushing against the edge.
        /// </summary>
        private void CheckCameraPosition()
        {
            Vector2 limits = GameData.Instance.MapLimits;

            if (GameObj.Transform.Pos.X < 0)
            {
                GameObj.Transform.MoveBy(new Vector2(-GameObj.Transform.Pos.X, 0));
                _cameraSpeed.X = 0;
            }
            else if (GameObj.Transform.Pos.X > limits.X)
            {
                GameObj.Transform.MoveBy(new Vector2(limits.X - GameObj.Transform.Pos.X, 0));
                _cameraSpeed.X = 0;
            }

            if (GameObj.Transform.Pos.Y < 0)
            {
                GameObj.Transform.MoveBy(new Vector2(0, -GameObj.Transform.Pos.Y));
                _cameraSpeed.Y = 0;
            }
            else if (GameObj.Transform.Pos.Y > limits.Y)
            {
                GameObj.Transform.MoveBy(new Vector2(0, limits.Y - GameObj.Transform.Pos.Y));
                _cameraSpeed.Y = 0;
            }

            if (GameObj.Transform.Pos.Z > _maxZ)
            {
                GameObj.Transform.MoveBy(new Vector3(0, 0, _maxZ - GameObj.Transform.Pos.Z));
                _cameraSpeed.Z = 0;
            }
            else if (GameObj.Transform.Pos.Z < _minZ)
            {
                GameObj.Transform.MoveBy(new Vector3(0, 0, _minZ - GameObj.Transform.Pos.Z));
                _cameraSpeed.Z = 0;
            }
        }

        /// <summary>
        /// Redraws a text block at the origin each frame through VisualLog: the object count, the
        /// current selection and the game speed.
        /// </summary>
        private void Debug()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("GameObjects: {0}", GameObj.ParentScene.AllObjects.Count()).AppendLine();
            builder.AppendFormat("-----").AppendLine();

            builder.AppendFormat("Source: {0}", _selection.Source).AppendLine();
            builder.AppendFormat("Target: {0}", _selection.Target).AppendLine();
            builder.AppendFormat("-----").AppendLine();

            builder.AppendFormat("Speed: {0}", GameData.Instance.GameSpeed);

            VisualLog.Default.DrawText(0f, 0f, builder.ToString());
        }

        /// <summary>
        /// Replaces any existing link from inFrom and marks the widget with the target's system,
        /// keeping one link per source.
        /// </summary>
        private void CreatePersistentLink(StarSystemWidget inFrom, StarSystemWidget inTo)
        {
            lock (_persistentLinks)
            {
                inFrom.LinkedTo = null;

                PersistentLink toDelete = _persistentLinks.FirstOrDefault(pl => pl.From == inFrom);

                if (toDelete != null)
                {
                    _persistentLinks.Remove(toDelete);
                }

                inFrom.LinkedTo = inTo.SystemRef;

                _persistentLinks.Add(new PersistentLink()
                {
                    From = inFrom,
                    To = inTo,
                });
            }
        }

        /// <summary>
        /// Clears the widget's LinkedTo even when it has no stored link.
        /// </summary>
        private void RemovePersistentLink(StarSystemWidget inSystem)
        {
            lock (_persistentLinks)
            {
                inSystem.LinkedTo = null;

                PersistentLink toDelete = _persistentLinks.FirstOrDefault(pl => pl.From == inSystem);

                if (toDelete != null)
                {
                    _persistentLinks.Remove(toDelete);
                }
            }
        }

        /// <summary>
        /// Instantiates the fleet prefab, detaches it from the prefab, gives it its mission, then
        /// adds it to the current scene.
        /// </summary>
        private void SendShips(StarSystemWidget inFrom, StarSystemWidget inTo)
        {
            GameObject go = GameRes.Data.Prefabs.Fleet_Prefab.Res.Instantiate();

            go.BreakPrefabLink();
            go.GetComponent<FleetComponent>().SetMission(inFrom, inTo, 1f);
            Resources.Scene.Current.AddObject(go);
        }

        /// <summary>
        /// Overload used by AI actions and links, which refer to entities; each entity is mapped to
        /// its widget by a scene search.
        /// </summary>
        private void SendShips(BrokenGalaxy.Entities.StarSystem inFrom, BrokenGalaxy.Entities.StarSystem inTo)
        {
            StarSystemWidget from = GetSystemWidget(inFrom);
            StarSystemWidget to = GetSystemWidget(inTo);
            SendShips(from, to);
        }

        private StarSystemWidget GetSystemWidget(BrokenGalaxy.Entities.StarSystem inSystem)
        {
            return Resources.Scene.Current.FindComponents<StarSystemWidget>().FirstOrDefault(c => c.SystemRef == inSystem);
        }

        private StarSystemWidget GetSystemWidget(ShipsContainer inContainer)
        {
            return Resources.Scene.Current.FindComponents<StarSystemWidget>().FirstOrDefault(c => c.SystemRef == inContainer);
        }

        private FleetComponent GetFleetComponent(ShipsContainer inContainer)
        {
            return Resources.Scene.Current.FindComponents<FleetComponent>().FirstOrDefault(c => c.FleetRef == inContainer);
        }

        /// <summary>
        /// Distinct makes a manager registered several times solve only once; clearing the list
        /// means each registration lasts for a single frame.
        /// </summary>
        private void SolveCollisions()
        {
            foreach (ICollisionManager c in GameData.Instance.Collisions.Distinct())
            {
                c.Solve();
            }

            GameData.Instance.Collisions.Clear();
        }

        /// <summary>
        /// The planet is colonized only when the system reports that it could remove
        /// GameData.SHIPS_TO_COLONIZE ships.
        /// </summary>
        internal void ColonizePlanet(StarSystem inSystem, Planet inPlanet)
        {
            if (inSystem.CouldRemoveShips(GameData.SHIPS_TO_COLONIZE))
            {
                inPlanet.Colonize();
            }
        }

        #endregion

        #region Embedded classes

        private class PersistentLink
        {
            public StarSystemWidget From { get; set; }
            public StarSystemWidget To { get; set; }
        }

        /// <summary>
        /// Tracks the player's current source and target; SameSystems is also true when both are
        /// null.
        /// </summary>
        private class SystemSelection
        {
            public StarSystemWidget Source { get; set; }
            public StarSystemWidget Target { get; set; }

            public void Clear()
            {
                Source = Target = null;
            }

            public bool SameSystems()
            {
                return Source == Target;
            }
        }

        /// <summary>
        /// Wraps the child objects found by name in OnInit and keeps the cursor position between
        /// calls.
        /// </summary>
        private class Children
        {
            public GameObject Cursor { get; set; }
            public GameObject EndgameOverlay { get; set; }
            public GameObject SystemOverlay { get; set; }

            private Vector3 _cursorPosition = Vector3.Zero;

            /// <summary>
            /// The pointer coordinates are used directly as the cursor position, with Z forced to
            /// 0.
            /// </summary>
            public void SetCursorPosition(float x, float y)
            {
                if (Cursor != null)
                {
                    _cursorPosition.X = x;
                    _cursorPosition.Y = y;
                    _cursorPosition.Z = 0;

                    Cursor.Transform.Pos = _cursorPosition;
                }
            }

            /// <summary>
            /// The cursor shape is chosen by setting the first frame of its animated sprite to a
            /// sprite-atlas index.
            /// </summary>
            public void SetCursorCursor(int inCursorIndex)
            {
                Cursor.GetComponent<AnimSpriteRenderer>().AnimFirstFrame = inCursorIndex;
            }

            /// <summary>
            /// The overlay is shown at the hovered widget's position, and hidden and moved to the
            /// origin when nothing is hovered.
            /// </summary>
            public void UpdateSystemOverlay(Widget inWidget)
            {
                SystemOverlay.Active = inWidget != null;
                SystemOverlay.Transform.Pos = inWidget != null ? inWidget.GameObj.Transform.Pos : Vector3.Zero;
            }

            /// <summary>
            /// Centers the overlay at half the target resolution, sets its text, then has its
            /// Commander colorize the text white for a win or red for a loss, timed at 2.
            /// </summary>
            public void GameOver(bool inWon)
            {
                EndgameOverlay.Transform.Pos = new Vector3(DualityApp.TargetResolution / 2, 0);
                EndgameOverlay.GetComponent<TextRenderer>().Text.SourceText = inWon ? "Victory": "Defeat";
                EndgameOverlay.GetComponent<Commander>()
                    .ColorizeText(inWon ? Colors.White : Colors.Red)
                    .Timed(2f);
            }
        }

        #endregion

        #region Resharper
        public GameController()
        {
        }

        #endregion

        /// <summary>
        /// Creates the lists, the selection and the Children wrapper, finding the Cursor,
        /// EndgameOverlay and SystemOverlay child objects by name.
        /// </summary>
        protected override void OnInit(Component.InitContext context)
        {
            _aiActions = new List<AIAction>();
            _persistentLinks = new List<PersistentLink>();
            _selection = new SystemSelection();
            _children = new Children()
            {
                Cursor = GameObj.ChildByName("Cursor"),
                EndgameOverlay = GameObj.ChildByName("EndgameOverlay"),
                SystemOverlay = GameObj.ChildByName("SystemOverlay")
            };
        }
    }
}
