/*
 * Contract for collision resolution: Solve works on the Fleet held in A and the ShipsContainer
 * held in B and reports CollisionResult flags.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Gameplay
{
    interface ICollisionManager
    {
        Fleet A { get; set; }
        ShipsContainer B { get; set; }

        CollisionResult Solve();
    }
}
