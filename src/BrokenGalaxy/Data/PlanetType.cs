/*
 * Holds what all planets of one type share: the material atlas they are drawn from, how the map
 * draws them, and a base production that starts at all zeros.
 */
using Duality;
using Duality.Backend;
using Duality.Drawing;
using Duality.Resources;

namespace BrokenGalaxy.Data
{
    class PlanetType
    {
        ContentRef<Material> atlas;
        internal ContentRef<Material> Atlas
        {
            get { return atlas; }
            set { atlas = value; }
        }    
        MapDrawingType mapDrawing;
        internal MapDrawingType MapDrawing
        {
            get { return mapDrawing; }
            set { mapDrawing = value; }
        }
        Production baseProduction;
        internal Production BaseProduction
        {
            get { return baseProduction; }
            set { baseProduction = value; }
        }

        internal PlanetType()
        {
            // Production is a struct, so this copies ZERO's values, and later changes to this
            // field leave the shared static untouched.
            baseProduction = Production.ZERO;
        }
    }
}
