/*
 * Pairs a planet type with a size and a list of image origins, and derives from them the
 * population cap that planets start from and a display label.
 */
using System;
using System.Collections.Generic;
using Duality;

namespace BrokenGalaxy.Gameplay
{
    class PlanetClass
    {
        #region Attributes & Properties

        PlanetType type;
        PlanetSize size;
        List<Vector2> images;

        internal PlanetType Type
        {
            get { return type; }
            set { type = value; }
        }

        internal PlanetSize Size
        {
            get { return size; }
            set { size = value; }
        }

        internal List<Vector2> Images
        {
            get
            {
                return images;
            }
            set
            {
                images = value;
            }
        }
        #endregion

        internal float MaxPopulation
        {
            get
            {
                // The byte value of Size scales the base: 0 halves it, 1 keeps it, and a base of
                // 10 at size 3 gives 10 × 2 = 20.
                return Type.BasePopulation * ((byte)Size / 2.0f + 0.5f);
            }
        }

        internal PlanetClass()
        {
            // Planet picks a random entry, so at least one must be added before planets are built.
            Images = new List<Vector2>();
        }

        public override string ToString()
        {
            return Type.ToString() + " - " + Size;
        }
    }
}
