/*
 * Builds procedural textures on demand and keeps them in one shared cache keyed by name. GetPixmap
 * strips the generated-resource marker, picks a generator by the name's prefix and stores the
 * result, so each name is generated only once. Nebula turns normalized multi-octave simplex noise
 * into pixels coloured along a range. Starfield draws a random grey value per pixel and leaves
 * every pixel below a cut-off black.
 */
using Duality;
using Duality.Drawing;
using Duality.Resources;

using System;
using System.Collections.Generic;

using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.Core.Data;
using SnowyPeak.Duality.Plugin.Frozen.Procedural.Noise;

namespace BrokenGalaxy.Generators
{
    class GeneratedPixmaps
    {
        private static GeneratedPixmaps __instance;
        /// <summary>
        /// Keys are names with the marker removed, so a name with and without the marker share one
        /// pixmap.
        /// </summary>
        private Dictionary<string, Pixmap> _pixmaps;

        internal static GeneratedPixmaps Instance
        {
            get
            {
                if (__instance == null)
                {
                    __instance = new GeneratedPixmaps();
                }
                return __instance;
            }
        }

        private GeneratedPixmaps()
        {
            _pixmaps = new Dictionary<string, Pixmap>();
        }

        public Pixmap GetPixmap(string name)
        {
            // Replace removes every occurrence of the marker, not only a leading one.
            name = name.Replace(Constants.GENERATED_RESOURCE, string.Empty);

            // A name with none of the three prefixes is never stored, so the lookup on the last
            // line throws KeyNotFoundException.
            if (!_pixmaps.ContainsKey(name))
            {
                if (name.StartsWith("Nebula"))
                {
                    // Fills Make's parameters as 8 octaves, gain 0.5, lacunarity 2, start
                    // frequency 3, minimum 0 and maximum 0.5, coloured from transparent to a pale
                    // bluish white.
                    _pixmaps[name] = new Pixmap(Nebula.Make(1024, 
                                                            1024,
                                                            new ColorRange(Colors.Transparent, new ColorRgba(230, 230, 255, 255)), 
                                                            8,
                                                            .5f,
                                                            2f,
                                                            3f,
                                                            0f,
                                                            .5f));
                }
                if (name.StartsWith("Dark"))
                {
                    // Uses fewer octaves (4) and a lower start frequency (1) than the Nebula case,
                    // a minimum of 0.1 and a dark blue end colour.
                    _pixmaps[name] = new Pixmap(Nebula.Make(1024,
                                                            1024,
                                                            new ColorRange(Colors.Transparent, new ColorRgba(27, 43, 86, 255)),
                                                            4,
                                                            .5f,
                                                            2f,
                                                            1f,
                                                            .1f,
                                                            .5f));
                }
                if (name.StartsWith("Starfield"))
                {
                    _pixmaps[name] = new Pixmap(Starfield.Make(1024, 
                                                               1024, 
                                                               1f, 
                                                               0.85f));
                }
            }

            return _pixmaps[name];
        }
    }

    internal class Nebula
    {
        public static PixelData Make(int inWidth, int inHeight, ColorRange inColorRange, int inOctaves, float inGain, float inLacunarity, float inStartFrequency, float inMinValue, float inMaxValue)
        {
            var noise = new Normalize(new SimplexNoise(inOctaves, inGain, inLacunarity, inStartFrequency, 1f), inMinValue, inMaxValue);

            return noise.ToPixelData(inWidth, inHeight, inColorRange);
        }
    }

    internal class Starfield
    {
        public static PixelData Make(int inWidth, int inHeight, float inIntensity, float inCutOff)
        {
            float chance = 0f;
            ColorRgba[] data = new ColorRgba[inWidth * inHeight];
            // Rescales values above the cut-off to cover 0..inIntensity. For intensity 1 and
            // cut-off 0.85, the multiplier is 1 / 0.15 ≈ 6.67.
            float multiplier = inIntensity / (inIntensity - inCutOff);

            for (int w = 0; w < inWidth; ++w)
            {
                for (int h = 0; h < inHeight; ++h)
                {
                    // The offset is row-major, so the array layout does not depend on the loops
                    // running column-first.
                    int offset = h * inWidth + w;
                    chance = RNG.NextFloat(inIntensity);
                    // Tracing a draw of 0.925 with the defaults: (0.925 − 0.85) × 6.67 = 0.5, then
                    // 0.5 × 255 / 4 = 31.875, stored as 31. A full-scale value gives at most about
                    // 63, so stars stay dim.
                    chance = chance < inCutOff ? 0f : (chance - inCutOff) * multiplier;
                    byte colorValue = (byte)(chance * 255 / 4);

                    data[offset] = new ColorRgba(colorValue, 
                                                 colorValue, 
                                                 colorValue, 
                                                 255);
                }
            }

            return new PixelData(inWidth, inHeight, data);
        }
    }
}
