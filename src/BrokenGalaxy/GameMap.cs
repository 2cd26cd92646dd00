using BrokenGalaxy.Entities;
using BrokenGalaxy.Gameplay;

using Duality;
using SnowyPeak.Duality.Plugin.Frozen.Procedural;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BrokenGalaxy
{
    /* 
    Header: Star Map
    
    The star map is the collection of star systems that take up a galaxy.
    
    Role: Generate Star Map
    
    The map must be created according to the specifications sent over by the game.
    */

    internal class GameMap
    {
        private double _minimumSitesDistance;

        internal GenerationStep CurrentGenerationStep { get; private set; }

        /// <summary>
        /// The generated graph object representing the system.
        /// Can be null if not generated yet.
        /// </summary>
        internal Graph<StarSystem> Graph { get; private set; }

        /// <summary>
        /// The original status stored in the binary serializer stream.
        /// </summary>
        internal byte[] OriginalStatus { get; private set; }

        internal GameMap()
        {
            CurrentGenerationStep = GenerationStep.Initializing;
        }

        /// <summary>
        /// Loops until it finds a random unowned system with at least three non-null planets. If
        /// none remains, the loop never ends, so the map needs enough such systems for every
        /// player.
        /// </summary>
        internal void AddPlayer(Player inPlayer)
        {
            StarSystem randomSystem = null;
            do
            {
                // Try to get a system not owned by anyone
                randomSystem = Graph.Nodes[RNG.Next(Graph.Nodes.Count)];
            }
            // If already owned by someone, try again
            // If not owned, continue if the system has three or more decent planets
            while (randomSystem.Owner != Player.UNASSIGNED || randomSystem
                                                               .Planets
                                                               .Where(p => p != null)
                                                               .Count(p => p != null) < 3);

            // Claim the system for the player
            Log.Game.Write("Assigned system {0} to player {1}", randomSystem.Name, inPlayer.PlayerName);
            // Claims the home system with 5 ships and no mines. The planet with the highest ship
            // production is colonized first.
            randomSystem.Owner = inPlayer;
            randomSystem.Ships = 5;
            randomSystem.Mines = 0;
            randomSystem.Planets
                        .Where(p => p != null)
                        .OrderByDescending(p => p.GetProduction().Ships)
                        .First()
                        .Colonize();
        }

        internal void MarkAsLoaded()
        {
            CurrentGenerationStep = GenerationStep.Loaded;
        }

        /// <summary>
        /// Order matters: names are shuffled before systems take them, the graph must be connected
        /// before link pruning, and players are placed only after planets exist. OriginalStatus
        /// snapshots the final graph.
        /// </summary>
        internal void GenerateMap()
        {
            CurrentGenerationStep = GenerationStep.Initializing;

            // Get the parameters
            var pars = GameData.Instance.MapParameters;

            GameData.Instance.ShuffleNames();

            // Prepare systems' positions
            // Minimum distance between two star systems is 2
            _minimumSitesDistance = 2.0d;

            CurrentGenerationStep = GenerationStep.PreparingCells;
            var cells = new List<Cell> { };
            for (int r = 0; r < pars.Height; ++r)
            {
                for (int c = 0; c < pars.Width; ++c)
                {
                    cells.Add(new Cell
                    {
                        System = new StarSystem
                        {
                            Position = new Vector2
                            {
                                X = c,
                                Y = r
                            }
                        }
                    });
                }
            }

            // Drops the cell at (0,0), so no system is ever placed at the origin.
            cells.Remove(cells.Where(c => c.System.Position.X == 0 && c.System.Position.Y == 0).First());

            Graph = new Graph<StarSystem>();

            // Prepare the cells
            foreach (var cell in cells)
            {
                cell.IsAccepted = false;
                cell.System.Owner = Player.UNASSIGNED;
            }

            CurrentGenerationStep = GenerationStep.SitesDefinition;
            // Choose sites
            for (int s = 0; s < pars.Systems; ++s)
            {
                // A rejected pick decrements s and retries. If Systems exceeds the sites that fit
                // with spacing, this never terminates.
                Cell potential = cells[RNG.Next(cells.Count)];
                bool site_in_conflict = true; // Assume it conflicts

                // Make sure we do not select an accepted potential star system
                if (!potential.IsAccepted)
                {
                    site_in_conflict = false; // Doesn't conflict
                    for (int ss = 0; ss < Graph.Nodes.Count && !site_in_conflict; ++ss)
                    {
                        var d = this.GetDistanceSquared(potential.System, Graph.Nodes[ss]);
                        // The value is a squared distance, so the 2.0 threshold rejects neighbours
                        // up to about 1.41 apart. On the grid that means orthogonal and diagonal
                        // neighbours; a site two cells away (squared 4) is accepted.
                        site_in_conflict = d <= _minimumSitesDistance;
                    }

                    if (!site_in_conflict)
                    {
                        potential.IsAccepted = true;
                        Graph.Nodes.Add(potential.System);
                    }
                }

                if (site_in_conflict)
                {
                    --s;
                }
            }

            cells.Clear();

            CurrentGenerationStep = GenerationStep.Triangulation;
            // Link everyone
            Graph.Triangulate();

            CurrentGenerationStep = GenerationStep.Linking;
            // Now that we have everyone linked, let's apply distances to links
            foreach (var l in Graph.Links)
            {
                // Weights are squared lengths, which is enough for ordering links by length.
                l.Weight = GetDistanceSquared(l.From, l.To);
            }

            // Target total removal is half of the links, the first quarter longest first. For
            // example, with 40 links, 10 go by length and then 10 more at random.
            int linksToRemove = Graph.Links.Count / 2;

            int longestLinksToRemove = Graph.Links.Count / 4;
            int removed = 0;
            int retryOrder = 0;
            // Start by removing a quarter of the links, longest first, except those necessary to connect everyone else
            while (removed < longestLinksToRemove)
            {
                var link = Graph.Links.OrderByDescending(l => l.Weight).ElementAt(retryOrder);
                // A link is removed only if the rest stays connected. A link that would split the
                // graph is skipped by moving retryOrder to the next longest.
                if (Graph<StarSystem>.IsGraphConnected(Graph.Links.Except(new[] { link }), Graph.Nodes.Count))
                {
                    Graph.Links.Remove(link);
                    ++removed;
                }
                else
                {
                    ++retryOrder;
                }
            }

            // Then keep removing random links until half of them are gone, keeping everyone connected
            while (removed < linksToRemove)
            {
                // Random removals that would disconnect the graph are just retried, so removal
                // stops only once the half is reached.
                var link = Graph.Links[RNG.Next(Graph.Links.Count)];
                if (Graph<StarSystem>.IsGraphConnected(Graph.Links.Except(new[] { link }), Graph.Nodes.Count))
                {
                    Graph.Links.Remove(link);
                    ++removed;
                }
            }

            CurrentGenerationStep = GenerationStep.SystemGeneration;
            // Everyone is now prepared to generate system planets :)
            foreach (var s in Graph.Nodes)
            {
                s.PrepareSystem(GameData.Instance.GetSystemName(),
                                GameData.Instance.GetStarClass(),
                                GameData.Instance.GetPlanetaryModifiers());
            }

            // Let's prepare players now that we have the map
            GameData.Instance.PreparePlayers(pars.AIPlayers);

            // Now that the map is ready, let's add players to this map
            foreach (var ai in GameData.Instance.AIPlayers)
            {
                AddPlayer(ai);
            }

            AddPlayer(GameData.Instance.HumanPlayer);

            // Serializes the generated graph so the starting map can later be rebuilt through
            // Restore.
            using (var mem = new System.IO.MemoryStream())
            {
                var bin = new Duality.Serialization.BinarySerializer
                {
                    TargetStream = mem
                };
                bin.WriteObject(Graph);
                this.OriginalStatus = mem.ToArray();
            }

            // Map is now ready to be used, once its original status is stored: the game starts
            // changing it as soon as it sees Finished.
            CurrentGenerationStep = GenerationStep.Finished;
        }

        /// <summary>
        /// Neighbours are nodes sharing a link with the source; the source itself is excluded.
        /// </summary>
        internal IEnumerable<StarSystem> GetNodesReachableFrom(StarSystem inSourceNode)
        {
            var links = from l in this.Graph.Links
                        where l.To == inSourceNode || l.From == inSourceNode
                        select l;

            var returnnodes = from StarSystem s in this.Graph.Nodes
                              where links.FirstOrDefault(l => l.From == s || l.To == s) != null
                              select s;

            return returnnodes.Except(new[] { inSourceNode });
        }

        private double GetDistanceSquared(INode inA, INode inB)
        {
            var distX = inA.Position.X - inB.Position.X;
            var distY = inA.Position.Y - inB.Position.Y;
            return distX * distX + distY * distY;
        }

        /// <summary>
        /// Replaces Graph only; CurrentGenerationStep is left unchanged, and MarkAsLoaded sets it
        /// separately.
        /// </summary>
        internal void Restore(byte[] inGraphData)
        {
            using (var mem = new System.IO.MemoryStream(inGraphData))
            {
                Duality.Serialization.BinarySerializer bin = new Duality.Serialization.BinarySerializer
                {
                    TargetStream = mem
                };
                Graph = bin.ReadObject<Graph<StarSystem>>();
            }
        }

        internal void Update(int inTurnsElapsed)
        {
            foreach (var s in Graph.Nodes)
            {
                s.Update(inTurnsElapsed);
            }
        }

        /// <summary>
        /// Odd columns are shifted down half a cell, staggering the grid. For example, with
        /// MAP_SCALE 10, (1,0) maps to (10,5).
        /// </summary>
        public static Vector2 PositionToMap(Vector2 position)
        {
            Vector2 ret = position * Constants.MAP_SCALE;

            // Makes it possible to interleave star systems for nicer visualization
            if (position.X % 2f == 1f)
            {
                ret.Y += (Constants.MAP_SCALE / 2);
            }
            return ret;
        }

        private class Cell
        {
            internal bool IsAccepted { get; set; }
            internal StarSystem System { get; set; }
        }

        internal enum GenerationStep : byte
        {
            Initializing,
            PreparingCells,
            SitesDefinition,
            Triangulation,
            Linking,
            SystemGeneration,
            Finished,
            Loaded
        }
    }
}
