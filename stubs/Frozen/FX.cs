// Replacement of the library's effect components. They hold the effect's state only: nothing is
// drawn headless.
using Duality;
using Duality.Drawing;

namespace SnowyPeak.Duality.Plugin.Frozen.FX.Components
{
	/// <summary>
	/// Marks an area that effects can aim at.
	/// </summary>
	public class FXArea : Component
	{
	}

	/// <summary>
	/// A bolt from its own object to the target area's object, while the component is active.
	/// </summary>
	public class Lightning : Component
	{
		public FXArea FXTarget { get; set; }
		public ColorRgba Color { get; set; } = ColorRgba.White;
		public float Thickness { get; set; } = 1;
	}
}
