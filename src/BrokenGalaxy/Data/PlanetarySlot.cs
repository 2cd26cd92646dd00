/*
 * Decides which planet, if any, fills one orbit slot. A roll from BrokenGalaxy.RNG.Next(100) is
 * checked against the running total of the entries' chances, and the first entry whose range holds
 * the roll gives the new planet its class.
 */
using System.Collections.Generic;
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.Data
{
    class PlanetarySlot
    {
        List<SlotChance> chances;
        internal List<SlotChance> Chances
        {
            get { return chances; }
            set { chances = value; }
        }

        public PlanetarySlot()
        {
            Chances = new List<SlotChance>();
        }

        internal Planet MakePlanet()
        {
            int chance = BrokenGalaxy.RNG.Next(100);
            SlotChance result = null;

            ushort currChance = 0;

            // The loop ends at the first hit. For example, with chances 30 and 50, a roll of 45
            // misses the first entry (45 ≥ 30), so currChance becomes 30, and it then hits the
            // second (45 < 80).
            for (int i = 0; i < Chances.Count && result == null; i++)
            {
                if (chance < Chances[i].Chance + currChance)
                {
                    result = Chances[i];
                }
                else
                {
                    currChance += Chances[i].Chance;
                }
            }

            Planet generatedPlanet = null;

            if (result != null)
            {
                generatedPlanet = new Planet(result.Class);
            }

            // This is null when the roll is at or past the sum of all chances, so totals below 100
            // leave room for an empty slot, and a slot with no entries always gives null.
            return generatedPlanet;
        }
    }
}
