/*
 * Confirmation action for a new map: executing it switches to the scene assigned in LoadingScene,
 * and both the source and the parameter are ignored.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

namespace BrokenGalaxy.Scripts.GameMenu
{
    public class NewMapConfirm : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        private ContentRef<Scene> _loadingScene;
        public ContentRef<Scene> LoadingScene
        {
            get { return _loadingScene; }
            set { _loadingScene = value; }
        }

        public override void Execute(GameObject inSource, object inParameter)
        {
            Scene.SwitchTo(LoadingScene);
        }
    }
}
