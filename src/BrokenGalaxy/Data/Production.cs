/*
 * Carries the four production amounts (mines, money, ships and tech) as one value type. Its
 * operators scale all four by one factor, multiply or add them field by field, and ToString prints
 * them to two decimals.
 */
using System;

namespace BrokenGalaxy.Data
{
    [Serializable]
    public struct Production
    {
        public float Mines;
        public float Money;
        public float Ships;
        public float Tech;

        /// <summary>
        /// Reading ZERO or ONE yields a copy, since Production is a struct. ONE leaves a value
        /// unchanged under the Production * Production operator.
        /// </summary>
        public static Production ZERO = new Production() { Mines = 0, Money = 0, Ships = 0, Tech = 0 };
        public static Production ONE = new Production() { Mines = 1, Money = 1, Ships = 1, Tech = 1 };

        public static Production operator *(Production a, float multiplier)
        {
            return new Production()
            {
                Mines = a.Mines * multiplier,
                Money = a.Money * multiplier,
                Ships = a.Ships * multiplier,
                Tech = a.Tech * multiplier,
            };
        }

        /// <summary>
        /// Each field is multiplied only by its match in b, so each kind is scaled separately. For
        /// example, (2, 4, 0, 1) * (1.5, 1, 1, 2) gives (3, 4, 0, 2).
        /// </summary>
        public static Production operator *(Production a, Production b)
        {
            return new Production()
            {
                Mines = a.Mines * b.Mines,
                Money = a.Money * b.Money,
                Ships = a.Ships * b.Ships,
                Tech = a.Tech * b.Tech,
            };
        }

        public static Production operator +(Production a, Production b)
        {
            return new Production()
            {
                Mines = a.Mines + b.Mines,
                Money = a.Money + b.Money,
                Ships = a.Ships + b.Ships,
                Tech = a.Tech + b.Tech,
            };
        }

        public override string ToString()
        {
            // Prints Mines, Money, Ships and Tech in that order under the current culture. For
            // example, 1.5, 0, 2, 0.333 becomes "1.50, 0.00, 2.00, 0.33".
            return string.Format("{0:0.00}, {1:0.00}, {2:0.00}, {3:0.00}", Mines, Money, Ships, Tech);
        }
    }
}
