/*
 * Resolves a clash between a fleet and another ships container, in which each side loses as many
 * ships as the other had. Equals treats (A, B) and (B, A) as the same pair, and GetHashCode agrees
 * with that.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Gameplay
{
    class FleetFleetCollision : ICollisionManager
    {
        Fleet fleetA;
        public Fleet A
        {
            get { return fleetA; }
            set { fleetA = value; }
        }
        ShipsContainer fleetB;
        public ShipsContainer B
        {
            get { return fleetB; }
            set { fleetB = value; }
        }


        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj is FleetFleetCollision)
            {
                FleetFleetCollision ffCol = obj as FleetFleetCollision;
                equals = (A == ffCol.A && B == ffCol.B) || (A == ffCol.B && B == ffCol.A);
            }
            return equals;
        }
        public override int GetHashCode()
        {
            // XOR does not depend on order, which keeps swapped pairs hashing alike. A and B must
            // both be set, or this throws.
            return this.A.GetHashCode() ^ this.B.GetHashCode();
        }

        public CollisionResult Solve()
        {
            // Each side loses the other's count from before the fight. For example, A with 10 and
            // B with 7 end at 3 and -3, so only B is flagged destroyed, while equal counts set
            // both flags.
            int tmp = A.Ships;
            A.Ships -= B.Ships;
            B.Ships -= tmp;
            return (A.Ships <= 0 ? CollisionResult.AttackingFleetDestroyed : CollisionResult.None)
                 | (B.Ships <= 0 ? CollisionResult.DefendingFleetDestroyed : CollisionResult.None);
        }
    }
}
