/*
 * Drives a main-menu screen in which four main buttons sit in a bottom strip, and pressing one
 * slides the others away and slides in a sub-panel for starting a game, changing options or
 * confirming quit. OnInit finds every menu widget by scene path, points each button's click
 * argument at this controller and places widgets on a small grid via GetGridPosition. Input then
 * turns each press into moves, status changes, waits and signals handed to each widget's
 * Commander, looked up through the cached GetAnimator. OnUpdate keeps the whole menu anchored
 * MenuHeight above the bottom of the target resolution.
 */
using Duality;
using Duality.Components;
using Duality.Components.Renderers;
using Duality.Resources;
using OpenTK;
using SnowyPeak.Duality.Plugin.Frozen.Core.Commands;
using SnowyPeak.Duality.Plugin.Frozen.Core.Components;
using SnowyPeak.Duality.Plugin.Frozen.UI;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrokenGalaxy.Controllers {
	/// <summary>
	/// Controller for the Main Menu, including the current menu state.
	/// </summary>
	[Serializable]
	[RequiredComponent(typeof(Transform))]
	public class MainMenuController : Component, ICmpUpdatable, ICmpInitializable {
		#region Private Static Fields
		/// <summary>
		/// X coordinate used for any negative column in GetGridPosition, so the quit and back
		/// buttons share one fixed slot instead of a computed grid column.
		/// </summary>
		[NonSerialized]
		private static readonly float LAST_SLOT_X = 550f;

		/// <summary>
		/// Offset added to every computed grid position; for example column 0, row 0 yields (20,
		/// 0).
		/// </summary>
		[NonSerialized]
		private static readonly Vector2 GRID_ORIGIN = new Vector2(20, 0f);
		/// <summary>
		/// Width and height of one grid cell; for example column 2, row 1 yields (20 + 2*150, 0 +
		/// 1*50) = (320, 50).
		/// </summary>
		[NonSerialized]
		private static readonly Vector2 GRID_SIZE = new Vector2(150f, 50f);
		#endregion

		#region Private Fields
		/// <summary>
		/// Holds the scene objects found in OnInit; every field stays null until the component has
		/// been activated, so Input relies on activation having happened first.
		/// </summary>
		[NonSerialized]
		private MenuItems MItems;

		/// <summary>
		/// Zero doubles as "not yet positioned", which makes OnUpdate place the menu on the first
		/// frame.
		/// </summary>
		[NonSerialized]
		private float _menuY = 0;

		/// <summary>
		/// Per-widget cache of Commander lookups, filled lazily by GetAnimator.
		/// </summary>
		[NonSerialized]
		private Dictionary<GameObject, Commander> _animators;

		/// <summary>
		/// The only instance field without NonSerialized, so a height set on the component is kept;
		/// the constructor default of 200 applies otherwise.
		/// </summary>
		private float _menuHeight;
		#endregion

		#region Public Properties
		public float MenuHeight { get { return this._menuHeight; } set { this._menuHeight = value; } }
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MainMenuController"/> class.
		/// </summary>
		public MainMenuController() {
			// Created here, and not in OnInit, because GetAnimator is already called during
			// OnInit.
			this._animators = new Dictionary<GameObject, Commander>();

			this.MItems = new MenuItems();

			this.MenuHeight = 200f;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Processes the main menu input.
		/// </summary>
		/// <param name="inWidget">The main menu button pressed.</param>
		public void Input(GameObject inWidget) {
			// New game: the main buttons are disabled and all but NewGame slide to the hidden row
			// -1, then the new-game widgets wait on LoadGame before sliding into row 1.
			if (inWidget == MItems.MM_NEWGAME) {
				GetAnimator(MItems.MM_NEWGAME).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				GetAnimator(MItems.MM_LOADGAME).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_LOADGAME).MoveToRelative(GetGridPosition(1, -1))).Timed(0.5f);
				GetAnimator(MItems.MM_OPTIONS).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_OPTIONS).MoveToRelative(GetGridPosition(2, -1))).Timed(0.5f);
				GetAnimator(MItems.MM_QUIT).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_QUIT).MoveToRelative(GetGridPosition(-1, -1))).Timed(0.5f);

				// Waiting on LoadGame makes the panel appear only after LoadGame's half-second
				// slide out.
				GetAnimator(MItems.NG_MAPSIZE).WaitFor(MItems.MM_LOADGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.NG_MAPSIZE).MoveToRelative(GetGridPosition(0, 1))).Timed(0.5f);
				// Enables the map-size option group as a Commander step, so it runs after the
				// slide-in rather than immediately.
				GetAnimator(MItems.NG_MAPSIZE).Add(new WidgetGroupEnabler(true));

				GetAnimator(MItems.NG_START).WaitFor(MItems.MM_LOADGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.NG_START).MoveToRelative(GetGridPosition(2, 1))).Timed(0.5f);
				GetAnimator(MItems.NG_START).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.NG_BACK).WaitFor(MItems.MM_LOADGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.NG_BACK).MoveToRelative(GetGridPosition(-1, 1))).Timed(0.5f);
				GetAnimator(MItems.NG_BACK).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

			} else if (inWidget == MItems.MM_LOADGAME) {
				// do nothing, this button is currently inactive
			} else if (inWidget == MItems.MM_OPTIONS) {
				// Loads the stored volumes (0 to 1) into the scroll bars as whole percentages; the
				// cast truncates, so 0.755 shows as 75.
				MItems.OP_AUDIO_MUSIC.GetComponent<SkinnedScrollBar>().Value = (int)(DualityApp.UserData.SfxMusicVol * 100);
				MItems.OP_AUDIO_SOUNDFX.GetComponent<SkinnedScrollBar>().Value = (int)(DualityApp.UserData.SfxEffectVol * 100);

				GetAnimator(MItems.MM_NEWGAME).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_NEWGAME).MoveToRelative(GetGridPosition(0, -1))).Timed(0.5f);
				GetAnimator(MItems.MM_LOADGAME).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_LOADGAME).MoveToRelative(GetGridPosition(1, -1))).Timed(0.5f);
				GetAnimator(MItems.MM_QUIT).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_QUIT).MoveToRelative(GetGridPosition(-1, -1))).Timed(0.5f);

				// Options moves from column 2 to column 0, but only after NewGame's slide out, so
				// the two never pass through each other.
				GetAnimator(MItems.MM_OPTIONS).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				GetAnimator(MItems.MM_OPTIONS).WaitFor(MItems.MM_NEWGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_OPTIONS).MoveToRelative(GetGridPosition(0, 0))).Timed(0.5f);

				GetAnimator(MItems.OP_AUDIO).WaitFor(MItems.MM_NEWGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.OP_AUDIO).MoveToRelative(GetGridPosition(0, 1))).Timed(0.5f);
				GetAnimator(MItems.OP_AUDIO).Add(new WidgetGroupEnabler(true));
			
				GetAnimator(MItems.OP_BACK).WaitFor(MItems.MM_NEWGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.OP_BACK).MoveToRelative(GetGridPosition(-1, 1))).Timed(0.5f);
				GetAnimator(MItems.OP_BACK).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

			} else if (inWidget == MItems.MM_QUIT) {
				GetAnimator(MItems.MM_NEWGAME).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_NEWGAME).MoveToRelative(GetGridPosition(0, -1))).Timed(0.5f);
				GetAnimator(MItems.MM_LOADGAME).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_LOADGAME).MoveToRelative(GetGridPosition(1, -1))).Timed(0.5f);
				GetAnimator(MItems.MM_OPTIONS).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_OPTIONS).MoveToRelative(GetGridPosition(2, -1))).Timed(0.5f);

				GetAnimator(MItems.MM_QUIT).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				GetAnimator(MItems.MM_QUIT).WaitFor(MItems.MM_NEWGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.MM_QUIT).MoveToRelative(GetGridPosition(0, 0))).Timed(0.5f);

				// Yes and No follow Quit's pattern, waiting on NewGame and then rising into row 1
				// under the Quit button in column 0.
				GetAnimator(MItems.QT_YES).WaitFor(MItems.MM_NEWGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.QT_YES).MoveToRelative(GetGridPosition(0, 1))).Timed(0.5f);
				GetAnimator(MItems.QT_YES).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.QT_NO).WaitFor(MItems.MM_NEWGAME);
				((TimedCommand<Transform>)GetAnimator(MItems.QT_NO).MoveToRelative(GetGridPosition(1, 1))).Timed(0.5f);
				GetAnimator(MItems.QT_NO).ChangeWidgetStatus(Widget.WidgetStatus.Normal);
			} else if (inWidget == MItems.NG_START) {
				// evaluate input from skinned buttons
				string value = MItems.NG_MAPSIZE.Children
					.FirstOrDefault(c => {
						// Skips children without a SkinnedCheckButton, such as labels, so only
						// check buttons can supply the chosen size.
						var input = c.GetComponent<SkinnedCheckButton>();
						return input != null && input.IsChecked;
					}).Name;

				// update the current game state
				switch ((MapSize)Enum.Parse(typeof(MapSize), value)) {
					// The checked child's object name must exactly match a MapSize member, since
					// Enum.Parse is case-sensitive here and otherwise throws.
					case MapSize.Small:
						GameData.Instance.MapParameters = MapParameters.SMALL;
						break;
					case MapSize.Medium:
						GameData.Instance.MapParameters = MapParameters.MEDIUM;
						break;
					case MapSize.Large:
						GameData.Instance.MapParameters = MapParameters.LARGE;
						break;
					// Custom leaves MapParameters null, which the check below uses to stay on the
					// menu.
					case MapSize.Custom:
						GameData.Instance.MapParameters = null;
						break;
				}

				// The loading scene is entered only for the three preset sizes.
				if (GameData.Instance.MapParameters != null) {
					Scene.SwitchTo(GameRes.Data.Scenes.Loading_Scene, false);
				}

			} else if (inWidget == MItems.NG_BACK) {
				// The option group is disabled before its slide out so it can't be used while
				// moving.
				GetAnimator(MItems.NG_MAPSIZE).Add(new WidgetGroupEnabler(false));
				((TimedCommand<Transform>)GetAnimator(MItems.NG_MAPSIZE).MoveToRelative(GetGridPosition(0, -1))).Timed(0.5f);
				GetAnimator(MItems.NG_START).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.NG_START).MoveToRelative(GetGridPosition(2, -1))).Timed(0.5f);
				GetAnimator(MItems.NG_BACK).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.NG_BACK).MoveToRelative(GetGridPosition(-1, -1))).Timed(0.5f);

				((TimedCommand<Transform>)GetAnimator(MItems.MM_NEWGAME).MoveToRelative(GetGridPosition(0, 0))).Timed(0.5f);
				// NewGame, already in slot (0, 0), raises NEWGAME_DONE; the other three buttons
				// wait for this name before returning to row 0.
				GetAnimator(MItems.MM_NEWGAME).Signal("NEWGAME_DONE");
				GetAnimator(MItems.MM_NEWGAME).WaitFor(MItems.MM_OPTIONS);
				GetAnimator(MItems.MM_NEWGAME).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				// The second WaitFor argument names the signal to wait for; the same string must
				// match the Signal call above, or the button never returns.
				GetAnimator(MItems.MM_LOADGAME).WaitFor(MItems.MM_NEWGAME, "NEWGAME_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_LOADGAME).MoveToRelative(GetGridPosition(1, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_LOADGAME).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_OPTIONS).WaitFor(MItems.MM_NEWGAME, "NEWGAME_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_OPTIONS).MoveToRelative(GetGridPosition(2, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_OPTIONS).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_QUIT).WaitFor(MItems.MM_NEWGAME, "NEWGAME_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_QUIT).MoveToRelative(GetGridPosition(-1, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_QUIT).ChangeWidgetStatus(Widget.WidgetStatus.Normal);
			} else if (inWidget == MItems.OP_AUDIO_MUSIC) {
				// The bar's whole-number value is shown as-is and stored as a fraction, so 75
				// becomes a music volume of 0.75.
				var value = inWidget.GetComponent<SkinnedScrollBar>().Value;
				MItems.OP_AUDIO_MUSIC_VALUE.GetComponent<TextRenderer>().Text.SourceText = string.Format("{0}", value);
				// Writes straight into user data on every value change, with no separate confirm
				// step.
				DualityApp.UserData.SfxMusicVol = value / 100f;
			} else if (inWidget == MItems.OP_AUDIO_SOUNDFX) {
				var value = inWidget.GetComponent<SkinnedScrollBar>().Value;
				MItems.OP_AUDIO_SOUNDFX_VALUE.GetComponent<TextRenderer>().Text.SourceText = string.Format("{0}", value);
				DualityApp.UserData.SfxEffectVol = value / 100f;
			} else if (inWidget == MItems.OP_BACK) {
				// Mirrors the new-game back path, except that Options is the button that returns
				// to column 2 and raises OPTIONS_DONE.
				GetAnimator(MItems.OP_AUDIO).Add(new WidgetGroupEnabler(false));
				((TimedCommand<Transform>)GetAnimator(MItems.OP_AUDIO).MoveToRelative(GetGridPosition(0, -1))).Timed(0.5f);
				GetAnimator(MItems.OP_BACK).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.OP_BACK).MoveToRelative(GetGridPosition(-1, -1))).Timed(0.5f);

				// Reset the MainMenu
				((TimedCommand<Transform>)GetAnimator(MItems.MM_OPTIONS).MoveToRelative(GetGridPosition(2, 0))).Timed(0.5f);
				// NewGame, LoadGame and Quit wait for this signal name, so they come back only
				// after Options has slid home.
				GetAnimator(MItems.MM_OPTIONS).Signal("OPTIONS_DONE");
				GetAnimator(MItems.MM_OPTIONS).WaitFor(MItems.MM_NEWGAME);
				GetAnimator(MItems.MM_OPTIONS).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_NEWGAME).WaitFor(MItems.MM_OPTIONS, "OPTIONS_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_NEWGAME).MoveToRelative(GetGridPosition(0, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_NEWGAME).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_LOADGAME).WaitFor(MItems.MM_OPTIONS, "OPTIONS_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_LOADGAME).MoveToRelative(GetGridPosition(1, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_LOADGAME).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_QUIT).WaitFor(MItems.MM_OPTIONS, "OPTIONS_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_QUIT).MoveToRelative(GetGridPosition(-1, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_QUIT).ChangeWidgetStatus(Widget.WidgetStatus.Normal);
			} else if (inWidget == MItems.QT_YES) {
				// Exits the application directly; nothing else in this controller runs afterwards.
				DualityApp.Terminate();
			} else if (inWidget == MItems.QT_NO) {
				// Yes and No go back to row -1 while Quit returns to column -1 and raises
				// QUIT_DONE for the other buttons.
				GetAnimator(MItems.QT_YES).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.QT_YES).MoveToRelative(GetGridPosition(0, -1))).Timed(0.5f);
				GetAnimator(MItems.QT_NO).ChangeWidgetStatus(Widget.WidgetStatus.Disabled);
				((TimedCommand<Transform>)GetAnimator(MItems.QT_NO).MoveToRelative(GetGridPosition(1, -1))).Timed(0.5f);

				// Reset the MainMenu
				((TimedCommand<Transform>)GetAnimator(MItems.MM_QUIT).MoveToRelative(GetGridPosition(-1, 0))).Timed(0.5f);
				// The other three main buttons wait for QUIT_DONE before moving back into row 0.
				GetAnimator(MItems.MM_QUIT).Signal("QUIT_DONE");
				GetAnimator(MItems.MM_QUIT).WaitFor(MItems.MM_NEWGAME);
				GetAnimator(MItems.MM_QUIT).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_NEWGAME).WaitFor(MItems.MM_QUIT, "QUIT_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_NEWGAME).MoveToRelative(GetGridPosition(0, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_NEWGAME).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_LOADGAME).WaitFor(MItems.MM_QUIT, "QUIT_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_LOADGAME).MoveToRelative(GetGridPosition(1, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_LOADGAME).ChangeWidgetStatus(Widget.WidgetStatus.Normal);

				GetAnimator(MItems.MM_OPTIONS).WaitFor(MItems.MM_QUIT, "QUIT_DONE");
				((TimedCommand<Transform>)GetAnimator(MItems.MM_OPTIONS).MoveToRelative(GetGridPosition(2, 0))).Timed(0.5f);
				GetAnimator(MItems.MM_OPTIONS).ChangeWidgetStatus(Widget.WidgetStatus.Normal);
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Returns the Commander on the given object, storing the first lookup per object so later
		/// calls skip GetComponent; whatever the first lookup returns is the value kept.
		/// </summary>
		private Commander GetAnimator(GameObject inGameObject) {
			if (!_animators.ContainsKey(inGameObject)) {
				_animators.Add(inGameObject, inGameObject.GetComponent<Commander>());
			}
			return _animators[inGameObject];
		}
		#endregion
		
		#region ICmpUpdatable Members
		void ICmpUpdatable.OnUpdate() {
			// Recomputes on a window resize or while the sentinel is still zero; with a 720-pixel
			// target height and the default 200, the menu sits at Y 520.
			if (GameData.Instance.WindowResized || _menuY == 0) {
				_menuY = DualityApp.TargetResolution.Y - MenuHeight;
				GameObj.Transform.Pos = new Vector3(0, _menuY, 1);
			}
		}
		#endregion

		#region ICmpInitializable Members
		void ICmpInitializable.OnInit(InitContext context) {
			// Setup runs only on activation; other init contexts leave MItems untouched.
			if (context == InitContext.Activate) {

				// Main Menu Buttons
				MItems.MM_LOADGAME = Scene.Current.FindGameObject("UI/MainMenu/LoadGame", true);
				MItems.MM_NEWGAME = Scene.Current.FindGameObject("UI/MainMenu/NewGame", true);
				MItems.MM_OPTIONS = Scene.Current.FindGameObject("UI/MainMenu/Options", true);
				MItems.MM_QUIT = Scene.Current.FindGameObject("UI/MainMenu/Quit", true);

				// NewGame Buttons
				MItems.NG_BACK = Scene.Current.FindGameObject("UI/NewGameMenu/Back", true);
				MItems.NG_MAPSIZE = Scene.Current.FindGameObject("UI/NewGameMenu/MapSize", true);
				MItems.NG_START = Scene.Current.FindGameObject("UI/NewGameMenu/Start", true);

				// Options Buttons
				MItems.OP_AUDIO = Scene.Current.FindGameObject("UI/OptionsMenu/Audio", true);
				MItems.OP_AUDIO_MUSIC = Scene.Current.FindGameObject("UI/OptionsMenu/Audio/Music", true);
				MItems.OP_AUDIO_MUSIC_VALUE = Scene.Current.FindGameObject("UI/OptionsMenu/Audio/MusicValue", true);
				MItems.OP_AUDIO_SOUNDFX = Scene.Current.FindGameObject("UI/OptionsMenu/Audio/SoundFx", true);
				MItems.OP_AUDIO_SOUNDFX_VALUE = Scene.Current.FindGameObject("UI/OptionsMenu/Audio/SoundFxValue", true);
				MItems.OP_BACK = Scene.Current.FindGameObject("UI/OptionsMenu/Back", true);
				
				// Quit Buttons
				MItems.QT_YES = Scene.Current.FindGameObject("UI/QuitMenu/Yes", true);
				MItems.QT_NO = Scene.Current.FindGameObject("UI/QuitMenu/No", true);

				// initialize the main menu buttons
				MItems.MM_NEWGAME.GetComponent<SkinnedButton>().LeftClickArgument = this;
				// Main buttons take row 0 from left to right as NewGame, LoadGame and Options,
				// with Quit in the fixed last slot.
				MItems.MM_NEWGAME.GetComponent<Commander>().MoveToRelative(GetGridPosition(0, 0));
				MItems.MM_LOADGAME.GetComponent<SkinnedButton>().LeftClickArgument = this;
				MItems.MM_LOADGAME.GetComponent<Commander>().MoveToRelative(GetGridPosition(1, 0));
				MItems.MM_OPTIONS.GetComponent<SkinnedButton>().LeftClickArgument = this;
				MItems.MM_OPTIONS.GetComponent<Commander>().MoveToRelative(GetGridPosition(2, 0));
				MItems.MM_QUIT.GetComponent<SkinnedButton>().LeftClickArgument = this;
				MItems.MM_QUIT.GetComponent<Commander>().MoveToRelative(GetGridPosition(-1, 0));

				// initialize the new game buttons
				MItems.NG_MAPSIZE.GetComponent<Commander>().MoveToRelative(GetGridPosition(0, -1));
				// The map-size group starts disabled, matching its hidden row -1 position until
				// New Game is pressed.
				GetAnimator(MItems.NG_MAPSIZE).Add(new WidgetGroupEnabler(false));
				// Hidden buttons start disabled, and Input re-enables them only after their slide
				// in.
				MItems.NG_START.GetComponent<SkinnedButton>().Status = Widget.WidgetStatus.Disabled;
				MItems.NG_START.GetComponent<SkinnedButton>().LeftClickArgument = this;
				MItems.NG_START.GetComponent<Commander>().MoveToRelative(GetGridPosition(2, -1));
				MItems.NG_BACK.GetComponent<SkinnedButton>().Status = Widget.WidgetStatus.Disabled;
				MItems.NG_BACK.GetComponent<SkinnedButton>().LeftClickArgument = this;
				MItems.NG_BACK.GetComponent<Commander>().MoveToRelative(GetGridPosition(-1, -1));

				// intialize the option buttons
				MItems.OP_AUDIO.GetComponent<Commander>().MoveToRelative(GetGridPosition(0, -1));
				GetAnimator(MItems.OP_AUDIO).Add(new WidgetGroupEnabler(false));
				// Scroll bars pass this controller on value changes, so moving the bar reaches
				// Input with the bar's own object.
				MItems.OP_AUDIO_MUSIC.GetComponent<SkinnedScrollBar>().ValueChangedArgument = this;
				MItems.OP_AUDIO_SOUNDFX.GetComponent<SkinnedScrollBar>().ValueChangedArgument = this;
				MItems.OP_BACK.GetComponent<Commander>().MoveToRelative(GetGridPosition(-1, -1));
				MItems.OP_BACK.GetComponent<SkinnedButton>().Status = Widget.WidgetStatus.Disabled;
				MItems.OP_BACK.GetComponent<SkinnedButton>().LeftClickArgument = this;

				// initialize the quit buttons
				MItems.QT_YES.GetComponent<Commander>().MoveToRelative(GetGridPosition(0, -1));
				// Confirmation buttons start hidden under columns 0 and 1 and disabled until Quit
				// is pressed.
				MItems.QT_YES.GetComponent<SkinnedButton>().Status = Widget.WidgetStatus.Disabled;
				MItems.QT_YES.GetComponent<SkinnedButton>().LeftClickArgument = this;
				MItems.QT_NO.GetComponent<Commander>().MoveToRelative(GetGridPosition(1, -1));
				MItems.QT_NO.GetComponent<SkinnedButton>().Status = Widget.WidgetStatus.Disabled;
				MItems.QT_NO.GetComponent<SkinnedButton>().LeftClickArgument = this;

			}
		}

		/// <summary>
		/// Nothing is released on shutdown; the animator cache and MItems stay as they are.
		/// </summary>
		void ICmpInitializable.OnShutdown(ShutdownContext context) {
		}
		#endregion
		
		/// <summary>
		/// Maps a column and row to a local position; any negative row is pinned to Y = MenuHeight
		/// and any negative column to X = 550, so (-1, -1) gives (550, 200) at the default height.
		/// </summary>
		private Vector2 GetGridPosition(int inColumn, int inRow) {
			Vector2 position = new Vector2(
				GRID_ORIGIN.X + (inColumn * GRID_SIZE.X),
				GRID_ORIGIN.Y + inRow * GRID_SIZE.Y);
			
			// Negative rows ignore the grid step, so row -1 and row -5 give the same position.
			if (inRow < 0) {
				position.Y = MenuHeight;
			}
			// Applied after the grid sum and replacing it, so the column's computed X is
			// discarded.
			if (inColumn < 0) {
				position.X = LAST_SLOT_X;
			}
			return position;
		}

		#region Auxillary Classes
		/// <summary>
		/// Plain holder for the menu's scene objects, grouped by screen: main menu, new game,
		/// options and quit.
		/// </summary>
		private class MenuItems {
			#region Main Menu Buttons
			internal GameObject MM_LOADGAME;
			internal GameObject MM_NEWGAME;
			internal GameObject MM_OPTIONS;
			internal GameObject MM_QUIT;
			#endregion

			#region New Game Buttons
			internal GameObject NG_BACK;
			internal GameObject NG_MAPSIZE;
			internal GameObject NG_START;
			#endregion

			#region Option Buttons
			internal GameObject OP_BACK;

			internal GameObject OP_AUDIO;
			internal GameObject OP_AUDIO_MUSIC;
			internal GameObject OP_AUDIO_MUSIC_VALUE;
			internal GameObject OP_AUDIO_SOUNDFX;
			internal GameObject OP_AUDIO_SOUNDFX_VALUE;
			#endregion

			#region Quit Buttons
			internal GameObject QT_NO;
			internal GameObject QT_YES;
			#endregion
		}
		#endregion
	}
}
