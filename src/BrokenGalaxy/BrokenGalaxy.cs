/*
 * Duality core plugin that maintains per-frame game state and resolves generated resources. On
 * init it subscribes to scene-entered and resource-resolve events, and on dispose it removes the
 * same stored delegates. Before each update it raises GameData's resize flag when the target
 * resolution changed and sets the frame's delta seconds, scaled by game speed. Requested content
 * whose name starts with the generated-resource prefix becomes an alpha material built from a
 * generated pixmap; any other content resolves to the checkerboard material.
 */
using BrokenGalaxy.Generators;
using Duality;
using Duality.Drawing;
using Duality.Editor;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core.Extensions;
using System;
using Colors = SnowyPeak.Duality.Plugin.Frozen.Core.Colors;

namespace BrokenGalaxy
{
    public class BrokenGalaxy : CorePlugin
    {
        internal static readonly Random RNG = SnowyPeak.Duality.Plugin.Frozen.Core.FastRandom.Instance;

        private Vector2 _currentResolution;

        private EventHandler<ResourceResolveEventArgs> _resourceResolveHandler;

        private EventHandler _sceneEnteredHandler;

        /// <summary>
        /// The handlers are stored once so that dispose unsubscribes the very delegates that init
        /// subscribed.
        /// </summary>
        public BrokenGalaxy()
        {
            _sceneEnteredHandler = Scene_Entered;
            _resourceResolveHandler = ContentProvider_ResourceResolve;

        }

        protected override void InitPlugin()
        {
            base.InitPlugin();

            Scene.Entered += _sceneEnteredHandler;
            ContentProvider.ResourceResolve += _resourceResolveHandler;
        }

        protected override void OnBeforeUpdate()
        {
            base.OnBeforeUpdate();

            if (DualityApp.ExecContext == DualityApp.ExecutionContext.Game)
            {
                // The flag is cleared every frame, so it stays true for one frame only, the frame
                // in which the resolution changed.
                GameData.Instance.WindowResized = false;
                if (_currentResolution != DualityApp.TargetResolution)
                {
                    GameData.Instance.WindowResized = true;
                    _currentResolution = DualityApp.TargetResolution;
                }
            }
            // Dependent on game speed
            GameData.Instance.LastDeltaSec = Time.LastDelta / 1000f;
            // Pause makes the delta zero, Double doubles it, and any other speed keeps it. A 16 ms
            // frame gives 0.016 s, or 0.032 s at double speed.
            switch (GameData.Instance.GameSpeed)
            {
                case GameSpeed.Pause:
                    GameData.Instance.LastDeltaSec = 0;
                    break;
                case GameSpeed.Double:
                    GameData.Instance.LastDeltaSec *= 2;
                    break;
            }
        }

        protected override void OnDisposePlugin()
        {
            base.OnDisposePlugin();
            Scene.Entered -= _sceneEnteredHandler;
            ContentProvider.ResourceResolve -= _resourceResolveHandler;
        }

        private void ContentProvider_ResourceResolve(object sender, ResourceResolveEventArgs e)
        {
            if (e.RequestedContent.StartsWith(Constants.GENERATED_RESOURCE))
            {
                var pixmap = GeneratedPixmaps.Instance.GetPixmap(e.RequestedContent);
                var texture = new Texture(pixmap);
                e.Resolve(new Material(DrawTechnique.Alpha, Colors.White, texture));
            }
            else
            {
                e.Resolve(Material.Checkerboard.Res);
            }
        }

        private void Scene_Entered(object sender, EventArgs e)
        {
        }
    }
}
