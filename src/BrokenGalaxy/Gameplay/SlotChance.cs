/*
 * Pairs a planet class with a chance weight, and PlanetarySlot.MakePlanet adds these weights up
 * and compares them against its roll.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Gameplay
{
    class SlotChance
    {
        PlanetClass pClass;
        internal PlanetClass Class
        {
            get { return pClass; }
            set { pClass = value; }
        }
        ushort chance;
        internal ushort Chance
        {
            get { return chance; }
            set { chance = value; }
        }
    }
}
