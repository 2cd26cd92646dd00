/*
 * Describes a kind of star by its shared StarType, its atlas indexes, a chance value and one
 * PlanetarySlot per possible planet position. The constructor fills every position, so Slots[i] is
 * never null after construction.
 */
using System;
using System.Collections.Generic;
using Duality;
using Duality.Backend;
using Duality.Drawing;
using Duality.Resources;

namespace BrokenGalaxy.Data
{
    class StarClass
    {
        StarType type;
        internal StarType Type
        {
            get { return type; }
            set { type = value; }
        }
        List<ushort> atlasIndex;
        internal List<ushort> AtlasIndexes
        {
            get { return atlasIndex; }
            set { atlasIndex = value; }
        }
        PlanetarySlot[] slots;
        internal PlanetarySlot[] Slots
        {
            get { return slots; }
            set { slots = value; }
        }
        ushort chance;
        internal ushort Chance
        {
            get { return chance; }
            set { chance = value; }
        }

        internal StarClass()
        {
            // There is one slot per position up to BrokenGalaxy.MAX_PLANETS_PER_SYSTEM, and each
            // new slot has no chances, so its MakePlanet returns null until chances are added.
            slots = new PlanetarySlot[BrokenGalaxy.MAX_PLANETS_PER_SYSTEM];

            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = new PlanetarySlot();
            }
        }
    }
}
