/*
 * A pair of ship and tech output values with arithmetic on each field separately: scaling by a
 * float, multiplying two pairs as per-field multipliers, and adding. The static presets serve as
 * starting values and as the focus masks used by Planet.GetProduction.
 */
namespace BrokenGalaxy.Gameplay
{
    public struct Production
    {
        #region Attributes & Properties

        public float Ships;
        public float Tech;

        #endregion

        #region Fixed Variables

        /// <summary>
        /// Production is a struct, so reading a preset gives a copy and arithmetic results never
        /// change the preset.
        /// </summary>
        public static Production ZERO = new Production() { Ships = 0, Tech = 0 };
        public static Production ONE = new Production() { Ships = 1, Tech = 1 };
        public static Production BALANCED = new Production() { Ships = 0.5f, Tech = 0.5f };
        public static Production SHIPS = new Production() { Ships = 1, Tech = 0 };
        public static Production TECH = new Production() { Ships = 0, Tech = 1 };

        #endregion

        public static Production operator *(Production a, float multiplier)
        {
            return new Production() { Ships = a.Ships * multiplier, Tech = a.Tech * multiplier };
        }

        public static Production operator *(Production a, Production b)
        {
            return new Production() { Ships = a.Ships * b.Ships, Tech = a.Tech * b.Tech };
        }

        public static Production operator +(Production a, Production b)
        {
            return new Production() { Ships = a.Ships + b.Ships, Tech = a.Tech + b.Tech };
        }

        public override string ToString()
        {
            // Two decimals each, so (1.5, 0.25) prints as "1.50, 0.25" in the current culture's
            // number format.
            return string.Format("{0:0.00}, {1:0.00}", Ships, Tech);
        }
    }
}
