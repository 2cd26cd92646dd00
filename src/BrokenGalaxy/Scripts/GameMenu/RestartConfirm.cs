/*
 * Restarts the game in place: the shared map is restored to its stored original status, and then
 * the scene's GameController resets the game.
 */
using Duality;
using Duality.Resources;
using Duality.Components;
using Duality.Drawing;

using BrokenGalaxy.Controllers;

namespace BrokenGalaxy.Scripts.GameMenu
{
    public class RestartConfirm : SnowyPeak.Duality.Plugin.Frozen.UI.Resources.Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            GameData.Instance.GameMap.Restore(GameData.Instance.GameMap.OriginalStatus);
            // The true argument limits the search to active components.
            inSource.ParentScene.FindComponent<GameController>(true).ResetGame();
        }
    }
}
