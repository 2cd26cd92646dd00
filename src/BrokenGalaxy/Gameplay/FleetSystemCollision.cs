/*
 * Resolves a fleet arriving at a ships container. If both have the same owner, the fleet's ships
 * join the container. Otherwise the container's mines strike first, any surviving ships then fight
 * its ships, and the system changes owner if its ships run out. The fleet always ends with zero
 * ships, and Equals here depends on which side is A and which is B.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Gameplay
{
    class FleetSystemCollision : ICollisionManager
    {
        Fleet fleet;
        public Fleet A
        {
            get { return fleet; }
            set { fleet = value; }
        }
        ShipsContainer system;
        public ShipsContainer B
        {
            get { return system; }
            set { system = value; }
        }

        public override bool Equals(object obj)
        {
            bool equals = false;
            if (obj is FleetSystemCollision)
            {
                FleetSystemCollision fsCol = obj as FleetSystemCollision;
                equals = A == fsCol.A && B == fsCol.B;
            }
            return equals;
        }
        public override int GetHashCode()
        {
            return this.A.GetHashCode() ^ this.B.GetHashCode();
        }

        public CollisionResult Solve()
        {
            CollisionResult result = CollisionResult.None;
            if (A.Owner == B.Owner)
            {
                B.Ships += A.Ships;
            }
            else
            {
                // B must be a StarSystem on this path, because the as-cast gives null for any
                // other container.
                StarSystem sSystem = B as StarSystem;
                result = CollisionResult.AttackingFleetDestroyed;
                int attackingShips = A.Ships;
                // Mines and ships trade one for one. For example, 12 ships against 5 mines leave 7
                // ships, while 4 ships against 5 mines leave -1 ships and 1 mine.
                A.Ships -= sSystem.Mines;
                sSystem.Mines -= attackingShips;
                // If no ships survive the mines, the result stays AttackingFleetDestroyed, and the
                // same holds if the defenders outlast the survivors.
                if (A.Ships > 0)
                {
                    sSystem.Mines = 0;
                    sSystem.Ships -= A.Ships;
                    if (sSystem.Ships < 0)
                    {
                        // B is the same object as sSystem, so this turns the deficit positive. For
                        // example, 7 survivors against 4 defenders give -3, and 3 ships remain as
                        // the new owner's garrison.
                        sSystem.Ships = -B.Ships;
                        sSystem.Owner = A.Owner;
                        result = CollisionResult.StarSystemCaptured;
                    }
                }
            }
            // Every path ends with the fleet's ships merged, lost, or left behind as the garrison.
            A.Ships = 0;
            return result;
        }
    }
}
