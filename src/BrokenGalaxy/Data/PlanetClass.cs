/*
 * Describes a planet kind by pairing a shared PlanetType with a size and a list of atlas indexes,
 * and ToString joins type and size for display.
 */
using System;
using System.Collections.Generic;
using Duality;
using Duality.Backend;
using Duality.Drawing;
using Duality.Resources;

namespace BrokenGalaxy.Data
{
    class PlanetClass
    {
        PlanetType type;
        internal PlanetType Type
        {
            get { return type; }
            set { type = value; }
        }
        PlanetSize size;
        internal PlanetSize Size
        {
            get { return size; }
            set { size = value; }
        }
        List<ushort> atlasIndex;
        internal List<ushort> AtlasIndexes
        {
            get { return atlasIndex; }
            set { atlasIndex = value; }
        }
        public override string ToString()
        {
            // Type must be set, or this throws.
            return Type.ToString() + " - " + Size.ToString();
        }
    }

    enum PlanetSize : byte
    {
        /// <summary>
        /// Sizes start at 1, so a PlanetSize left at its default of 0 matches no named size.
        /// </summary>
        Small = 1,
        Medium,
        Large,
        Giant
    }
}
