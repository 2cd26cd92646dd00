/*
 * Production emphasis choices, stored as a byte: balanced output, or a focus on ships or on
 * technology.
 */
namespace BrokenGalaxy.Gameplay
{
    enum ProductionFocus : byte
    {
        Balanced,
        Ships,
        Technology
    }
}
