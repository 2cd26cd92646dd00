/*
 * Shows one planet inside a system view. Assigning PlanetRef sets the sprite's texture frame and
 * size. Each update then refreshes the colonize button and the population and type texts, but only
 * while the system belongs to the human player.
 */
using System;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Gameplay;
using Duality;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Editor;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

namespace BrokenGalaxy.Components
{
	[RequiredComponent(typeof(AnimSpriteRenderer))]
	public class PlanetPanel : Component, ICmpUpdatable
	{
		private static readonly Rect RECT_SMALL  = Rect.Align(Alignment.TopLeft,0f,0f,52,52);
		private static readonly Rect RECT_MEDIUM = Rect.Align(Alignment.TopLeft,0f,0f,64,64);
		private static readonly Rect RECT_LARGE  = Rect.Align(Alignment.TopLeft,0f,0f,76,76);
		[DontSerialize]
		private AnimSpriteRenderer _image;

		[DontSerialize]
		private Planet _planet;

		public Button Colonize { get; set; }

		public TextRenderer Population { get; set; }

		public TextRenderer PlanetType { get; set; }

		[EditorHintFlags(MemberFlags.Invisible)]
		internal Planet PlanetRef
		{
			set
			{
				_planet = value;
				// A null planet deactivates the whole panel, and the rest of the setter is
				// skipped.
				GameObj.Active = _planet != null;
				if( GameObj.Active )
				{
					if(_image == null)
					{
						_image = GameObj.GetComponent<AnimSpriteRenderer>();
					}

					_image.SharedMaterial = GameData.Instance.CurrentMod.Material;
					_image.AnimFirstFrame = GameData.Instance.GetAtlasKey(_planet.TextureOrigin);
					// Sprite size follows planet size: 52, 64 or 76 pixels square, with Large and
					// Giant sharing the largest.
					switch(_planet.Class.Size)
					{
					case PlanetSize.Small:
						_image.Rect = RECT_SMALL;
						break;
					case PlanetSize.Medium:
						_image.Rect = RECT_MEDIUM;
						break;
					case PlanetSize.Large:
					case PlanetSize.Giant:
						_image.Rect = RECT_LARGE;
						break;
					}
				}
			}
		}

		void ICmpUpdatable.OnUpdate()
		{
			if( _planet != null && _planet.SystemRef.Owner == GameData.Instance.HumanPlayer )
			{
				if(_planet.SystemRef.Ships >= Constants.SHIPS_TO_COLONIZE)
				{
					// Only Invisible is switched to Normal, so an already visible button keeps its
					// current status. With SHIPS_TO_COLONIZE at 5, a system with 5 ships shows the
					// button and one with 4 hides it.
					if(Colonize.Status == Widget.WidgetStatus.Invisible)
					{
						Colonize.Status = Widget.WidgetStatus.Normal;
					}
				}
				else
				{
					Colonize.Status = Widget.WidgetStatus.Invisible;
				}
				// A planet that is already colonized hides the button object, whatever status was
				// set above.
				Colonize.GameObj.Active = !_planet.IsColonized;
				// {0:0} prints the values without decimals. The doubled slash yields a literal
				// slash in FormattedText, where a single slash starts a command such as /n.
				Population.Text.SourceText = string.Format("Population: {0:0}//{1:0}", _planet.Population, _planet.MaxPopulation);
				PlanetType.Text.SourceText = string.Format("{0}", _planet.Class.Type.Name);
			}
			else
			{
				// Reached when there is no planet or the system is not the human player's; the
				// panel then shows no button and blank texts.
				Colonize.GameObj.Active = false;
				Population.Text.SourceText = String.Empty;
				PlanetType.Text.SourceText = String.Empty;
			}
		}
	}
}
