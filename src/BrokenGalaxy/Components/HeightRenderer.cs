/*
 * Each update, writes the map height from the shared game data's map parameters into the sibling
 * text renderer, which is fetched on the first update.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core;
using Duality;
using Duality.Components.Renderers;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(TextRenderer))]
    public class HeightRenderer : Component, ICmpUpdatable
    {
        [DontSerialize]
        private TextRenderer _text;

        void ICmpUpdatable.OnUpdate()
        {
            if (_text == null)
                _text = GameObj.GetComponent<TextRenderer>();

            _text.Text.SourceText = string.Format("Height/n{0:0}", GameData.Instance.MapParameters.Height);
        }
    }
}
