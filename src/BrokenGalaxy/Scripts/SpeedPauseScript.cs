/*
 * Sets the shared game speed to Pause when triggered, whatever the source or parameter.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts
{
    public class SpeedPauseScript : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            GameData.Instance.GameSpeed = GameSpeed.Pause;
        }
    }
}
