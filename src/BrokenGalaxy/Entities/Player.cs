/*
 * Represents a player whose identity is only its name: Equals, GetHashCode and == compare
 * PlayerName, so two instances with the same name count as one player. Each player carries a color
 * with a half-alpha copy, tech points, money and an AI that UpdateAI drives. UNASSIGNED is a
 * shared instance with an empty name, which StarSystem uses to mark an unowned system.
 * GetProduction returns a per-player multiplier that starts at ONE and that StarSystem applies to
 * the summed output of its planets.
 */
using Duality;
using Duality.Editor;
using Duality.Drawing;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using BrokenGalaxy.Gameplay;
using BrokenGalaxy.AI;

namespace BrokenGalaxy.Entities
{
    public class Player : IProducer
    {
        #region Attributes & Properties

        private Production _productionMultipliers;
        AIBase ai;
        string playerName;
        ColorRgba playerColor;
        ColorRgba alphaColor;
        float techPoints;
        float money;

        internal AIBase AI
        {
            get { return ai; }
            private set { ai = value; }
        }

        internal string PlayerName
        {
            get { return playerName; }
            private set { playerName = value; }
        }

        internal ColorRgba PlayerColor
        {
            get { return playerColor; }
            // Setting this does not refresh AlphaColor, which is derived only in the constructor.
            set { playerColor = value; }
        }

        internal ColorRgba AlphaColor
        {
            get { return alphaColor; }
            set { alphaColor = value; }
        }

        internal float TechPoints
        {
            get { return techPoints; }
            set { techPoints = value; }
        }

        internal float Money
        {
            get { return money; }
            set { money = value; }
        }


        #endregion

        #region constants

        /// <summary>
        /// Any player with an empty name compares equal to this one, since equality looks only at
        /// the name.
        /// </summary>
        public static readonly Player UNASSIGNED = new Player(string.Empty, Colors.Gainsboro) { TechPoints = 0, Money = 0 };

        #endregion

        #region Constructor tree

        public Player(string inName, ColorRgba inColor)
        {
            PlayerName = inName;
            PlayerColor = inColor;
            AlphaColor = PlayerColor.WithAlpha(0.5f);
            // ONE leaves the system totals unchanged when StarSystem multiplies by this value.
            _productionMultipliers = Production.ONE;
        }

        internal Player(string inName, ColorRgba inColor, AIBase inAi)
            : this(inName, inColor)
        {
            AI = inAi;
        }


        #endregion

        public override bool Equals(object obj)
        {
            bool equal = false;
            if (obj is Player)
            {
                Player other = obj as Player;
                // The comparison is ordinal and case-sensitive; an obj that is not a Player,
                // including null, gives false.
                equal = PlayerName.Equals(other.PlayerName);
            }

            return equal;
        }

        public override int GetHashCode()
        {
            // Only the name, as in Equals, so players that Equals treats as the same hash alike.
            return PlayerName.GetHashCode();
        }

        public void UpdateAI(int inTurnsElapsed)
        {
            // Needs a player built with the AI constructor, because the public constructor leaves
            // AI unset.
            this.AI.Update(inTurnsElapsed, this);
        }

        public static bool operator ==(Player a, Player b)
        {
            // The reference check covers the same instance and the case where both are null;
            // casting to object below avoids calling this operator again.
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(Player a, Player b)
        {
            return !(a == b);
        }

        public Production GetProduction()
        {
            return _productionMultipliers;
        }
    }
}
