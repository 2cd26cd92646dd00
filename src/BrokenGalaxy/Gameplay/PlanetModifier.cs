/*
 * Describes a planet modifier as three multipliers, on production, population cap and growth rate,
 * which Planet applies by multiplying them into its values.
 */
using Duality;
using SnowyPeak.Duality.Plugin.Frozen.Core;



namespace BrokenGalaxy.Gameplay
{
    class PlanetModifier
    {
        #region Attributes & Properties

        Production productionMultiplier;
        float population;
        float growth;

        internal Production Production
        {
            get { return productionMultiplier; }
            set { productionMultiplier = value; }
        }

        internal float Population
        {
            get { return population; }
            set { population = value; }
        }

        internal float Growth
        {
            get { return growth; }
            set { growth = value; }
        }

        #endregion

        // Constructor
        internal PlanetModifier()
        {
            // Defaults of one make a new modifier neutral in every product it joins until its
            // values are set.
            Production = Production.ONE;
            Population = 1;
            Growth = 1;
        }
    }
}
