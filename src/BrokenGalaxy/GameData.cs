/*
 * Holds the game-wide state in one lazily created shared instance: options, map parameters, the
 * map, the human and AI players, collision managers and mod data. Every lookup for names, star
 * classes, atlas keys, translations and planet modifiers reads CurrentMod, so UseMod has to run
 * before any of them. ShuffleNames then fills a name list that GetSystemName uses up front-first,
 * switching to Guid strings once it is empty.
 */
using BrokenGalaxy.AI;
using BrokenGalaxy.Data;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Gameplay;

using Duality;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.Core.Data;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BrokenGalaxy
{
    internal class GameData
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first read.
        /// </summary>
        private static GameData __instance;

        #region Properties

        internal float LastDeltaSec { get; set; }
        internal bool WindowResized { get; set; }

        internal GameOptions GameOptions { get; set; }

        internal MapParameters MapParameters { get; set; }

        internal GameMap GameMap { get; set; }

        internal GameSpeed GameSpeed { get; set; }

        internal Vector2 MapLimits { get; set; }

        internal Player HumanPlayer { get; set; }

        internal List<Player> AIPlayers { get; set; }

        internal List<ICollisionManager> Collisions { get; private set; }

        // NOTE: randomized names are consumed. If they're all consumed, then star systems will have a Guid
        internal List<string> ShuffledSystemNames { get; private set; }

        internal List<Mod> AvailableMods { get; private set; }
        internal Mod CurrentMod { get; private set; }

        #endregion

        #region C'tor

        /// <summary>
        /// Private, so the only instance is the one handed out by Instance.
        /// </summary>
        private GameData()
        {
            GameOptions = new GameOptions();
            MapParameters = MapParameters.DEFAULT;

            // The human player is made once here, and PreparePlayers never rebuilds it.
            HumanPlayer = new Player("HUMAN", Colors.CornflowerBlue);
            AIPlayers = new List<Player>();

            this.GameMap = new GameMap();
            this.WindowResized = false;
            this.MapLimits = Vector2.Zero;
            this.Collisions = new List<ICollisionManager>();
            AvailableMods = new List<Mod>();

            ShuffledSystemNames = new List<string>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the instance on first read and returns the same object afterwards.
        /// </summary>
        internal static GameData Instance
        {
            get
            {
                if (__instance == null)
                {
                    __instance = new GameData();
                }
                return __instance;
            }
        }

        /// <summary>
        /// Clears the list and adds players named "AI_0", "AI_1" and so on, each coloured by
        /// Constants.AI_COLORS[i]. The count must not exceed the length of that array, or the
        /// indexer throws.
        /// </summary>
        internal void PreparePlayers(int inAIPlayers)
        {
            AIPlayers.Clear();
            for (int i = 0; i < inAIPlayers; ++i)
            {
                AIPlayers.Add(new Player("AI_" + i, Constants.AI_COLORS[i], new AIBrute()));
            }
        }

        /// <summary>
        /// Requires CurrentMod to be set. Each name is ordered by a random key drawn once for it, so
        /// the ordering stays consistent while the sort runs.
        /// </summary>
        internal void ShuffleNames()
        {
            ShuffledSystemNames.Clear();
            ShuffledSystemNames.AddRange(CurrentMod.SystemNames.OrderBy(n => RNG.Next()));
        }

        /// <summary>
        /// Takes the first shuffled name and removes it so no two systems share it. When the list
        /// is empty, the indexer throws and the catch returns a fresh Guid string instead. For
        /// example, with three names, the fourth call gets a Guid.
        /// </summary>
        internal string GetSystemName()
        {
            var ret = string.Empty;
            try
            {
                ret = ShuffledSystemNames[0];
                ShuffledSystemNames.RemoveAt(0);
            }
            catch
            {
                ret = Guid.NewGuid().ToString();
            }
            return ret;
        }

        internal StarClass GetStarClass()
        {
            // Returns the first class in the dictionary's enumeration order, so every caller gets
            // the same class. First throws if the mod defines none.
            return CurrentMod.StarClasses.Values.First();
        }

        internal int GetAtlasKey(Vector2 inOrigin)
        {
            return CurrentMod.AtlasKeys.IndexOf(inOrigin);
        }

        internal string GetTranslation(string key)
        {
            return CurrentMod.GetTranslation(key);
        }

        internal IEnumerable<PlanetModifier> GetPlanetaryModifiers()
        {
            return CurrentMod.PlanetModifiers.Values;
        }

        #endregion

        /// <summary>
        /// ShuffledSystemNames still holds the previous mod's names until ShuffleNames runs again.
        /// </summary>
        internal void UseMod(Mod inMod)
        {
            CurrentMod = inMod;
        }
    }
}
