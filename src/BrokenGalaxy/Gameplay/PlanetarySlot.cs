/*
 * Represents one planet position in a star class as a list of percentage chances for which planet
 * class appears there. MakePlanet makes one roll to choose a class or none, then draws random
 * distinct modifiers, capped by the class size, and builds the planet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrokenGalaxy.Entities;


namespace BrokenGalaxy.Gameplay
{
   class PlanetarySlot
    {
        #region Attributes & Properties

        List<SlotChance> chances;

        internal List<SlotChance> Chances
        {
            get { return chances; }
            set { chances = value; }
        }

        #endregion

        // Constructor
        public PlanetarySlot()
        {
            Chances = new List<SlotChance>();
        }

        internal Planet MakePlanet(StarSystem inSystem, IEnumerable<PlanetModifier> inModifiers)
        {
            int roll = RNG.Next(100);
            SlotChance sc = null;
            ushort progValue = 0;

            for (int i = 0; i < Chances.Count && sc == null; i++)
            {
                // Chances add up cumulatively: with 30 and 50, a roll of 0–29 picks the first,
                // 30–79 the second, and 80–99 leaves the slot empty.
                if (roll < Chances[i].Chance + progValue)
                {
                    sc = Chances[i];
                }

                else
                {
                    progValue += Chances[i].Chance;
                }
            }

            Planet p = null;

            if (sc != null)
            {
                List<PlanetModifier> mods = new List<PlanetModifier>();
                bool repeat = false;

                do
                {
                    // Each pass adds a modifier with a one-in-three chance and stops at the first
                    // miss or once the count reaches the size's byte value; size 0 still allows
                    // one draw.
                    repeat = RNG.Next(3) == 0;

                    if (repeat)
                    {
                        // Except removes modifiers already chosen and random sort keys shuffle the
                        // rest; First needs at least one left, so inModifiers must have more
                        // entries than are drawn.
                        mods.Add(inModifiers.Except(mods).OrderBy(mod => RNG.Next(inModifiers.Count())).First());
                    }
                }
                while (mods.Count < (byte)sc.Class.Size && repeat);

                p = new Planet(sc.Class, inSystem, mods.ToArray());
            }

            return p;
        }
    }
}
