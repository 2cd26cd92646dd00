/*
 * Adds a float step to the master sound-effect volume in the user data, then clamps it to 0..1;
 * non-float parameters are ignored.
 */
using System;
using System.Linq;

using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts.MainMenu
{
    public class VolumeChange : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            if (inParameter is float)
            {
                DualityApp.UserData.SfxMasterVol += (float)inParameter;
                // The clamp comes after the addition: at 0.9 a step of 0.25 gives 1.15, which is
                // stored as 1.
                DualityApp.UserData.SfxMasterVol = Math.Max(0f, Math.Min(DualityApp.UserData.SfxMasterVol, 1f));
            }
        }
    }
}
