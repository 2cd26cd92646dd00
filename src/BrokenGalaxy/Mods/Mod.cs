using System.Collections.Generic;
using System.IO;
using System.Linq;

using BrokenGalaxy.Gameplay;

using Duality;
using Duality.IO;
using Duality.Resources;

using Newtonsoft.Json.Linq;

namespace BrokenGalaxy.Data
{
    /// <summary>
    /// A set of game data kept in a folder of its own: one JSON file named after the mod with the
    /// planet types and classes, star classes, planet modifiers, translations and system names,
    /// and the sprite atlas image beside it.
    /// </summary>
    internal class Mod
    {
        /// <summary>
        /// The mod shipped with the game, read once on first use.
        /// </summary>
        internal static readonly Mod DEFAULT_MOD = new Mod("Mods/Default", "Default");

        /// <summary>
        /// Every image origin in the JSON is the top-left pixel of a square frame of this size.
        /// </summary>
        private const int ATLAS_FRAME_SIZE = 64;

        private readonly Dictionary<string, string> _translations = new Dictionary<string, string>();
        internal Dictionary<string, StarClass> StarClasses { get; private set; }
        internal Dictionary<string, PlanetModifier> PlanetModifiers { get; private set; }
        internal List<string> SystemNames { get; private set; }

        /// <summary>
        /// The image origins of the planet and star classes; the index of an origin is its atlas
        /// frame once PrepareAtlas has run.
        /// </summary>
        internal List<Vector2> AtlasKeys { get; private set; }

        internal ContentRef<Material> Material { get; private set; }

        /// <summary>
        /// Planet classes are read before star classes, whose slots name them.
        /// </summary>
        internal Mod(string inPath, string inName)
        {
            JObject jRoot;
            using (var reader = new StreamReader(FileOp.Open(Path.Combine(inPath, inName + ".json"), FileAccessMode.Read)))
            {
                jRoot = JObject.Parse(reader.ReadToEnd());
            }

            var planetTypes = JsonLoader.LoadPlanetTypes(jRoot["planetTypes"]).ToDictionary(p => p.Key, p => p.Value);
            var planetClasses = JsonLoader.LoadPlanetClasses(jRoot["planetClasses"], planetTypes).ToDictionary(p => p.Key, p => p.Value);
            StarClasses = JsonLoader.LoadStarClasses(jRoot["starClasses"], planetClasses).ToDictionary(p => p.Key, p => p.Value);
            PlanetModifiers = JsonLoader.LoadPlanetModifiers(jRoot["planetModifiers"]).ToDictionary(p => p.Key, p => p.Value);
            // A key repeated by a later language replaces the earlier string.
            foreach (var translation in JsonLoader.LoadTranslations(jRoot["translations"]))
            {
                _translations[translation.Key] = translation.Value;
            }
            SystemNames = jRoot["systemNames"].Values<string>().ToList();

            AtlasKeys = planetClasses.Values.SelectMany(c => c.Images)
                                     .Concat(StarClasses.Values.SelectMany(c => c.Images))
                                     .Distinct()
                                     .ToList();
            Material = JsonLoader.LoadAtlas(inPath, inName);
        }

        /// <summary>
        /// Gives the atlas pixmap one frame per atlas key, in the keys' order.
        /// </summary>
        internal void PrepareAtlas()
        {
            Pixmap atlas = Material.Res.MainTexture.Res.BasePixmap.Res;
            atlas.Atlas = AtlasKeys.Select(k => new Rect(k.X, k.Y, ATLAS_FRAME_SIZE, ATLAS_FRAME_SIZE)).ToList();
        }

        /// <summary>
        /// A key with no translation is returned as it is.
        /// </summary>
        internal string GetTranslation(string key)
        {
            string value;
            return _translations.TryGetValue(key, out value) ? value : key;
        }
    }
}
