/*
 * Plain action records that an AI queues for the game to carry out. Each subclass only names the
 * star systems, and for colonizing the planet, that the action involves.
 */
using BrokenGalaxy.Entities;

namespace BrokenGalaxy.AI
{
    internal abstract class AIAction
    {
    }

    internal class Colonize : AIAction
    {
        public Planet Planet { get; set; }
        public StarSystem System { get; set; }
    }

    internal class SendShips : AIAction
    {
        public StarSystem Destination { get; set; }
        public StarSystem Source { get; set; }
    }

    /// <summary>
    /// Same fields as SendShips; the name marks an order meant to be skipped when ships are already
    /// heading there.
    /// </summary>
    internal class SendShipsIfNotAlreadyEnRoute : AIAction
    {
        public StarSystem Destination { get; set; }
        public StarSystem Source { get; set; }
    }

}
