/*
 * Planet size categories numbered from 1, so Small through Giant are 1 through 4.
 */
namespace BrokenGalaxy.Gameplay
{
    enum PlanetSize : byte
    {
        Small = 1,
        Medium,
        Large,
        Giant
    }
}
