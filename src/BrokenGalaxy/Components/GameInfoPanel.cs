/*
 * Pins a sprite-backed panel to the top-right corner of the target resolution and shows the game
 * speed in three radio buttons. On activation it caches the sprite renderer, places the panel and
 * checks the pause button. Later updates move the panel again only on frames where the shared game
 * data reports a window resize.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core;
using Duality;
using Duality.Components.Renderers;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(SpriteRenderer))]
    public class GameInfoPanel : Component, ICmpInitializable, ICmpUpdatable
    {
        [DontSerialize]
        private SpriteRenderer _renderer;

        public RadioButton Pause { get; set; }
        public RadioButton Play { get; set; }
        public RadioButton Fast { get; set; }

        /// <summary>
        /// Checks the button for the given speed. It does nothing until all three buttons are
        /// assigned, and a speed not listed leaves them unchanged.
        /// </summary>
        internal void SpeedChange(GameSpeed speed)
        {
            if (Pause != null && Play != null && Fast != null)
            {
                switch (speed)
                {
                    case GameSpeed.Pause:
                        Pause.IsChecked = true;
                        break;

                    case GameSpeed.Normal:
                        Play.IsChecked = true;
                        break;

                    case GameSpeed.Double:
                        Fast.IsChecked = true;
                        break;
                }
            }
        }

        void ICmpInitializable.OnInit(InitContext context)
        {
            if (context == InitContext.Activate)
            {
                // Must be cached before FixPosition runs, because FixPosition reads its Rect.
                _renderer = GameObj.GetComponent<SpriteRenderer>();
                FixPosition();
                SpeedChange(GameSpeed.Pause);
            }
        }

        void ICmpInitializable.OnShutdown(ShutdownContext context)
        {
        }

        private void FixPosition()
        {
            // Aligns the panel's right edge with the target resolution's right edge at Y = 0. For
            // example, a width of 1280 and a rect width of 200 give X = 1080.
            GameObj.Transform.Pos = new Vector3(DualityApp.TargetResolution.X - _renderer.Rect.W, 0, 0);
        }

        void ICmpUpdatable.OnUpdate()
        {
            if (GameData.Instance.WindowResized)
                FixPosition();
        }
    }
}
