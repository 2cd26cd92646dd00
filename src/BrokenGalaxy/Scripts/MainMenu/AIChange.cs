/*
 * Changes the AI setting of the shared map parameters by a float step from a UI control; any other
 * parameter is ignored.
 */
using System;

using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts.MainMenu
{
    public class AIChange : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            if (inParameter is float)
            {
                // Convert.ToInt32 rounds halves to even, so 1.0 passes 1 and 0.5 passes 0.
                GameData.Instance.MapParameters.ChangeAI(Convert.ToInt32(inParameter));
            }
        }
    }
}
