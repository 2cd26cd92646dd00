/*
 * Lists the three production kinds a building effect can target.
 */
namespace BrokenGalaxy.Data
{
    internal enum BuildingEffectTarget : byte
    {
        ShipProduction, MineProduction, TechProduction
    }
}
