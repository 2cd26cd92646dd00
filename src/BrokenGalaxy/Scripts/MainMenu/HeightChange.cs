/*
 * Changes the map height in the shared map parameters by a float step from a UI control; any other
 * parameter is ignored.
 */
using System;

using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts.MainMenu
{
    public class HeightChange : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            if (inParameter is float)
            {
                // The float is rounded, with halves to even, so -1.0 passes -1.
                GameData.Instance.MapParameters.ChangeHeight(Convert.ToInt32(inParameter));
            }
        }
    }
}
