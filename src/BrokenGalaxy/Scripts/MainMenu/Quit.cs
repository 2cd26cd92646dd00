/*
 * Main-menu action that ends the application through DualityApp.Terminate, ignoring its source and
 * its parameter.
 */
namespace BrokenGalaxy.Scripts.MainMenu
{
    public class Quit : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(Duality.GameObject inSource, object inParameter)
        {
            Duality.DualityApp.Terminate();
        }
    }
}
