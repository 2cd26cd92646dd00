/*
 * Brute-force AI that each turn walks the player's own systems in random order and adds at most
 * one action per system to the inherited action list, which GetActions later drains. A system with
 * an uncolonized planet only colonizes it once it has enough ships. Otherwise a system with more
 * than four ships sends them to a friendly neighbor with an open planet, else the weakest enemy,
 * else the weakest unclaimed neighbor, else the weakest neighbor of any kind.
 */
using BrokenGalaxy.Entities;
using System.Linq;

namespace BrokenGalaxy.AI
{
    class AIBrute : AIBase
    {
        public override void Update(int inTurnsElapsed, Player inPlayer)
        {
            var gameMap = GameData.Instance.GameMap;
            // Ordering by a random number per element from the shared generator shuffles the
            // owned systems so no system always acts first.
            var myNodes = gameMap.Graph.Nodes.Where(n => n.Owner == inPlayer ).OrderBy(k => RNG.Next());
            foreach (var node in myNodes)
            {
                // Sorts by lowest base ship production, then lowest tech, and takes the first
                // uncolonized planet in that order.
                var bestPlanet = node.Planets.Where(p => p != null).OrderBy(p => p.Class.Type.BaseProduction.Ships).ThenBy(p => p.Class.Type.BaseProduction.Tech).FirstOrDefault(p => !p.IsColonized);

                if (bestPlanet != null)
                {
                    if (node.Ships >= Constants.SHIPS_TO_COLONIZE)
                        _actions.Add(new Colonize { System = node, Planet = bestPlanet });
                    // A system that still has an open planet never sends ships, even while it is
                    // saving up enough to colonize.
                    continue;
                }

                // Only systems holding at least five ships send any out.
                if (node.Ships > 4)
                {
                    var neighbors = gameMap.GetNodesReachableFrom(node);
                    var unclaimedNodes = neighbors.Where(s => s.Owner == Player.UNASSIGNED);
                    var enemyNodes = neighbors.Where(s => s.Owner != Player.UNASSIGNED && s.Owner != inPlayer);
                    var friendlyNodes = neighbors.Where(s => s.Owner == inPlayer);
                    // Reinforcing a friendly neighbor that still has an open planet comes before
                    // any attack or expansion.
                    var friendWithColNode = friendlyNodes.FirstOrDefault(nx => nx.Planets.FirstOrDefault(p => p != null && !p.IsColonized) != null);
                    if (friendWithColNode != null)
                    {
                        _actions.Add(new SendShipsIfNotAlreadyEnRoute { Source = node, Destination = friendWithColNode });
                        continue;
                    }

                    // Find weakest
                    if (enemyNodes.Count() > 0)
                    {
                        // Takes the first enemy that has the fewest ships; with enemies at 7, 3
                        // and 3 ships, the first one with 3 is chosen.
                        var dest = enemyNodes.First(nx => nx.Ships == enemyNodes.Min(n => n.Ships));
                        _actions.Add(new SendShipsIfNotAlreadyEnRoute { Source = node, Destination = dest });
                    }
                    else if (unclaimedNodes.Count() > 0)
                    {
                        var dest = unclaimedNodes.First(nx => nx.Ships == unclaimedNodes.Min(n => n.Ships));
                        _actions.Add(new SendShipsIfNotAlreadyEnRoute { Source = node, Destination = dest });
                    }
                    else // Bad case, we are surround by our allies.
                    {
                        // Reached only when no neighbor is enemy or unclaimed, so this reinforces
                        // the player's own weakest neighbor.
                        var dest = neighbors.First(nx => nx.Ships == neighbors.Min(n => n.Ships));
                        _actions.Add(new SendShipsIfNotAlreadyEnRoute { Source = node, Destination = dest });
                    }
                }
            }
        }
    }
}
