/*
 * A star system holds ships, mines and a fixed number of planet positions filled from its star
 * class. PrepareSystem must run first, because it fills Planets, which GetProduction, Update,
 * Reset and OnOwnerChange loop over. Each Update grows the planets, adds the system's tech output
 * to the owner, turns ship output into whole ships while carrying fractions between calls, and
 * accrues mines. A change of owner through the inherited setter clears the carried fractions and
 * has every planet recompute its population cap.
 */
using System.Collections.Generic;
using Duality;
using Duality.Editor;
using Duality.Drawing;
using SnowyPeak.Duality.Plugin.Frozen.Procedural;
using BrokenGalaxy.Gameplay;

namespace BrokenGalaxy.Entities
{
    class StarSystem : ShipsContainer, IProducer, INode
    {
        #region Attributes & Properties

        float shipsProduction;
        float minesProduction;
        int mines;
        string name;
        Planet[] planets;
        StarClass starClass;
        Vector2 position;

        internal float ShipsProduction
        {
            get { return shipsProduction; }
            private set { shipsProduction = value; }
        }

        internal float MinesProduction
        {
            get { return minesProduction; }
            private set { minesProduction = value; }
        }

        internal int Mines
        {
            get { return mines; }
            set { mines = value; }
        }

        internal string Name
        {
            get { return name; }
            private set { name = value; }
        }

        internal Planet[] Planets
        {
            get { return planets; }
            private set { planets = value; }
        }

        internal StarClass StarClass
        {
            get { return starClass; }
            private set { starClass = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        #endregion


        public Production GetProduction()
        {
            Production production = Production.ZERO;

            foreach (Planet p in Planets)
            {
                if (p != null && p.IsColonized)
                {
                    production += p.GetProduction();
                }
            }

            // Owner must be non-null here; its multiplier scales the summed colonized output field
            // by field, and a system with no colonized planets gives ZERO.
            return production * Owner.GetProduction();
        }

        internal void PrepareSystem(string inName, StarClass inStarClass, IEnumerable<PlanetModifier> inModifiers)
        {
            this.Name = inName;
            this.StarClass = inStarClass;
            Planets = new Planet[Constants.MAX_PLANETS_PER_SYSTEM];

            for (int i = 0; i < this.Planets.Length; i++)
            {
                // A slot returns null when its chances do not cover the roll, which is why the
                // other loops skip null planets.
                Planets[i] = inStarClass.Slots[i].MakePlanet(this, inModifiers);
            }

            // RNG.Next(5) gives 0 to 4, so a system starts with 3 to 7 ships.
            this.Ships = RNG.Next(5) + 3;
        }

        /// <summary>
        /// All-or-nothing: ships are removed only when enough are present, and the result reports
        /// whether they were.
        /// </summary>
        internal bool CouldRemoveShips(int inAmount)
        {
            bool value = Ships >= inAmount;

            if (value)
            {
                Ships -= inAmount;
            }

            return value;
        }

        internal int GetShips(float inPercentage)
        {
            // The cast truncates, so taking 0.5 of 7 ships returns 3 and leaves 4.
            int value = (int)(Ships * inPercentage);
            Ships -= value;
            return value;
        }

        internal void Update(int inTurnsElapsed)
        {
            // Unowned systems and turn counts of zero or less leave everything unchanged.
            if (Owner != Player.UNASSIGNED && inTurnsElapsed > 0)
            {
                foreach (Planet p in Planets)
                {
                    if (p != null)
                    {
                        p.Update(inTurnsElapsed);
                    }
                }

                Production prod = GetProduction() * inTurnsElapsed;
                Owner.TechPoints += prod.Tech;
                ShipsProduction += prod.Ships;
                // The whole part of the accumulated ships becomes real ships and the rest carries
                // over: 1.7 adds 1 ship and keeps 0.7.
                Ships += (int)(ShipsProduction / 1);
                ShipsProduction %= 1;

                // Mines gain 0.1 per call whatever the elapsed turns, about one mine per ten
                // updates up to 10; once at the limit, partial progress is dropped.
                if (Mines < 10)
                {
                    MinesProduction += 0.1f;
                    Mines += (int)(MinesProduction / 1);
                    MinesProduction %= 1;
                }

                else
                {
                    MinesProduction = 0;
                }
            }
        }

        internal void Reset()
        {
            Ships = 0;
            Mines = 0;
            // This goes through the Owner setter, so a different previous owner triggers
            // OnOwnerChange before the planets are reset.
            Owner = Player.UNASSIGNED;

            foreach (Planet p in Planets)
            {
                if (p != null)
                {
                    p.Reset();
                }
            }
        }


        /// <summary>
        /// Runs before the new owner is stored; it clears carried fractions so progress does not
        /// pass to the new owner, and each planet drops its population and recomputes its cap.
        /// </summary>
        protected override void OnOwnerChange()
        {
            ShipsProduction = 0;
            MinesProduction = 0;

            foreach (Planet p in Planets)
            {
                if (p != null)
                {
                    p.ChangeOwner();
                }
            }
        }
    }
}
