/*
 * Tells whether the map draws a planet type as a planet or as asteroids.
 */
namespace BrokenGalaxy.Data
{
    internal enum MapDrawingType : byte
    {
        Planet, Asteroids
    }
}
