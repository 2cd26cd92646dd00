/*
 * Info form for a selected star system. Assigning WidgetRef fills the planet slots and the title.
 * Each update then refreshes the ship and mine texts and moves the form next to the system on
 * screen, clamped inside the target resolution.
 */
using BrokenGalaxy.Controllers;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Gameplay;
using Duality;
using Duality.Components;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Editor;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using System.Collections.Generic;

namespace BrokenGalaxy.Components
{
	[RequiredComponent(typeof(SpriteRenderer))]
	public class StarSystemForm : Component, ICmpUpdatable
	{
		[DontSerialize]
		private StarSystemWidget _widget;
		[DontSerialize]
		private ProductionWidget _productionWidget;
		[DontSerialize]
		private SpriteRenderer _renderer;
		[DontSerialize]
		private AnimSpriteRenderer _shipsCounter;
		[DontSerialize]
		private AnimSpriteRenderer _minesCounter;
		
		[DontSerialize]
		private static readonly Vector3 POSITION_DELTA = new Vector3( 64, -64, 10 );

		public List<PlanetPanel> Slots { get; set; }

		public TextRenderer SystemInfo { get; set; }

		public TextRenderer ShipsInfo { get; set; }

		public TextRenderer MinesInfo { get; set; }

		public GameController GameController { get; set; }

		public Camera Camera { get; set; }
		
		private ContentRef<Font> BigFont { get; set; }
		
		private ContentRef<Font> SmallFont { get; set; }

		[EditorHintFlags(MemberFlags.Invisible)]
		internal StarSystemWidget WidgetRef
		{
			get 
			{ 
				return _widget; 
			}
			set 
			{ 
				_widget = value;
				GameObj.Active = (_widget != null);
				if(GameObj.Active)
				{
					// Slot i shows planet i, so the system must have at least as many planets as
					// there are slots. Each colonize button gets the GameController as its
					// left-click argument.
					for(int i = 0; i < Slots.Count; ++i)
					{
						Slots[i].PlanetRef = _widget.SystemRef.Planets[i];
						Slots[i].Colonize.GameObj.GetComponent<HexagonalButton>().LeftClickArgument = GameController;
					}

					// /n breaks the line, and /f[1] switches the star class name to the second
					// font.
					SystemInfo.Text.SourceText = $"{_widget.SystemRef.Name}/n/f[1]{_widget.SystemRef.StarClass.Name}";
				}
			}
		}
		
		void ICmpUpdatable.OnUpdate()
		{
			if(_widget != null)
			{
				ShipsInfo.Text.SourceText = string.Format( "Ships/n/f[1]{0}", _widget.SystemRef.Ships );
				MinesInfo.Text.SourceText = string.Format( "Mines/n/f[1]{0}//{1}", _widget.SystemRef.Mines, 0 );

				Vector3 screenCoords = Camera.GetScreenCoord(_widget.GameObj.Transform.Pos + POSITION_DELTA);
				// The left edge is clamped to 0 and the top to 64, then the form is pulled back so
				// its sprite rect fits inside the target resolution. The right and bottom clamps
				// run last, so they win when the form is larger than the screen. For example, with
				// a 1280-wide target and a 300-wide rect, X 1100 becomes 980.
				if (screenCoords.X < 0) screenCoords.X = 0;
				if (screenCoords.Y < 64) screenCoords.Y = 64;
				Rect r = GameObj.GetComponent<SpriteRenderer>().Rect;
				if (screenCoords.X + r.W > DualityApp.TargetResolution.X) screenCoords.X = DualityApp.TargetResolution.X - r.W;
				if (screenCoords.Y + r.H > DualityApp.TargetResolution.Y) screenCoords.Y = DualityApp.TargetResolution.Y - r.H;
				GameObj.Transform.Pos = screenCoords;
			}
			else
			{
				// With no system selected, the counters are blanked and the form stays where it
				// was.
				ShipsInfo.Text.SourceText = string.Empty;
				MinesInfo.Text.SourceText = string.Empty;
			}
		}
	}
}
