/*
 * Acts as a UI script: when the parameter is a MainMenuController, it passes the source game
 * object to that controller's Input, and it ignores any other parameter.
 */
using BrokenGalaxy.Controllers;
using Duality;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.UI.Resources;

namespace BrokenGalaxy.Scripts
{
    public class MainMenuScripts : Script 
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            MainMenuController choice = inParameter as MainMenuController;
            
            if (choice != null)
            {
                choice.Input(inSource);
            }
        }
    }
}
