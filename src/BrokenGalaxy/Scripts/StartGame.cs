/*
 * Action that switches to the scene assigned in LoadingScene, ignoring both its source and its
 * parameter; its behaviour matches NewMapConfirm.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI.Resources;
using Duality;
using Duality.Resources;
using Duality.Components;

namespace BrokenGalaxy.Scripts
{
    public class StartGame : Script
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
