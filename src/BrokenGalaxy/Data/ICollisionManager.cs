/*
 * Pairs a fleet with a ships container whose encounter Solve resolves.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Data
{
    interface ICollisionManager
    {
        Fleet A { get; set; }
        ShipsContainer B { get; set; }
        void Solve();
    }
}
