/*
 * Models one planet whose population grows each update up to a cap, and whose output is scaled by
 * its class, modifiers and production focus. The constructor picks a random image origin and
 * revolution speed from the class. MaxPopulation is zero until ChangeOwner computes it, so Update
 * clamps population to zero before then. Colonize seeds a population of one for Update to grow.
 * StarSystem sums GetProduction over colonized planets only.
 */
using System.Linq;
using Duality;
using BrokenGalaxy.Gameplay;

namespace BrokenGalaxy.Entities
{
    class Planet : IProducer
    {
        #region Attributes & Properties

        PlanetClass _class;
        float revolution;
        bool isColonized;
        Vector2 textureOrigin;
        ProductionFocus production;
        StarSystem system;
        PlanetModifier[] modifiers;
        float population;
        ushort maxPopulation;

        internal PlanetClass Class
        {
            get { return _class; }
            private set { _class = value; }
        }

        internal float RevolutionSpeed
        {
            get { return revolution; }
            private set { revolution = value; }
        }

        internal bool IsColonized
        {
            get { return isColonized; }
            private set { isColonized = value; }
        }

        internal Vector2 TextureOrigin
        {
            get { return textureOrigin; }
            private set { textureOrigin = value; }
        }

        internal ProductionFocus ProductionFocus
        {
            get { return production; }
            private set { production = value; }
        }

        internal StarSystem SystemRef
        {
            get { return system; }
            private set { system = value; }
        }

        internal PlanetModifier[] Modifiers
        {
            get { return modifiers; }
            private set { modifiers = value; }
        }

        internal float Population
        {
            get { return population; }
            private set { population = value; }
        }

        internal ushort MaxPopulation
        {
            get { return maxPopulation; }
            private set { maxPopulation = value; }
        }

        #endregion

        // Constructor
        internal Planet(PlanetClass inClass, StarSystem inSystem, PlanetModifier[] inModifiers)
        {
            Class = inClass;
            SystemRef = inSystem;
            // Images must hold at least one entry, because the random index is used directly.
            TextureOrigin = Class.Images[RNG.Next(Class.Images.Count)];
            Modifiers = inModifiers;
            // Doubling a value drawn from 0.1 to 0.5 gives a speed of about 0.2 to 1.0.
            RevolutionSpeed = RNG.NextFloat(0.1f, 0.5f) * 2;
            ProductionFocus = ProductionFocus.Balanced;
        }

        public Production GetProduction()
        {
            // Population is floored, so 3.6 counts as 3; a base of (2, 4) then gives (6, 12).
            Production value = Class.Type.BaseProduction * MathF.Floor(Population);

            // Modifiers multiply each field separately, and one left at its defaults changes
            // nothing; Modifiers must not be null.
            foreach (PlanetModifier modifier in Modifiers)
            {
                value *= modifier.Production;
            }

            // The focus acts as a mask: Balanced turns (6, 12) into (3, 6), Ships drops tech,
            // Technology drops ships, and any other value leaves the output unscaled.
            switch (ProductionFocus)
            {
                case ProductionFocus.Balanced:
                    value *= Production.BALANCED;
                    break;
                case ProductionFocus.Ships:
                    value *= Production.SHIPS;
                    break;
                case ProductionFocus.Technology:
                    value *= Production.TECH;
                    break;
            }

            return value;
        }

        internal void Reset()
        {
            // Only clears the colony flag; population and cap keep their values.
            IsColonized = false;
        }

        /// <summary>
        /// The cap is the class cap times each modifier's Population factor, floored; a class cap
        /// of 15 with one 0.5 modifier gives 7.
        /// </summary>
        internal void ChangeOwner()
        {
            IsColonized = false;
            Population = 0;
            float populationCap = Class.MaxPopulation;

            foreach (PlanetModifier modifier in Modifiers)
            {
                populationCap *= modifier.Population;
            }

            MaxPopulation = (ushort)MathF.Floor(populationCap);
        }

        internal void Colonize()
        {
            IsColonized = true;
            // Growth is proportional to population, so a colony starting at zero would never grow.
            Population = 1;
            ProductionFocus = ProductionFocus.Balanced;
        }

        /// <summary>
        /// Elapsed turns scale a single step rather than compounding per turn, so 10 at rate 0.1
        /// over two turns becomes 12, not 12.1.
        /// </summary>
        internal void Update(float inTurnsElapsed)
        {
            // Each modifier's Growth defaults to 1 and scales the rate, so a plain modifier leaves
            // it unchanged.
            float growth = 0.1f;

            foreach (PlanetModifier modifier in Modifiers)
            {
                growth *= modifier.Growth;
            }

            // Compound growth per call, capped by MaxPopulation afterwards; 10 at rate 0.1 over
            // one turn becomes 11 before capping.
            Population += Population * growth * inTurnsElapsed;
            Population = MathF.Min(MaxPopulation, Population);
        }
    }
}
