using System.Collections.Generic;
using System.Linq;
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.AI
{
    abstract class AIBase
    {

        protected List<AIAction> _actions;

        protected AIBase()
        {
            _actions = new List<AIAction>();
        }

        /// <summary>
        /// Determine next actions to make
        /// </summary>
        /// <param name="inTurnsElapsed">Number of turns elapsed</param>
        /// <param name="inPlayer">The player</param>
        public abstract void Update(int inTurnsElapsed, Player inPlayer);

        internal AIAction[] GetActions()
        {
            // Copying before clearing hands each action out exactly once; a second call without an
            // Update in between returns an empty array.
            AIAction[] actions = _actions.ToArray();
            _actions.Clear();
            return actions;
        }
    }
}
