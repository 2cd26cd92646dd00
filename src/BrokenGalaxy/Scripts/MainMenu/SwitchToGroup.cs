/*
 * Main-menu action that calls Activate on the MenuComponent passed as parameter; null or any other
 * type is ignored.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

using BrokenGalaxy.Components;

namespace BrokenGalaxy.Scripts.MainMenu
{
    public class SwitchToGroup : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            if (inParameter is MenuComponent)
            {
                (inParameter as MenuComponent).Activate();
            }
        }
    }
}
