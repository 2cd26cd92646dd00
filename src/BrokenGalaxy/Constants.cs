/*
 * Shared gameplay numbers, map sizes and colors used across the game's components.
 */
using Duality.Drawing;
using SnowyPeak.Duality.Plugin.Frozen.Core;


namespace BrokenGalaxy
{
	class Constants
	{
		internal static readonly string GENERATED_RESOURCE = "#Gen#";
		internal static readonly float BUILDING_REFUND = 0.5f;
		internal static readonly int MAX_PLANETS_PER_SYSTEM = 5;
		internal static readonly int MAP_SCALE = 200;
		internal static readonly int SYSTEM_SIZE = 128;
		/// <summary>
		/// PlanetPanel shows the colonize button once a human-owned system has at least this many
		/// ships.
		/// </summary>
		internal static readonly int SHIPS_TO_COLONIZE = 5;
		/// <summary>
		/// Index 0 is empty so that index n gives the numeral for n, from 1 to 10.
		/// </summary>
		internal static readonly string[] ROMAN_NUMBERS = { string.Empty, "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };
		/// <summary>
		/// Four colors, one per entry in AI_COLORS.
		/// </summary>
		internal static readonly ColorRgba[] AI_COLORS = { Colors.Red, Colors.Yellow, Colors.Green, Colors.Purple };
		internal static readonly ColorRgba UNCOLONIZABLE_COLOR = new ColorRgba(214, 218, 229, 255);
		internal static readonly ColorRgba COLONIZABLE_COLOR = new ColorRgba(135, 160, 229, 255);
		internal static readonly ColorRgba COLONIZED_COLOR = new ColorRgba(102, 104, 110, 255);
	}
}
