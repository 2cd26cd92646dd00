using System.Collections.Generic;
using Duality;

namespace BrokenGalaxy
{
    /// <summary>
    /// Screen size; a Width of 0 stands for the windowed mode.
    /// </summary>
    internal struct Resolution
    {
        internal int Width;
        internal int Height;

        internal Resolution(int inWidth, int inHeight)
        {
            Width = inWidth;
            Height = inHeight;
        }
    }

    /// <summary>
    /// Options chosen in the main menu. Selecting a resolution stores it in the engine's user
    /// settings, which size the game window.
    /// </summary>
    internal class GameOptions
    {
        internal List<Resolution> AvailableResolutions { get; private set; }

        private Resolution _selectedResolution;
        internal Resolution SelectedResolution
        {
            get { return _selectedResolution; }
            set
            {
                _selectedResolution = value;
                DualityApp.UserData.GfxWidth = value.Width;
                DualityApp.UserData.GfxHeight = value.Height;
            }
        }

        internal GameOptions()
        {
            AvailableResolutions = new List<Resolution>
            {
                new Resolution(0, 0),
                new Resolution(1024, 768),
                new Resolution(1280, 720),
                new Resolution(1600, 900),
                new Resolution(1920, 1080)
            };
            _selectedResolution = AvailableResolutions[0];
        }
    }
}
