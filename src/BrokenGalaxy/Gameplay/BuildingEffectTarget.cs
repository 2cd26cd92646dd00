/*
 * Names which kind of production a building effect applies to, stored as a byte.
 */
namespace BrokenGalaxy.Gameplay
{
    enum BuildingEffectTarget : byte
    {
        ShipProduction,
        MineProduction,
        TechProduction
    }
}
