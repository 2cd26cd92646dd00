/*
 * Map size presets, with Custom as the option outside the three fixed sizes.
 */
namespace BrokenGalaxy
{
    public enum MapSize
    {
        Small,
        Medium,
        Large,
        Custom
    }
}
