/*
 * Values a technology effect can change: four production multipliers, plus the maximum fleet size.
 */
namespace BrokenGalaxy.Gameplay
{
    enum TechnologyEffectTarget : byte
    {
        MinesMultiplier,
        MoneyMultiplier,
        ShipsMultiplier,
        TechMultiplier,

        MaxFleetSize
    }
}
