/*
 * AI whose Update does nothing, so it never queues actions.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.AI
{
    class AIDummy : AIBase
    {
        public override void Update(int inTurnsElapsed, Player inPlayer)
        {
        }
    }
}
