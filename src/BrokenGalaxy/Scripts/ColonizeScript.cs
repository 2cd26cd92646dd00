/*
 * Colonizes a planet when a widget is triggered: it takes the star system shown by the nearest
 * ancestor with a StarSystemForm and hands it to the GameController passed as parameter.
 */
using System;

using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI.Resources;
using Duality;
using Duality.Resources;
using Duality.Components;

using BrokenGalaxy.Controllers;
using BrokenGalaxy.Entities;
using BrokenGalaxy.Components;

namespace BrokenGalaxy.Scripts
{
    public class ColonizeScript : Script
    {
        public override void Execute(GameObject inSource, object inParameter)
        {
            var ss = inSource.FindAncestorWithComponent<StarSystemForm>().GetComponent<StarSystemForm>().WidgetRef.SystemRef;
            // The parent's name is the planet's index in ss.Planets, so a parent named "2" selects
            // the third planet; a non-numeric name throws.
            var pID = Convert.ToInt32(inSource.Parent.Name);

            (inParameter as GameController).ColonizePlanet(ss, ss.Planets[pID]);
        }
    }
}
