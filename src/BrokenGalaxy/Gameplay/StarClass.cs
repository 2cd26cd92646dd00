/*
 * Describes a kind of star by a name, a Chance value, a list of image origins and one planetary
 * slot for each possible planet position in a system.
 */
using System.Collections.Generic;
using Duality;

namespace BrokenGalaxy.Gameplay
{
    class StarClass
    {
        #region Attributes & Properties

        string name;
        PlanetarySlot[] slots;
        ushort chance;
        List<Vector2> images;

        internal string Name
        {
            get { return name; }
            set { name = value; }
        }

        internal PlanetarySlot[] Slots
        {
            get
            {
                return slots;
            }
            set
            {
                slots = value;
            }
        }

        internal ushort Chance
        {
            get { return chance; }
            set { chance = value; }
        }

        internal List<Vector2> Images
        {
            get { return images; }
            set { images = value; }
        }
        #endregion


        internal StarClass()
        {
            Images = new List<Vector2>();
            // Exactly MAX_PLANETS_PER_SYSTEM slots are created to match the loop in
            // StarSystem.PrepareSystem; each starts with no chances, so an unconfigured slot
            // yields no planet.
            Slots = new PlanetarySlot[Constants.MAX_PLANETS_PER_SYSTEM];

            for (int i = 0; i < Slots.Length; i++)
            {
                Slots[i] = new PlanetarySlot();
            }
        }
    }
}
