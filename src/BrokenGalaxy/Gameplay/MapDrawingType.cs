/*
 * Chooses how a map object is drawn, either as a planet or as asteroids.
 */
namespace BrokenGalaxy.Gameplay
{
    enum MapDrawingType : byte
    {
        Planet,
        Asteroids
    }
}
