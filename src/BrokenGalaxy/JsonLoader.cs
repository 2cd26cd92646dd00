/*
 * Converts JSON game data into gameplay definitions and loads an atlas material. Each JSON loader
 * walks the children of a JToken and lazily yields name/value pairs, so no parsing, lookup or
 * exception happens until the caller enumerates the result. Order matters: planet types must be
 * collected into a dictionary before planet classes are loaded, and planet classes before star
 * classes, because those loaders resolve names against the earlier dictionaries. Translations are
 * flattened into section-prefixed keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrokenGalaxy.Gameplay;

using Duality;
using Duality.Resources;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Duality.Drawing;
using Duality.IO;

namespace BrokenGalaxy
{
    static class JsonLoader
    {
        /// <summary>
        /// Enum types cached for the Enum.Parse calls below; that overload is case-sensitive and
        /// throws when the JSON string names no member.
        /// </summary>
        internal static readonly Type PLANET_SIZE_ENUM = typeof(PlanetSize);
        internal static readonly Type MAP_DRAW_TYPE_ENUM = typeof(MapDrawingType);

        #region JSON conversion
        internal static IEnumerable<KeyValuePair<string, PlanetType>> LoadPlanetTypes(JToken jRoot)
        {
            foreach (var jPType in jRoot.Children())
            {
                var jBProduction = jPType["baseProduction"];
                // Fields are read by explicit JToken casts, so a missing or non-numeric field
                // throws during enumeration; "image" is read as an [x, y] array of integers.
                var pType = new PlanetType
                {
                    Name = (string)jPType["name"],
                    BaseProduction = new Production
                    {
                        Ships = (float)jBProduction["ships"],
                        Tech = (float)jBProduction["tech"]
                    },
                    BasePopulation = (ushort)jPType["basePopulation"],
                    MapDrawing = (MapDrawingType)Enum.Parse(MAP_DRAW_TYPE_ENUM, (string)jPType["drawType"]),
                    Image = new Vector2((int)jPType["image"][0], (int)jPType["image"][1])
                };

                // Keyed by the type's own name, which is the name that planet class entries give
                // in their "type" field.
                yield return new KeyValuePair<string, PlanetType>(pType.Name, pType);
            }
        }

        internal static IEnumerable<KeyValuePair<string, PlanetClass>> LoadPlanetClasses(
            JToken jRoot,
            Dictionary<string, PlanetType> pTypes)
        {
            foreach (var jPClass in jRoot.Children())
            {
                // The "type" field must name a key of pTypes, otherwise the indexer throws
                // KeyNotFoundException.
                var pClass = new PlanetClass
                {
                    Type = pTypes[(string)jPClass["type"]],
                    Size = (PlanetSize)Enum.Parse(PLANET_SIZE_ENUM, (string)jPClass["size"])
                };

                // Each image is an [x, y] pair appended in file order to Images, which PlanetClass
                // has to provide already created.
                foreach (var jImage in jPClass["images"].Children())
                {
                    pClass.Images.Add(new Vector2((int)jImage[0], (int)jImage[1]));
                }

                // Unlike planet types, the key comes from "name" and is not stored on the class
                // object.
                yield return new KeyValuePair<string, PlanetClass>((string)jPClass["name"], pClass);
            }
        }

        internal static IEnumerable<KeyValuePair<string, StarClass>> LoadStarClasses(
            JToken jRoot,
            Dictionary<string, PlanetClass> pClasses)
        {
            foreach (var jSClass in jRoot.Children())
            {
                var sClass = new StarClass
                {
                    Name = (string)jSClass["name"],
                    Chance = (ushort)jSClass["chance"]
                };

                foreach (var jImage in jSClass["images"].Children())
                {
                    sClass.Images.Add(new Vector2((int)jImage[0], (int)jImage[1]));
                }

                // sIndex pairs the nth array under "slots" with Slots[n]; with three slot arrays
                // it fills Slots[0], Slots[1] and Slots[2], so Slots must already hold at least
                // that many entries.
                var sIndex = 0;
                foreach (var jSlot in jSClass["slots"].Children())
                {
                    // Each slot is an array of {class, chance} objects; chances are added as raw
                    // ushort weights without normalising them.
                    foreach (var jSChance in jSlot.Children())
                    {
                        var className = (string)jSChance["class"];
                        var chance = (ushort)jSChance["chance"];
                        // The "class" name must be a key of pClasses, otherwise the lookup throws.
                        sClass.Slots[sIndex].Chances.Add(new SlotChance
                        {
                            Class = pClasses[className],
                            Chance = chance
                        });
                    }
                    sIndex++;
                }

                yield return new KeyValuePair<string, StarClass>(sClass.Name, sClass);
            }
        }

        internal static IEnumerable<KeyValuePair<string, PlanetModifier>> LoadPlanetModifiers(JToken jRoot)
        {
            foreach (var jMod in jRoot.Children())
            {
                var jProd = jMod["production"];
                var mod = new PlanetModifier
                {
                    Production = new Production
                    {
                        Ships = (float)jProd["ships"],
                        Tech = (float)jProd["tech"],
                    },
                    Population = (float)jMod["population"],
                    Growth = (float)jMod["growth"]
                };

                yield return new KeyValuePair<string, PlanetModifier>((string)jMod["name"], mod);
            }
        }

        /// <summary>
        /// Prefers an existing Material resource whose name matches atlasName ignoring case; only
        /// when none does is atlasName.png looked up under path. The result is null when neither is
        /// found.
        /// </summary>
        internal static ContentRef<Material> LoadAtlas(string path, string atlasName)
        {
            var mats = ContentProvider.GetAvailableContent<Material>();

            // A null path gives an empty file list, so only existing materials can match.
            var files = path != null ? DirectoryOp.GetFiles(path) : new string[0];
            var imageFiles = files.Where((f) => f.EndsWith(".png"));

            var mat = mats.FirstOrDefault((m) => m.Name.Equals(atlasName, StringComparison.OrdinalIgnoreCase));
            if (mat == null)
            {
                var atlasPath = imageFiles.FirstOrDefault((f) => PathOp.GetFileName(f).Equals(atlasName + ".png", StringComparison.OrdinalIgnoreCase));
                if (atlasPath != null)
                {
                    var atlasCodec = ImageCodec.GetRead("image/png");
                    PixelData atlasPixeldata = null;
                    // The stream is disposed as soon as the PNG has been decoded into pixel data,
                    // before the texture is built.
                    using (var atlasStream = FileOp.Open(atlasPath, FileAccessMode.Read))
                    {
                        atlasPixeldata = atlasCodec.Read(atlasStream);
                    }

                    mat = new Material
                    {
                        MainTexture = new Texture
                        {
                            BasePixmap = new Pixmap(atlasPixeldata)
                        }
                    };
                }
            }

            return mat;
        }

        /// <summary>
        /// Each translation contributes four sections in a fixed order; keys carry no language
        /// part.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, string>> LoadTranslations(JToken jRoot)
        {
            foreach (var jTrl in jRoot.Children())
            {
                var lang = (string)jTrl["language"];

                foreach (var jStr in LoadStrings(jTrl["strings"], "strings"))
                {
                    yield return jStr;
                }

                foreach (var jSize in LoadStrings(jTrl["planetSizes"], "planetSizes"))
                {
                    yield return jSize;
                }

                foreach (var jType in LoadStrings(jTrl["planetTypes"], "planetTypes"))
                {
                    yield return jType;
                }

                foreach (var jSClass in LoadStrings(jTrl["starClasses"], "starClasses"))
                {
                    yield return jSClass;
                }
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> LoadStrings(JToken jRoot, string prefix)
        {
            foreach (var jStr in jRoot.Children())
            {
                // The key is the section prefix plus the entry id, e.g. id small under planetSizes
                // gives "planetSizes.small".
                var key = string.Format("{0}.{1}", prefix, jStr["id"]);
                var str = (string)jStr["value"];
                yield return new KeyValuePair<string, string>(key, str);
            }
        }
        #endregion
    }
}
