/*
 * Holds the base values for one kind of planet: a name, a map drawing style, production per unit
 * of population, base population and an image position, read through PlanetClass by Planet.
 */
using Duality;

namespace BrokenGalaxy.Gameplay
{
    class PlanetType
    {
        #region Attributes & Properties

        string name;
        MapDrawingType drawingType;
        Production productionBase;
        ushort populationBase;
        Vector2 image;

        internal string Name
        {
            get { return name; }
            set { name = value; }
        }

        internal MapDrawingType MapDrawing
        {
            get { return drawingType; }
            set { drawingType = value; }
        }

        internal Production BaseProduction
        {
            get { return productionBase; }
            set { productionBase = value; }
        }

        internal ushort BasePopulation
        {
            get { return populationBase; }
            set { populationBase = value; }
        }

        internal Vector2 Image
        {
            get { return image; }
            set { image = value; }
        }

        #endregion

        // Constructor
        internal PlanetType()
        {
            // Starting at ZERO means an unconfigured type produces nothing; BasePopulation stays
            // 0, which makes its population cap zero too.
            BaseProduction = Production.ZERO;
        }
    }
}
