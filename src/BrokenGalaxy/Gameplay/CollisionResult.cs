/*
 * Bit flags for a collision's outcome; several may be set together, and None means no outcome.
 */
using System;

using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Gameplay
{
    [Flags]
    enum CollisionResult
    {
        None = 0,
        AttackingFleetDestroyed = 1,
        DefendingFleetDestroyed = 2,
        StarSystemCaptured = 4
    }
}
