/*
 * Builds the strategy game's content in code and registers each piece under a Data path: the
 * sprite texture and atlas, three scenes, a font, a material and four prefabs. Build fills the
 * static _sprites and _atlas first, because the game builders and the star system template read
 * them. It creates all three scenes empty so each builder can be handed the others: the main
 * menu's Start gets the loading scene, the loader gets the game scene, and the game menu gets
 * both. Menu groups are child objects with a MenuComponent, and a SwitchToGroup button takes its
 * target group as its argument.
 */
using System.Collections.Generic;
using System.Linq;
using BrokenGalaxy;
using BrokenGalaxy.Components;
using BrokenGalaxy.Controllers;
using BrokenGalaxy.Scripts;
using BrokenGalaxy.Scripts.GameMenu;
using BrokenGalaxy.Scripts.MainMenu;
using Duality;
using Duality.Components;
using Duality.Components.Physics;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core.Components;
using SnowyPeak.Duality.Plugin.Frozen.UI.Resources;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using static Launcher.Build;

namespace Launcher
{
	/// <summary>
	/// The space strategy game's scenes: the main menu with its four groups, the loading scene and
	/// the game scene with its persistent objects, and the prefabs the game controller places.
	/// </summary>
	public static class BrokenGalaxyScenes
	{
		private static SpritesAtlas _atlas;
		private static Texture _sprites;

		public static Scene Build()
		{
			// The blank pixmap is 512 by 64 with 32-pixel frames, so 16 columns by 2 rows give 32
			// frames. Frame i sits at (i % 16 * 32, i / 16 * 32), so frame 11 is at (352, 0), and
			// the named frames 0 to 11 all fall in the first row.
			_sprites = Register(@"Data\Sprites.Texture.res", new Texture(Register(@"Data\Sprites.Pixmap.res", BlankAtlas(512, 64, 32))));
			_atlas = Register(@"Data\Sprites.SpritesAtlas.res", new SpritesAtlas
			{
				RectFrame = 0, CircleFrame = 1, LinkIndicatorFrame = 2, ShipIconFrame = 3, MineIconFrame = 4, CreditIconFrame = 5, TechIconFrame = 6,
				CursorFrame = 7, CursorMoveFrame = 8, CursorSendFrame = 9, CursorLinkFrame = 10, CursorUnlinkFrame = 11, IconOffset = new Vector2(0, -4)
			});
			// The scenes are registered empty here so the builders below can link them to each
			// other before any is filled.
			Scene mainMenu = Register(@"Data\MainMenu.Scene.res", new Scene());
			Scene loading = Register(@"Data\Loading.Scene.res", new Scene());
			Scene game = Register(@"Data\Game.Scene.res", new Scene());

			BuildMainMenu(mainMenu, loading);
			Object("Camera", loading, 0, 0, -500).With<Camera>();
			// The loading scene holds only its camera and this loader, which keeps the game scene.
			Object("Loader", loading, 0, 0).With<MapLoader>(m => m.GameScene = game);
			BuildGame(game, loading, mainMenu);
			return mainMenu;
		}

		private static void BuildMainMenu(Scene scene, Scene loading)
		{
			Object("Camera", scene, 0, 0, -500).With<Camera>().GameObj.With<WidgetController>();
			GameObject ui = Object("UI", scene, 0, 0);
			MenuComponent main = Object("MainMenu", ui, 0, 0).With<MenuComponent>();
			// The z of 0 is passed only to reach the active flag, so every group but MainMenu
			// starts inactive.
			MenuComponent newGame = Object("NewGameMenu", ui, 0, 0, 0, false).With<MenuComponent>();
			MenuComponent options = Object("OptionsMenu", ui, 0, 0, 0, false).With<MenuComponent>();
			MenuComponent quit = Object("QuitMenu", ui, 0, 0, 0, false).With<MenuComponent>();

			// Main buttons stand 100 apart from y -150 to 150. A SwitchToGroup button names its
			// target group as the click argument, while LoadGame takes none.
			Button<HexagonalButton>("NewGame", main.GameObj, 0, -150, new SwitchToGroup(), newGame);
			Button<HexagonalButton>("LoadGame", main.GameObj, 0, -50, new LoadGame(), null);
			Button<HexagonalButton>("Options", main.GameObj, 0, 50, new SwitchToGroup(), options);
			Button<HexagonalButton>("Quit", main.GameObj, 0, 150, new SwitchToGroup(), quit);

			UpDown<WidthRenderer>(newGame.GameObj, "Width", -300, new WidthChange(), 1f, "Up", "Down");
			UpDown<HeightRenderer>(newGame.GameObj, "Height", -100, new HeightChange(), 1f, "Up", "Down");
			UpDown<AIRenderer>(newGame.GameObj, "AI", 100, new AIChange(), 1f, "Up", "Down");
			Object("StarSystem", newGame.GameObj, 300, -100).With<StarSystemRenderer>();
			Button<HexagonalButton>("Start", newGame.GameObj, 150, 150, new StartGame { LoadingScene = loading }, null);
			Button<HexagonalButton>("Back", newGame.GameObj, -150, 150, new SwitchToGroup(), main);

			// Volume moves in steps of 0.1. Resolution keeps a step of 1, so Next above passes +1
			// and Prev below passes -1.
			UpDown<VolumeRenderer>(options.GameObj, "Volume", -150, new VolumeChange(), 0.1f, "Up", "Down");
			UpDown<ResolutionRenderer>(options.GameObj, "Resolution", 150, new ResolutionChange(), 1f, "Next", "Prev");
			Button<HexagonalButton>("Back", options.GameObj, 0, 150, new SwitchToGroup(), main);

			Button<HexagonalButton>("Yes", quit.GameObj, -100, 0, new Quit(), null);
			Button<HexagonalButton>("No", quit.GameObj, 100, 0, new SwitchToGroup(), main);
		}

		/// <summary>
		/// A value shown by its renderer between a button above that steps it up and one below that
		/// steps it down; one script serves both, with the step and its negative as arguments.
		/// </summary>
		private static void UpDown<TRenderer>(GameObject group, string name, float x, Script change, float step, string up, string down) where TRenderer : Component
		{
			// The value sits 50 above the group's origin, and its buttons are children 60 above
			// and below it, so in group coordinates they stand at y -110 and 10.
			GameObject value = Object(name, group, x, -50);
			value.With<TRenderer>();
			Button<TriangularUpButton>(up, value, 0, -60, change, step, 40);
			Button<TriangularDownButton>(down, value, 0, 60, change, -step, 40);
		}

		/// <summary>
		/// The square rect is centered on the button's object, so the default size of 100 spans -50
		/// to 50 on each axis. Menu buttons keep Group1, while the in-game ones pass OVERLAY.
		/// </summary>
		private static T Button<T>(string name, GameObject parent, float x, float y, Script script, object argument, float size = 100, VisibilityFlag group = VisibilityFlag.Group1) where T : Button
		{
			return Object(name, parent, x, y).With<T>(b =>
			{
				b.Rect = Rect.Align(Alignment.Center, 0, 0, size, size);
				b.VisibilityGroup = group;
				b.LeftClickScript = script;
				b.LeftClickArgument = argument;
			});
		}

		private static void BuildGame(Scene scene, Scene loading, Scene mainMenu)
		{
			var font = Register(@"Data\Default.Font.res", new Font());
			var icons = Register(@"Data\Sprites.Material.res", new Material(DrawTechnique.Alpha, ColorRgba.White, _sprites));

			// The camera starts at z -1000, inside the range from MinZ -5000 to MaxZ -200 that the
			// controller is given.
			GameObject cameraObject = Object("#Camera", scene, 0, 0, -1000);
			GameController controller = cameraObject.With<GameController>(c =>
			{
				c.MinZ = -5000;
				c.MaxZ = -200;
				c.CursorAtlas = _atlas;
				// Each prefab is made from a template object that is never added to a scene.
				c.StarSystemPrefab = Register(@"Data\StarSystem.Prefab.res", new Prefab(StarSystemTemplate()));
				c.LinkPrefab = Register(@"Data\Link.Prefab.res", new Prefab(LinkTemplate()));
				c.FleetPrefab = Register(@"Data\Fleet.Prefab.res", new Prefab(FleetTemplate()));
				c.ExplosionPrefab = Register(@"Data\Explosion.Prefab.res", new Prefab(ExplosionTemplate()));
			});
			cameraObject.With<BackgroundRenderer>();
			cameraObject.With<MapOverlayRenderer>(m =>
			{
				m.Font = font;
				m.IconsMaterial = icons;
				m.TextureAtlas = _atlas;
			});

			controller.Cursor = Object("#Cursor", scene, 0, 0);
			controller.Cursor.With<AnimSpriteRenderer>(s => s.VisibilityGroup = OVERLAY);
			// The system overlay starts inactive, with a 160-unit square sprite centered on it.
			controller.SystemOverlay = Object("#SystemOverlay", scene, 0, 0, 0, false);
			controller.SystemOverlay.With<SpriteRenderer>(s => s.Rect = Rect.Align(Alignment.Center, 0, 0, 160, 160));

			GameObject ui = Object("#UI", scene, 0, 0);
			GameObject info = Object("GameInfo", ui, 0, 0);
			info.With<SpriteRenderer>(s =>
			{
				s.VisibilityGroup = OVERLAY;
				s.Rect = Rect.Align(Alignment.TopLeft, 0, 0, 300, 80);
			});
			controller.GameInfoPanel = info.With<GameInfoPanel>(p =>
			{
				// Radio buttons of size 60 stand 65 apart, at x 40, 105 and 170, which leaves 5
				// units between them.
				p.Pause = Button<HexagonalRadioButton>("Pause", info, 40, 40, new SpeedPauseScript(), null, 60, OVERLAY);
				p.Play = Button<HexagonalRadioButton>("Play", info, 105, 40, new SpeedPlayScript(), null, 60, OVERLAY);
				p.Fast = Button<HexagonalRadioButton>("Fast", info, 170, 40, new SpeedFastScript(), null, 60, OVERLAY);
			});
			// No TextRenderer is added here, so this line needs the object to have one once
			// TechInfoPanel is added; it puts that renderer in the overlay group.
			Object("Tech", info, 220, 30).With<TechInfoPanel>().GameObj.GetComponent<TextRenderer>().VisibilityGroup = OVERLAY;

			// The Camera is read from the camera object without being added here, so one of the
			// components added above has to bring it.
			controller.SystemForm = BuildSystemForm(ui, controller, cameraObject.GetComponent<Camera>());
			BuildGameMenu(ui, controller, loading, mainMenu);

			GameObject endGame = Object("#EndGame", scene, 640, 100);
			endGame.With<Commander>();
			controller.EndGameIndicator = endGame.With<TextRenderer>(t => t.VisibilityGroup = OVERLAY);
		}

		private static StarSystemForm BuildSystemForm(GameObject ui, GameController controller, Camera camera)
		{
			// The form starts inactive, and its 420 by 260 panel hangs from the object's position
			// at the top left.
			GameObject formObject = Object("SystemForm", ui, 0, 0, 0, false);
			formObject.With<SpriteRenderer>(s =>
			{
				s.VisibilityGroup = OVERLAY;
				s.Rect = Rect.Align(Alignment.TopLeft, 0, 0, 420, 260);
			});
			// One slot for each of a system's five planets, named by its index.
			var slots = new List<PlanetPanel>();
			for (int i = 0; i < 5; i++)
			{
				// Slots stand 80 apart at x 10, 90, 170, 250 and 330, all at y 110 inside the
				// form.
				GameObject slot = Object(i.ToString(), formObject, 10 + 80 * i, 110);
				slot.With<AnimSpriteRenderer>(s => s.VisibilityGroup = OVERLAY);
				slots.Add(slot.With<PlanetPanel>(p =>
				{
					// With runs the setup at once, so slot here is this iteration's object, and
					// each slot's button and texts become its own children.
					p.Colonize = Button<HexagonalButton>("Colonize", slot, 32, 120, new ColonizeScript(), null, 40, OVERLAY);
					p.Population = Text(slot, "Population", 0, 80);
					p.PlanetType = Text(slot, "Type", 0, 95);
				}));
			}
			return formObject.With<StarSystemForm>(f =>
			{
				f.Slots = slots;
				f.SystemInfo = Text(formObject, "SystemInfo", 10, 10);
				f.ShipsInfo = Text(formObject, "ShipsInfo", 10, 60);
				f.MinesInfo = Text(formObject, "MinesInfo", 150, 60);
				f.GameController = controller;
				f.Camera = camera;
			});
		}

		private static TextRenderer Text(GameObject parent, string name, float x, float y)
		{
			return Object(name, parent, x, y).With<TextRenderer>(t => t.VisibilityGroup = OVERLAY);
		}

		/// <summary>
		/// The in-game menu: the main group, and a Yes/No group confirming each of Restart, New map
		/// and Quit.
		/// </summary>
		private static void BuildGameMenu(GameObject ui, GameController controller, Scene loading, Scene mainMenu)
		{
			// The whole in-game menu starts inactive under one root, and the controller keeps that
			// root, the main group and the Resume button, which gets no click script here.
			controller.GameMenu = Object("GameMenu", ui, 0, 0, 3, false);
			MenuComponent main = Object("Main", controller.GameMenu, 0, 0).With<MenuComponent>();
			controller.MainGameMenu = main;
			controller.ResumeButton = Button<HexagonalButton>("Resume", main.GameObj, 0, -150, null, null, 80, OVERLAY);
			var confirms = new (string Name, Script Yes)[]
			{
				("Restart", new RestartConfirm()),
				("NewMap", new NewMapConfirm { LoadingScene = loading }),
				("Quit", new QuitConfirm { MainMenuScene = mainMenu })
			};
			// Each entry yields a confirm group named after it, such as RestartConfirm, and a
			// button in the main group at y -50 + 100 * i. That gives -50, 50 and 150, keeping
			// Resume's 100-unit spacing below -150, and each group's No returns to the main group.
			for (int i = 0; i < confirms.Length; i++)
			{
				MenuComponent confirm = Object(confirms[i].Name + "Confirm", controller.GameMenu, 0, 0, 0, false).With<MenuComponent>();
				Button<HexagonalButton>(confirms[i].Name, main.GameObj, 0, -50 + 100 * i, new SwitchToGroup(), confirm, 80, OVERLAY);
				Button<HexagonalButton>("Yes", confirm.GameObj, -80, 0, confirms[i].Yes, null, 80, OVERLAY);
				Button<HexagonalButton>("No", confirm.GameObj, 80, 0, new SwitchToGroup(), main, 80, OVERLAY);
			}
		}

		private static GameObject StarSystemTemplate()
		{
			var system = new GameObject("StarSystem");
			system.With<StarSystemWidget>(w =>
			{
				w.SpritesTexture = _sprites;
				w.TextureAtlas = _atlas;
				w.Rect = Rect.Align(Alignment.Center, 0, 0, 128, 128);
			});
			// The sensor circle's radius of 64 is half the 128-unit widget rect, so it covers the
			// circle inscribed in the drawn square.
			system.With<RigidBody>(b =>
			{
				b.BodyType = BodyType.Static;
				b.AddShape(new CircleShapeInfo(64, Vector2.Zero) { IsSensor = true });
			});
			return system;
		}

		private static GameObject LinkTemplate()
		{
			var link = new GameObject("Link");
			link.With<LinkRenderer>();
			return link;
		}

		private static GameObject FleetTemplate()
		{
			var fleet = new GameObject("Fleet");
			fleet.With<FleetComponent>();
			// The fleet carries only a sensor circle of radius 16, and no body type is set here.
			fleet.With<RigidBody>(b => b.AddShape(new CircleShapeInfo(16, Vector2.Zero) { IsSensor = true }));
			return fleet;
		}

		private static GameObject ExplosionTemplate()
		{
			var explosion = new GameObject("Explosion");
			// A scale of 0.2 shrinks the 128-unit sprite rect to about 25.6 units.
			explosion.Transform.Scale = 0.2f;
			explosion.With<AnimSpriteRenderer>(s => s.Rect = Rect.Align(Alignment.Center, 0, 0, 128, 128));
			explosion.With<Commander>();
			return explosion;
		}
	}
}
