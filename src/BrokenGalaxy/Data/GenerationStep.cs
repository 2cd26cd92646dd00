/*
 * Names the galaxy generation stages in order, plus a loaded state.
 */
namespace BrokenGalaxy.Data
{
    internal enum GenerationStep : byte
    {
        Initializing = 0,
        PreparingCells, SitesDefinition, Triangulation, Linking,
        SystemGeneration, Finished, Loaded
    }
}
