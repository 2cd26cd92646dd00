/*
 * Wraps one Duality material reference behind an internal property that stores whatever is
 * assigned, with no checks.
 */
using Duality;
using Duality.Resources;

namespace BrokenGalaxy.Data
{
    class TextureAtlas
    {
        #region Attributes & Properties

        ContentRef<Material> material;

        internal ContentRef<Material> Material
        {
            get { return material; }
            set { material = value; }
        }

        #endregion
    }
}
