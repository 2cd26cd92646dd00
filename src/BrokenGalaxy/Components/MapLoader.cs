/*
 * Runs map generation from the per-frame update. While the shared game map is not finished, it
 * keeps one background task running that loads the default mod, prepares three generated pixmaps
 * and generates the map. Once generation reports Finished, every update, including later ones,
 * resets the game controller found in the game scene.
 */
using System.Threading;
using System.Threading.Tasks;
using BrokenGalaxy.Controllers;
using BrokenGalaxy.Data;
using BrokenGalaxy.Generators;
using Duality;
using Duality.Components;
using Duality.Resources;

namespace BrokenGalaxy.Components
{
    public class MapLoader : Component, ICmpUpdatable
    {
        public ContentRef<Scene> GameScene { get; set; }

        [DontSerialize]
        private Task _task;
        [DontSerialize]
        private CancellationTokenSource _cts;

        void ICmpUpdatable.OnUpdate()
        {
            if (GameData.Instance.GameMap.CurrentGenerationStep == GameMap.GenerationStep.Finished)
            {
                GameScene.Res.FindComponent<GameController>(true).ResetGame();
                _task = null;
            }
            else
            {
                // A task starts only when none exists or the last one has completed, so only one
                // generation runs at a time. If a task completes while the map is still
                // unfinished, the next update starts a new one.
                if (_task == null || _task.IsCompleted)
                {
                    _cts = new CancellationTokenSource();
                    _task = LoadAsync(_cts.Token);
                }
            }
        }

        private Task LoadAsync(CancellationToken cancellationToken)
        {
            return Task.Run(Loader);
        }

        private void Loader()
        {
            GameData.Instance.UseMod(Mod.DEFAULT_MOD);
            GeneratedPixmaps.Instance.GetPixmap(Constants.GENERATED_RESOURCE + "Nebula1");
            GeneratedPixmaps.Instance.GetPixmap(Constants.GENERATED_RESOURCE + "Starfield1");
            GeneratedPixmaps.Instance.GetPixmap(Constants.GENERATED_RESOURCE + "Dark1");

            GameData.Instance.GameMap.GenerateMap();
        }
    }
}
