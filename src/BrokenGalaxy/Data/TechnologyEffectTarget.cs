/*
 * Lists what a technology can change: four production multipliers or the maximum fleet size.
 */
namespace BrokenGalaxy.Data
{
    internal enum TechnologyEffectTarget : byte
    {
        MinesMultiplier, MoneyMultiplier, ShipsMultiplier, TechMultiplier,
        MaxFleetSize,
    }
}
