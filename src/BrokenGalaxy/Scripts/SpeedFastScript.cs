/*
 * Sets the shared game speed to Double when triggered, whatever the source or parameter.
 */
using System;

using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts
{
    public class SpeedFastScript : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            GameData.Instance.GameSpeed = GameSpeed.Double;
        }
    }
}
