/*
 * Cycles through the available resolutions by a float step: a positive step moves forward and any
 * other moves back, wrapping at both ends, and the result becomes the selected resolution.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts.MainMenu
{
    public class ResolutionChange : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        /// <summary>
        /// Position in AvailableResolutions, held per script instance and starting at 0 rather than
        /// at the current selection.
        /// </summary>
        private int _index;

        public override void Execute(GameObject inSource, object inParameter)
        {
            if (inParameter is float)
            {
                var gd = GameData.Instance;

                _index += ((float)inParameter > 0 ? 1 : -1);
                // Wrapping comes before the modulo: with 5 resolutions, stepping back from 0 gives
                // -1, then 4.
                if (_index < 0) _index += gd.GameOptions.AvailableResolutions.Count;
                _index %= gd.GameOptions.AvailableResolutions.Count;

                gd.GameOptions.SelectedResolution = gd.GameOptions.AvailableResolutions[_index];
            }
        }
    }
}
