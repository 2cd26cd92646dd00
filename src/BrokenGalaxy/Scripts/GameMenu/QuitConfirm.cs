/*
 * Confirmation action that leaves the current scene by switching to the one assigned in
 * MainMenuScene; the source and the parameter are ignored.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts.GameMenu
{
    public class QuitConfirm : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        private ContentRef<Scene> _mainMenuScene;
        public ContentRef<Scene> MainMenuScene
        {
            get { return _mainMenuScene; }
            set { _mainMenuScene = value; }
        }

        public override void Execute(GameObject inSource, object inParameter)
        {
            Scene.SwitchTo(MainMenuScene);
        }
    }
}
