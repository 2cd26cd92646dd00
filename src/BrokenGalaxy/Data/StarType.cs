/*
 * Holds the material atlas that star classes of this type draw from.
 */
using Duality;
using Duality.Backend;
using Duality.Drawing;
using Duality.Resources;

namespace BrokenGalaxy.Data
{
    class StarType
    {
        ContentRef<Material> atlas;
        internal ContentRef<Material> Atlas
        {
            get { return atlas; }
            set { atlas = value; }
        }
    }
}
