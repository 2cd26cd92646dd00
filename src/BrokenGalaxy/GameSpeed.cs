/*
 * Simulation speed settings; the speed scripts assign one of these to GameData.Instance.GameSpeed.
 */
using System;

namespace BrokenGalaxy
{
    public enum GameSpeed
    {
        Pause,
        Normal,
        Double
    }
}
