/*
 * Draws screen-overlay labels for star systems and fleets, tinted with the owning player's color.
 * On the first Draw it builds one shared FormattedText with the configured font and two inline
 * icons cut from the icons texture. Every frame it then walks the scene's StarSystemWidgets and
 * FleetComponents, rewrites that shared text for each one and draws it at the entity's projected
 * screen point. IsVisible limits drawing to the screen-overlay pass of group 1.
 */
using BrokenGalaxy.Entities;
using Duality;
using Duality.Drawing;
using Duality.IO;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core;

using Icon = Duality.Drawing.FormattedText.Icon;

namespace BrokenGalaxy.Components
{
	public class MapOverlayRenderer : Component, ICmpRenderer
	{
		[DontSerialize]
		private static readonly float Z_FLEET         = 15;
		[DontSerialize]
		private static readonly float Z_STARSYSTEM    = 20;
		[DontSerialize]
		private FormattedText _text                   = null;
		[DontSerialize]
		private BatchInfo _icons                      = null;

		public ContentRef<Font> Font { get; set; }

		public ContentRef<Material> IconsMaterial { get; set; }

		public ContentRef<SpritesAtlas> TextureAtlas { get; set; }
			
		float ICmpRenderer.BoundRadius
		{
			get 
			{ 
				return 0.0f; 
			}
		}

		void ICmpRenderer.Draw(IDrawDevice device)
		{
			// Setup runs only on the first Draw, because _text stays non-null afterwards.
			// IconsMaterial, its texture's base pixmap and TextureAtlas must already be available
			// at that point.
			if (_text == null) 
			{
				// perform a "lookup" in the texture's pixmap to retrieve the atlas of our frame 
				// content files should NOT be modified here, though!
				Pixmap pm = IconsMaterial.Res.MainTexture.Res.BasePixmap.Res;
				Rect shipIconRect = new Rect();
				pm.LookupAtlas( TextureAtlas.Res.ShipIconFrame, out shipIconRect );
				Rect mineIconRect = new Rect();
				pm.LookupAtlas( TextureAtlas.Res.MineIconFrame, out mineIconRect );
				// now we have a rect that is normalized to our texture, allowing it to be used as uv coords.
				Vector2 size = new Vector2( pm.Width, pm.Height );
				// Dividing by the pixmap size turns pixel rects into UVs. For example, a 16x16
				// frame at (32,0) in a 256x128 pixmap gives (0.125, 0, 0.0625, 0.125).
				Rect shipIconUV = shipIconRect.Divide(size);
				Rect mineIconUV = mineIconRect.Divide(size);

				// create formatted text
				_text = new FormattedText();
				_text.Fonts = new ContentRef<Font>[] { Font };
				_icons = new BatchInfo( IconsMaterial.Res );
				// Array order matters: /i[0] in the label text refers to the ship icon and /i[1]
				// to the mine icon.
				_text.Icons = new Duality.Drawing.FormattedText.Icon[]
				{
					new Duality.Drawing.FormattedText.Icon( shipIconUV, shipIconRect.Size, TextureAtlas.Res.IconOffset ),
					new Duality.Drawing.FormattedText.Icon( mineIconUV, mineIconRect.Size, TextureAtlas.Res.IconOffset ),
				};
			}
			
			// create canvas
			Canvas canvas = new Canvas(device);
			// This is the target-resolution rect, used to skip system labels whose anchor falls
			// outside the screen.
			Rect screenRect = Rect.Align(Alignment.TopLeft, 0.0f, 0.0f, DualityApp.TargetResolution.X, DualityApp.TargetResolution.Y);
			foreach(StarSystemWidget w in Scene.Current.FindComponents<StarSystemWidget>())
			{
				if(w.SystemRef != null)
				{
					Vector3 pos = w.GameObj.Transform.Pos;
					// The anchor is moved half the widget height along Y from the widget's center,
					// to its edge.
					pos.Y += w.Rect.H/2f;
					Vector3 screenPos = device.GetScreenCoord(pos);
					if( screenRect.Contains( screenPos.Xy ) )
					{
						// One FormattedText serves every label, so its source is replaced before
						// each DrawText. Here it shows the system name, a line break, then the
						// ship and mine counts, each followed by its icon.
						_text.SourceText = $"{w.SystemRef.Name}/n{w.SystemRef.Ships}/i[0] {w.SystemRef.Mines}/i[1]";
						_text.MaxWidth = 300;
						_text.LineAlign = Alignment.Left;

						// set color
						canvas.State.ColorTint = w.SystemRef.Owner.PlayerColor;

						// draw at assigned position
						canvas.DrawText(_text, screenPos.X, screenPos.Y, Z_STARSYSTEM, _icons, Alignment.Top, false);
					}
				}
			}
			// Fleet labels skip the on-screen check and pass no icon batch, since they only hold
			// the ship count. They keep whatever MaxWidth and LineAlign the shared text last had.
			foreach(FleetComponent f in Scene.Current.FindComponents<FleetComponent>())
			{
				if(f.FleetRef != null)
				{
					Vector3 pos = f.GameObj.Transform.Pos;
					pos.Y += f.GameObj.GetComponent<Duality.Components.Renderers.SpriteRenderer>().Rect.H/2f;
					Vector3 screenPos = device.GetScreenCoord(pos);
					_text.SourceText = f.FleetRef.Ships.ToString();

					// set color
					canvas.State.ColorTint = f.FleetRef.Owner.PlayerColor;

					// draw at assigned position
					canvas.DrawText(_text, screenPos.X, screenPos.Y, Z_FLEET, null, Alignment.Top, false);
				}
			}
		}

		bool ICmpRenderer.IsVisible(IDrawDevice device)
		{
			bool res = true;

			// only draw in screen overlay rendering of the visible group
			if ((device.VisibilityMask & VisibilityFlag.ScreenOverlay) != VisibilityFlag.ScreenOverlay)
				res = false;

			// Group1 must also be present in the mask. ANDing with AllGroups first leaves the
			// Group1 bit unchanged.
			if ((device.VisibilityMask & VisibilityFlag.AllGroups & VisibilityFlag.Group1) == 0)
				res = false;

			return res;
		}
	}
}
