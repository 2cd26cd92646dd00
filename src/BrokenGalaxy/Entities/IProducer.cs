/*
 * Contract for any entity that can report its output as a Production value.
 */
using Duality;

using BrokenGalaxy.Gameplay;

namespace BrokenGalaxy.Entities
{
    interface IProducer
    {
        Production GetProduction();
    }
}
