/*
 * Main-menu action whose Execute body is empty, so triggering it changes nothing.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

using Newtonsoft.Json;

namespace BrokenGalaxy.Scripts.MainMenu
{
    public class LoadGame : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {

        }
    }
}
